/*
 * Head button for one hero slot, either with a hero or empty. Clicking calls BttUp, which does
 * nothing for empty slots. Otherwise it marks the border as selected and notifies selectEvent.
 * With singleSelect, a static currentBtt shared by all instances is used so that only one button
 * stays highlighted.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroHeadBtt : AUIBtt {

	public BaseCharactor heroPre;
	public bool locked;
	public bool singleSelect;

	public Image icon;
	public Image border;
	public Image noneIcon;
	public Image lockedIcon;

	/// <summary>
	/// Shared across every HeroHeadBtt; it is only assigned when singleSelect is true.
	/// </summary>
	public static HeroHeadBtt currentBtt;

	public AllHeroList heroList;

	public Color selectedBorderColor = Color.white;
	public Color normalBorderColor = Color.black;

	/// <summary>
	/// Without singleSelect the previous button is not cleared, which lets the multi-select list
	/// toggle several buttons.
	/// </summary>
	public override void BttUp(bool playSound) {
		if(heroPre != null) {
			if(singleSelect) {
				if(currentBtt != null) {
					currentBtt.CancelSelect();
				}
				currentBtt = this;
			}
			Select();
			if(selectEvent != null) {
				selectEvent(this);
			}
			if(playSound) {
				PlayBttUpSound();
			}
		}
	}

	/// <summary>
	/// The lock icon is only touched for slots with a hero; empty slots keep their icon hidden.
	/// </summary>
	public void Lock(bool locked) {
		this.locked = locked;
		if(heroPre != null) {
			if(locked) {
				lockedIcon.gameObject.SetActive(true);
			} else {
				lockedIcon.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// An empty slot is deselected every frame, which also clears currentBtt if the slot had been
	/// the current button.
	/// </summary>
	protected virtual void Update() {
		if (heroPre == null) {
			CancelSelect();
		}
	}

	public void Select() {
		border.color = selectedBorderColor;
	}

	public void CancelSelect() {
		if(currentBtt == this) {
			currentBtt = null;
		}
		border.color = normalBorderColor;
	}
	
	/// <summary>
	/// Resets the border to normal first; lockedIcon is optional here, and for an empty slot the
	/// lock icon is hidden whatever locked is.
	/// </summary>
	public virtual void SetHero(BaseCharactor hero, bool locked) {
		border.color = normalBorderColor;
		this.heroPre = hero;
		this.locked = locked;
		if(hero == null) {
			icon.gameObject.SetActive(false);
			noneIcon.gameObject.SetActive(true);
			if(lockedIcon != null) {
				lockedIcon.gameObject.SetActive(false);
			}
		} else {
			icon.sprite = hero.icon;
			icon.gameObject.SetActive(true);
			noneIcon.gameObject.SetActive(false);
			if(lockedIcon != null) {
				if(locked) {
					lockedIcon.gameObject.SetActive(true);
				} else {
					lockedIcon.gameObject.SetActive(false);
				}
			}
		}
		
	}
	
	public void RemoveSelf() {
		GameObject.Destroy(gameObject);
	}
}
