/*
 * An icon button for one character that drops an item, with an alternative mode that shows a
 * separate icon in place of a character. Clicking it plays a sound and passes the button to
 * OnClickEvent.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MainUIBaikeItemDropChaShowBtt : MonoBehaviour , IPointerClickHandler
{
	public SoundData clickSound;

	public UnityEngine.UI.Image icon;
	public UnityEngine.UI.Image gt30DropIcon;

	public System.Action<MainUIBaikeItemDropChaShowBtt> OnClickEvent;

	private BaseCharactor _cha;
	private bool _gt30Drop;

	public bool gt30Drop
	{
		get
		{
			return _gt30Drop;
		}
		set
		{
			_gt30Drop = value;
			// Setting the flag to true clears the character and swaps the icons when the
			// alternative icon exists; setting it to false changes only the flag.
			if(value)
			{
				_cha = null;
				if(gt30DropIcon != null)
				{
					gt30DropIcon.gameObject.SetActive(true);
					icon.gameObject.SetActive(false);
				}
			}
		}
	}

	public BaseCharactor cha
	{
		get
		{
			return _cha;
		}
	}
	
	public void SetCha(BaseCharactor cha)
	{
		// Assigning a character always leaves the alternative mode, and a null character hides the
		// button.
		_gt30Drop = false;
		_cha = cha;
		if(cha == null)
		{
			gameObject.SetActive(false);
		}
		else
		{
			gameObject.SetActive(true);
			icon.sprite = cha.icon;
			icon.gameObject.SetActive(true);
			if(gt30DropIcon != null)
			{
				gt30DropIcon.gameObject.SetActive(false);
			}
		}
	}

	public void OnPointerClick (PointerEventData eventData)
	{
		GlobalSoundManager.instance.PlaySound(clickSound);
	    if(OnClickEvent != null)
		{
			OnClickEvent(this);
		}
	}
}
