/*
 * Toggles the bottom menu buttons: a click opens this button's work panel in MainUICenterMenu by
 * index and clears the highlight of the previously selected button. Clicking the selected button
 * again closes the whole panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MainUIBottomBtt : MonoBehaviour, IPointerClickHandler
{
	public SoundData openSound;
	public SoundData closeSound;
	public int index;

	protected Animator ani;
	/// <summary>
	/// Shared by every button, so only the last opened one stays marked as selected.
	/// </summary>
	protected static MainUIBottomBtt currentBtt;
	protected string selecParam = "selected";

	void Awake()
	{
		ani = GetComponent<Animator>();
	}

	public virtual void OnPointerClick(PointerEventData eventData)
	{
		if (currentBtt != null && currentBtt == this)
		{
			GlobalSoundManager.instance.PlaySound(closeSound);

			ani.SetBool(selecParam, false);
			MainUICenterMenu.instance.HideWholePanel();
			currentBtt = null;
		}
		else
		{
			GlobalSoundManager.instance.PlaySound(openSound);

			ani.SetBool(selecParam, true);
			MainUICenterMenu.instance.ShowWorkPanel(index);
			if (currentBtt != null)
			{
				currentBtt.CancelSelectShow();
			}
			currentBtt = this;
		}
	}

	public void CancelSelectShow()
	{
		ani.SetBool(selecParam, false);
	}
}
