using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Portrait button in the all-heroes list. An empty slot plays the refusal sound, an unlocked hero
/// toggles into the lineup, and a locked hero opens the purchase flow.
/// </summary>
public class MainUIBattleHeroBtt : UISimpleBtt , IPointerClickHandler
{
	/// <summary>
	/// The none icon.
	/// </summary>
	public Image noneIcon;

	/// <summary>
	/// The locked icon.
	/// </summary>
	public GameObject lockedIcon;

	/// <summary>
	/// The _hero entity.
	/// </summary>
	private HeroEntity _heroEntity;

	/// <summary>
	/// Raises the point click event.
	/// </summary>
	/// <param name="eventData">Event data.</param>
	public void OnPointerClick (PointerEventData eventData)
	{
		if (_heroEntity != null) 
		{
			GlobalSoundManager.instance.PlaySound (clickSound);

			if (_heroEntity.locked == false) 
			{
				MainUIBattleSelectHerosPanel.instance.OnHeroBttClick (this);
			} 
			else 
			{
				MainUIBuyHeroPanel.instance.BuyHero (_heroEntity.heroName, OnFinishBuyHero);
			}
		} 
		else 
		{
			GlobalSoundManager.instance.PlaySound (noClickSound);
		}
	}

	/// <summary>
	/// Raises the finish buy hero event.
	/// </summary>
	private void OnFinishBuyHero(string heroName)
	{
		// After purchase the archive's entry for the hero replaces the old one, so the lock icon
		// updates.
		SetHero (GameManager.archive.GetHero (heroName));
	}

	/// <summary>
	/// Sets the hero.
	/// </summary>
	/// <param name="newHero">New hero.</param>
	public void SetHero(HeroEntity newHero)
	{
		_heroEntity = newHero;

		if (_heroEntity != null) 
		{
			BaseCharactor bc = HeroResourceManager.GetHero (_heroEntity.heroName);

			// A hero name with no matching resource displays as an empty slot.
			if (bc != null) 
			{
				icon.sprite = bc.icon;
				icon.gameObject.SetActive (true);
				noneIcon.gameObject.SetActive (false);

				if (_heroEntity.locked) 
				{
					lockedIcon.gameObject.SetActive (true);
				} 
				else 
				{
					lockedIcon.gameObject.SetActive (false);
				}
			} 
			else 
			{
				icon.gameObject.SetActive (false);
				noneIcon.gameObject.SetActive (true);
				lockedIcon.gameObject.SetActive (false);
			}
		} 
		else 
		{
			icon.gameObject.SetActive (false);
			noneIcon.gameObject.SetActive (true);
			lockedIcon.gameObject.SetActive (false);
		}
	}

	public HeroEntity hero
	{
		get{ return _heroEntity;}
	}

	/// <summary>
	/// Checks the hero info.
	/// </summary>
	public void CheckHeroInfo()
	{
		// Only the lock icon is refreshed here; the sprite is left as it was.
		if (_heroEntity != null) 
		{
			if (_heroEntity.locked) 
			{
				lockedIcon.SetActive (true);
			} 
			else 
			{
				lockedIcon.SetActive (false);
			}
		}
	}
}
