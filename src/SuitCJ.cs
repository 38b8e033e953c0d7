/*
 * Completes when the hero open in the panel wears enough pieces of one suit to reach that suit's
 * highest need count. The item subscribes to the panel's wear event on its first check while the
 * panel exists, and it evaluates on each wear.
 */
using UnityEngine;

public class SuitCJ : CJItem 
{
	private bool _finish;
	/// <summary>
	/// Tracks the subscription, so OnDestroy unsubscribes only when it actually subscribed.
	/// </summary>
	private bool _init;
	
	void Awake() 
	{
		if(!GameManager.inMainScene)
		{
			gameObject.SetActive(false);
			return;
		}
	}

	void OnDestroy()
	{
		if(_init && MainUIHeroPanel.instance != null)
		{
			MainUIHeroPanel.instance.OnWearEvent -= OnWear;
		}
	}
	
	protected override bool DoCheck()
	{
		// The subscription waits until a check runs after the panel exists.
		if(!_init && MainUIHeroPanel.instance != null)
		{
			_init = true;
			MainUIHeroPanel.instance.OnWearEvent += OnWear;
		}

		return _finish;
	}

	void OnWear(ItemEntity item)
	{
		if(item == null)
		{
			return;
		}
		BaseItem itemPre = item.itemPre;
		if(itemPre != null 
		   && MainUIHeroPanel.instance != null 
		   && MainUIHeroPanel.instance.currentHero != null
		   && itemPre.isSuit)
		{
			int curCount = 0;
			for(int i = 0; i < MainUIHeroPanel.instance.currentHero.items.Count; i ++)
			{
				if(MainUIHeroPanel.instance.currentHero.items[i] != null)
				{
					BaseItem tmpItem = ItemResourceManager.GetItem(MainUIHeroPanel.instance.currentHero.items[i].itemName);
					// A piece counts when its resolved item has a suit with the same prefix as the
					// item just worn.
					if(tmpItem != null && tmpItem.itemDrop.isSuit 
					   && tmpItem.itemDrop.suit.prefix == itemPre.suit.prefix)
					{
						curCount ++;
					}
				}
			}
			// The target is the largest needCount over both the property tiers and the effect
			// tiers; for example, property needs 2 and 4 with an effect need of 6 require 6
			// pieces.
			int maxCount = 0;
			for(int i = 0; i < itemPre.suit.properties.Count; i ++)
			{
				if(itemPre.suit.properties[i].needCount > maxCount)
				{
					maxCount = itemPre.suit.properties[i].needCount;
				}
			}
			for(int i = 0; i < itemPre.suit.effectNeedCounts.Count; i ++)
			{
				if(itemPre.suit.effectNeedCounts[i].needCount > maxCount)
				{
					maxCount = itemPre.suit.effectNeedCounts[i].needCount;
				}
			}
			// Once reached, the flag is not reset, even if pieces are removed later.
			if(curCount >= maxCount)
			{
				_finish = true;
			}
		}
	}
}
