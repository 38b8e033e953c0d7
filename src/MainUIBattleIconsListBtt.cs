using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

//icon按钮
public class MainUIBattleIconsListBtt : MonoBehaviour, IPointerClickHandler 
{
	/// <summary>
	/// The icon.
	/// </summary>
	public Image icon;

	/// <summary>
	/// The light border.
	/// </summary>
	public GameObject lightBorder;

	/// <summary>
	/// The click sound.
	/// </summary>
	public SoundData clickSound;

	/// <summary>
	/// The no click sound.
	/// </summary>
	public SoundData noClickSound;

	/// <summary>
	/// The current bt.
	/// </summary>
	private static MainUIBattleIconsListBtt _currentBtt;

	/// <summary>
	/// Gets or sets the current bt.
	/// </summary>
	/// <value>The current bt.</value>
	public static MainUIBattleIconsListBtt currentBtt
	{
		// Only one portrait button is highlighted at a time across all instances, so it is tracked
		// statically.
		get{ return _currentBtt;}
		set{ _currentBtt = value;}
	}

	/// <summary>
	/// Sets the icon sprite.
	/// </summary>
	/// <param name="iconSprite">Icon sprite.</param>
	public void SetHero(Sprite iconSprite)
	{
		icon.sprite = iconSprite;
	}

	/// <summary>
	/// Raises the point click event.
	/// </summary>
	/// <param name="eventData">Event data.</param>
	public void OnPointerClick (PointerEventData eventData)
	{
		// The previous highlight is cleared before this button takes over.
		if (_currentBtt != null && _currentBtt != this) 
		{
			_currentBtt.SelectShow (false);
		}

		SelectShow (true);
		_currentBtt = this;
		MainUIBattleNetPanel.instance.SetPlayerIcon (icon.sprite);
	}

	/// <summary>
	/// Selects the show.
	/// </summary>
	/// <param name="show">If set to <c>true</c> show.</param>
	public virtual void SelectShow(bool show)
	{
		lightBorder.SetActive (show);
	}
}
