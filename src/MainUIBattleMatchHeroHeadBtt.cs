/*
 * Head slot for a matched opponent's hero: shows the hero's icon looked up by name, or the
 * placeholder icon when the lookup gives null.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUIBattleMatchHeroHeadBtt : MonoBehaviour {
	public Image icon;
	public Image noneIcon;
	string _heroName;

	public void SetHero(string heroName)
	{
		_heroName = heroName;
		BaseCharactor bc = HeroResourceManager.GetHero (_heroName);
		if (bc != null) 
		{
			icon.gameObject.SetActive(true);
			noneIcon.gameObject.SetActive(false);
			icon.sprite = bc.icon;
		}
		else
		{
			icon.gameObject.SetActive(false);
			noneIcon.gameObject.SetActive(true);
		}
	}

}
