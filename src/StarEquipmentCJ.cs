/*
 * Completes when the hero open in the hero panel has at least equipmentCount items at starCount
 * stars or more. It runs only in the main scene.
 */
using UnityEngine;

public class StarEquipmentCJ : CJItem 
{
	public int starCount;
	public int equipmentCount;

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
		if(MainUIHeroPanel.instance != null && MainUIHeroPanel.instance.currentHero != null)
		{
			int curCount = 0;
			for(int i = 0; i < MainUIHeroPanel.instance.currentHero.items.Count; i ++)
			{
				if(MainUIHeroPanel.instance.currentHero.items[i] != null && MainUIHeroPanel.instance.currentHero.items[i].starCount >= starCount)
				{
					curCount ++;
					if(curCount >= equipmentCount)
					{
						// Returns as soon as enough items qualify; with no current hero the result
						// is false.
						return true;
					}
				}
			}
		}
		return false;
	}
}
