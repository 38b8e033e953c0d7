/*
 * Completes when every hero known to HeroResourceManager has an archive entry with at least 8
 * items, all non-null and at 5 stars or more. It is checked only while the hero panel is shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroFullStarCJ : CJItem 
{
	void Awake()
	{
		if(!GameManager.inMainScene)
		{
			gameObject.SetActive(false);
			return;
		}
	}

	protected override bool DoCheck()
	{
		if(MainUIHeroPanel.instance != null && MainUIHeroPanel.instance.isShow)
		{
			Dictionary<string, BaseCharactor> heros = HeroResourceManager.allHeros;

			foreach(KeyValuePair<string, BaseCharactor> kvp in heros)
			{
				HeroEntity hero = GameManager.archive.GetHero(kvp.Key);
				
				if(hero == null)
				{
					// The first hero that fails ends the check with false; an empty hero
					// dictionary passes and gives true.
					return false;
				}
				
				if(hero.items.Count >= 8)
				{
					for(int i = 0; i < hero.items.Count; i ++)
					{
						if(hero.items[i] == null || hero.items[i].starCount < 5)
						{
							return false;
						}
					}
				}
				else
				{
					return false;
				}
			}
			return true;
		}
		return false;
	}
}
