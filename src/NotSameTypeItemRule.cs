/*
 * Fusion rule for three same-level, same-rarity items of differing types below Legend: it yields a
 * random item of a random type among the first eight ItemType values, at the first input's level
 * and rarity.
 */
using UnityEngine;
using System.Collections.Generic;

public class NotSameTypeItemRule : BaseEquipmentFusionRule
{
    public override ItemEntity Fusion(FusionDataEntity fusionData)
    {
		ItemEntity result=null;
		if(CanFusion(fusionData))
		{
			// Random.Range with ints excludes 8, so the values are 0 to 7.
			int typeInt = Random.Range(0,8);
			ItemType type = (ItemType)typeInt;
			List<BaseItem> items = ItemResourceManager.GetItemsByType(type);
			items = ItemUtil.GetItemsByLevel(items,fusionData.items[0].charactorLevelNeed,fusionData.items[0].charactorLevelNeed,false);
			BaseItem targetItem =items[Random.Range(0,items.Count)];
			result = ItemDropUtil.GetDropItemEntity(targetItem.itemDrop,fusionData.items[0].GetRarity());
		}		
        return result;
    }
    public override bool CanFusion(FusionDataEntity fusionData)
    {
        return fusionData.items.Count ==3 && fusionData.items[0].GetRarity()!=RarityType.Legend && fusionData.IsSameLevel && !fusionData.IsSameType && fusionData.IsSameRarity;
    }

}
