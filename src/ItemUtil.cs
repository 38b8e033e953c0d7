/*
 * Static filters over items. One picks equipment from an ItemBag whose drop settings allow a
 * rarity within a range; the other picks items by required character level, with or without suits.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * 游戏道具工具类
 */ 
public class ItemUtil
{

	/**
	 * 通过道具背包获取物品集合
	 */
	public static List<BaseItem> GetItemFromItemBag (ItemBag itemBag, RarityType minRarity, RarityType maxRarity)
	{
		List<BaseItem> items = new List<BaseItem> ();
		for (int i = 0; i < itemBag.items.Count; i++) {
			// Null entries and non-equipment are skipped before the rarity check.
			if (itemBag.items [i] != null && itemBag.items [i].IsEquipment &&
			    CanDropItem (itemBag.items [i].itemDrop, minRarity, maxRarity)) {
				items.Add (itemBag.items [i]);
			}
		}
		return items;
	}
	
	/**
	 * 判断物品是否可以掉落，如果在范围内随机出一个就是可掉落
	 */
	public static bool CanDropItem (ItemDrop itemDrop, RarityType minRarity, RarityType maxRarity)
	{
		bool canDrop = false;
		int iMinRarity = (int)minRarity;
		// Bounds are inclusive and compared as the enums' integer values, e.g. min 1 and max 3
		// accept rarities 1, 2 and 3.
		int iMaxRarity = (int)maxRarity;
		if (itemDrop.isSuit) {
			int iSuitRarity = (int)itemDrop.item.rarity; //套装的级别是物品本身的级别
			if (iSuitRarity >= iMinRarity && iSuitRarity <= iMaxRarity) {
				canDrop = true;
			}
		} else {
			for (int j = 0; j < itemDrop.rarityProperties.Count; j++) {
				// Only rarities enabled for random drops with a positive rate count, and one match
				// in range is enough.
				if (itemDrop.rarityProperties [j].randomEnable && itemDrop.rarityProperties [j].dropRate > 0) {
					int iCurrRarity = (int)itemDrop.rarityProperties [j].rarity;
					if (iCurrRarity >= iMinRarity && iCurrRarity <= iMaxRarity) {
						canDrop = true;
						break;
					}
				}
			}
		}
		return canDrop;
	}
	
	/**
	 * 获取一个等级范围的物品
	 */
	public static List<BaseItem> GetItemsByLevel (List<BaseItem> items, int minLevel, int maxLevel, bool containSuit)
	{
		List<BaseItem> newItems = new List<BaseItem> ();
		for (int i = 0; i < items.Count; i++) {
			// Level bounds are inclusive: with 10 and 20, an item needing level 20 is kept and one
			// needing 21 is not.
			if (items [i] != null && items [i].charactorLevelNeed >= minLevel && items [i].charactorLevelNeed <= maxLevel) {
				if (!containSuit) {
					if (!items [i].isSuit) {
						newItems.Add (items [i]);
					}
				} else {
					newItems.Add (items [i]);
				}
			}
		}
		return newItems;
	}

}
