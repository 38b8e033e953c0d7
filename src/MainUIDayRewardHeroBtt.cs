/*
 * Looks up the hero resource by name and shows its icon; if no resource is found, the previous
 * sprite stays.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUIDayRewardHeroBtt : MonoBehaviour {
	public Image icon;

	public void ShowHero (string heroName) {
		BaseCharactor hero = HeroResourceManager.GetHero(heroName);
		if (hero != null) {
			icon.sprite = hero.icon;
		}
	}
}
