using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Lineup slot on the info panel. Clicking any slot, even an empty one, opens hero selection.
/// </summary>
public class MainUIBattleNetHeroShowBtt : MonoBehaviour, IPointerClickHandler 
{
	/// <summary>
	/// The click sound.
	/// </summary>
	public SoundData clickSound;

	/// <summary>
	/// The icon.
	/// </summary>
	public Image icon;

	/// <summary>
	/// The none icon.
	/// </summary>
	public Image noneIcon;

	/// <summary>
	/// The _hero entity.
	/// </summary>
	private HeroEntity _heroEntity;

	/// <summary>
	/// Sets the hero.
	/// </summary>
	/// <param name="newHero">New hero.</param>
	public void SetHero(HeroEntity newHero)
	{
		_heroEntity = newHero;

		if (_heroEntity != null) 
		{
			// A missing resource shows the empty slot icon.
			BaseCharactor bc = HeroResourceManager.GetHero (_heroEntity.heroName);
			icon.gameObject.SetActive (bc != null);
			noneIcon.gameObject.SetActive (bc == null);
			if (bc != null)
				icon.sprite = bc.icon;
		} 
		else 
		{
			icon.gameObject.SetActive (false);
			noneIcon.gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// Raises the point click event.
	/// </summary>
	/// <param name="eventData">Event data.</param>
	public void OnPointerClick (PointerEventData eventData)
	{
		MainUIBattleNetPanel.instance.ShowSelectHerosPanel (true);
	}
}
