/*
 * Fusion rule for three same-type, same-level, same-rarity items below Legend that are non-suit
 * equipment. Below Epic it returns the same item at the next rarity; at Epic it looks for
 * higher-level items of the same type and returns a Great drop of the lowest-level one. CanFusion
 * repeats Fusion's checks so the price and the fusion agree.
 */
using UnityEngine;
using System.Collections.Generic;

public class ThreeSameEquipmentAndSameRarityRule : BaseEquipmentFusionRule
{
    public override ItemEntity Fusion(FusionDataEntity fusionData)
    {

		ItemEntity result=null;
		if(fusionData.items.Count ==3 && fusionData.items[0].GetRarity()!=RarityType.Legend &&fusionData.IsSameLevel && fusionData.IsSameType && fusionData.IsSameRarity)
		{
			BaseItem item = fusionData.items[0].itemPre;

			if(item.IsEquipment && !item.isSuit)
			{
				if(fusionData.items[0].GetRarity()!=RarityType.Epic)
				{
					// 提升成品
					int rarityInt = (int)fusionData.items[0].GetRarity();

					// The next rarity is the next RarityType value, so the enum order defines the
					// upgrade path.
					RarityType nextRarity = (RarityType)(rarityInt+1);

					result = ItemDropUtil.GetDropItemEntity(item.itemDrop,nextRarity);
				}else
				{
					// Epic inputs at the maximum character level cannot fuse.
					if(fusionData.items[0].charactorLevelNeed<PropertyConst.CHARACTOR_MAX_LEVEL )
					{
						int needLevel = fusionData.items[0].charactorLevelNeed+1;
						List<BaseItem> nextLevelItems =ItemResourceManager.GetItemsByType(fusionData.items[0].type);
						// Example: Epic inputs at level 10 pass the range 11 to 16 to
						// GetItemsByLevel.
						nextLevelItems = ItemUtil.GetItemsByLevel(nextLevelItems, needLevel,needLevel+5,false);

						if(nextLevelItems.Count>0)
						{
							BaseItem targetItem = null;
							for(int i=0;i<nextLevelItems.Count;i++)
							{
								if(nextLevelItems[i].itemDrop.HasRarity(RarityType.Great))
								{
									// Only candidates that can drop at Great count; on equal
									// levels the earlier one is kept.
									if(targetItem==null || nextLevelItems[i].charactorLevelNeed<targetItem.charactorLevelNeed)
									{
										targetItem = nextLevelItems[i];
									}
								}
							}

							if(targetItem!=null)
							{
								// If no candidate has a Great drop, the result stays null; CanFusion
								// returns false in that case.
								result = ItemDropUtil.GetDropItemEntity(targetItem.itemDrop,RarityType.Great);
							}

						}
					}
				}
			}

		}

        return result;
    }

    public override bool CanFusion(FusionDataEntity fusionData)
    {
        bool result=false;
		if(fusionData.items.Count ==3 && fusionData.items[0].GetRarity()!=RarityType.Legend &&fusionData.IsSameLevel && fusionData.IsSameType && fusionData.IsSameRarity)
		{
			BaseItem item = fusionData.items[0].itemPre;

			if(item.IsEquipment && !item.isSuit)
			{
				// Below Epic any input meeting the conditions is accepted without checking the
				// drop.
				if(fusionData.items[0].GetRarity()!=RarityType.Epic)
				{
					result=true;
				}else
				{
					if(fusionData.items[0].charactorLevelNeed<PropertyConst.CHARACTOR_MAX_LEVEL )
					{
						int needLevel = fusionData.items[0].charactorLevelNeed+1;
						List<BaseItem> nextLevelItems =ItemResourceManager.GetItemsByType(fusionData.items[0].type);
						nextLevelItems = ItemUtil.GetItemsByLevel(nextLevelItems, needLevel,needLevel+5,false);

						// CanFusion checks that some candidate has a Great drop, matching the
						// selection in Fusion.
						if(nextLevelItems.Count>0)
						{
							for(int i=0;i<nextLevelItems.Count;i++)
							{
								if(nextLevelItems[i].itemDrop.HasRarity(RarityType.Great))
								{
									result=true;
								}
							}
						}
					}
				}
			}

		}
        return result;
    }
}
