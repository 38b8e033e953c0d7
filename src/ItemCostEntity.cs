/*
 * Prices items from multipliers set in the inspector. CalculateItemCost looks the item up by name.
 * Equipment gets a level-based base price, a property price built from innate, random and slot
 * counts, and an effect price for Legend items only. Star and slot multipliers then scale these,
 * and the flat prices of socketed gems are added last. Any other item returns its configured cost.
 * The three lookup methods read the entry lists and feed the base and property terms.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ItemCostEntity
{
    [Space(10)]
    [Header("总价=(基础价格+属性价格+特效价格)*(1+星星加成系数)*插槽系数", order = 1)]
    [Header("基础价格=等级*（等级价格+类型价格+稀有度价格）*套装加成", order = 2)]
    [Header("这里插件是按属性来计算的，多一个插件，相当于多一个属性，插槽数为0时，不计算插槽系数", order = 3)]
    public float requiredLevelCostMul;
    public float slotCost;
    public List<ItemTypeCostEntity> itemTypeCostMuls = new List<ItemTypeCostEntity>();
    public List<ItemRarityCostEntity> itemRarityCostMuls = new List<ItemRarityCostEntity>();
    public float itemSuitCostMul = 1.1f;
    public float[] slotCostMuls = new float[3];

    public List<ItemPropertyCostEntity> itemPropertyMuls = new List<ItemPropertyCostEntity>();

    public float onePropertiesCostMul = 1;
    public float towPropertiesCostMul = 1.1f;
    public float threePropertiesCostMul = 1.15f;
    public float fourProerptiesCostMul = 1.2f;
    public float fiveProerptiesCostMul = 1.25f;
    public float sixOrMorePropertiesCostMul = 1.3f;

    [Header("装备星星价格加成系数")]
    [Space(10)]
    public float oneStarAddMul = 0.5f;
    public float towStarAddMul = 1.0f;
    public float threeStarAddMul = 2.0f;
    public float fourStarAddMul = 3.0f;
    public float fiveStarAddMul = 4.0f;

    #region 方法
    /// <summary>
    /// Returns the mul of the first entry with this item type, or 0 when none matches, so an
    /// unlisted type adds nothing to the base price.
    /// </summary>
    public float GetItemTypeCostMul(ItemType itemType)
    {
        float per = 0;
        for (int i = 0; i < itemTypeCostMuls.Count; i++)
        {
            if (itemTypeCostMuls[i].itemType == itemType)
            {
                per = itemTypeCostMuls[i].mul;
                break;
            }
        }
        return per;
    }
    /// <summary>
    /// Same first-match lookup for rarity; a rarity with no entry gives 0.
    /// </summary>
    public float GetItemRarityCostMul(RarityType rarity)
    {
        float per = 0;
        for (int i = 0; i < itemRarityCostMuls.Count; i++)
        {
            if (itemRarityCostMuls[i].rarity == rarity)
            {
                per = itemRarityCostMuls[i].mul;
                break;
            }
        }
        return per;
    }
    /// <summary>
    /// Same lookup per property; an unlisted property gets 0 and so adds no price, however large
    /// its value.
    /// </summary>
    public float GetItemPropertyCostMul(PropertyType property)
    {
        float per = 0;
        for (int i = 0; i < itemPropertyMuls.Count; i++)
        {
            if (itemPropertyMuls[i].property == property)
            {
                per = itemPropertyMuls[i].mul;
                break;
            }
        }
        return per;
    }
    /// <summary>
    /// The result is truncated toward zero by the int cast, and an item name unknown to
    /// ItemResourceManager yields 0. Example: level 10 with level mul 2, type 3 and rarity 5 gives
    /// a base of 100, or 110 as a suit. Properties of 4 and 6 at mul 1 plus one slot at slotCost 5
    /// give 15, and the three-count mul 1.15 makes 17.25. A non-Legend item adds no effect price,
    /// so the total is 127.25. Two stars (1.0) double that to 254.5, slotCostMuls[0] of 1.2 gives
    /// 305.4, and a gem worth 20 gives 325.
    /// </summary>
    public int CalculateItemCost(ItemEntity itemEntity)
    {
        float cost = 0;
        BaseItem baseitem = ItemResourceManager.GetItem(itemEntity.itemName);
        if (baseitem != null)
        {
            if (baseitem.IsEquipment)
            {
                float baseCost = itemEntity.charactorLevelNeed * (requiredLevelCostMul + GetItemTypeCostMul(baseitem.type) + GetItemRarityCostMul(itemEntity.GetRarity()));
                if (baseitem.isSuit)
                {
                    baseCost *= itemSuitCostMul;
                }
                float propertyCost = 0;
                int pCount = 0;
                List<PropertyValuePair> innatePropertites = itemEntity.GetInnatePropertites();
                if (innatePropertites != null)
                {
                    pCount += innatePropertites.Count;
                    for (int i = 0; i < innatePropertites.Count; i++)
                    {
                        propertyCost += innatePropertites[i].value * GetItemPropertyCostMul(innatePropertites[i].property);
                    }
                }
                List<PropertyValuePair> randProperties = itemEntity.GetRandProperties();
                if (randProperties != null)
                {
                    pCount += randProperties.Count;
                    for (int i = 0; i < randProperties.Count; i++)
                    {
                        propertyCost += randProperties[i].value * GetItemPropertyCostMul(randProperties[i].property);
                    }
                }
                float slotCostMul = 1;
                float gemCost = 0;
                // Every slot, empty or filled, adds slotCost and counts as one more property; only
                // a filled slot adds its gem's price.
                if (baseitem.IsEquipment && itemEntity.slots != null && itemEntity.slots.Count > 0)
                {
                    propertyCost += slotCost * itemEntity.slots.Count;
                    pCount += itemEntity.slots.Count;
                    // The slot factor is chosen by slot count, with one slot at index 0, so slot
                    // counts are expected to stay within slotCostMuls.Length; a zero entry wipes
                    // the whole price apart from the gems.
                    slotCostMul = slotCostMuls[itemEntity.slots.Count - 1];
                    for (int i = 0; i < itemEntity.slots.Count; i++)
                    {
                        if (itemEntity.slots[i] != null)
                        {
                            BaseItem gemItem = ItemResourceManager.GetItem(itemEntity.slots[i]);
                            if (gemItem != null)
                            {
                                gemCost += gemItem.cost;
                            }
                        }
                    }
                }

                float pointsCostMul = 0;
                // With no properties and no slots the multiplier is 0, so the property term
                // vanishes; six or more share one multiplier.
                switch (pCount)
                {
                    case 0:
                        pointsCostMul = 0f;
                        break;
                    case 1:
                        pointsCostMul = onePropertiesCostMul;
                        break;
                    case 2:
                        pointsCostMul = towPropertiesCostMul;
                        break;
                    case 3:
                        pointsCostMul = threePropertiesCostMul;
                        break;
                    case 4:
                        pointsCostMul = fourProerptiesCostMul;
                        break;
                    case 5:
                        pointsCostMul = fiveProerptiesCostMul;
                        break;
                    default:
                        pointsCostMul = sixOrMorePropertiesCostMul;
                        break;
                }
                propertyCost *= pointsCostMul;
                //特效价格
                float effectCost = 0;
                // Only Legend rarity prices effects, summing the cost of every AEffect component
                // on the item's prefab.
                if (itemEntity.GetRarity() == RarityType.Legend)
                {
                    AEffect[] effs = baseitem.GetComponents<AEffect>();
                    for (int i = 0; i < effs.Length; i++)
                    {
                        effectCost += effs[i].cost;
                    }
                }
                cost = baseCost + propertyCost + effectCost;
                float starAdd = 0;
                // Star counts outside 1–5 leave starAdd at 0, so the price is multiplied by 1.
                if (itemEntity.starCount == 0)
                {
                    starAdd = 0;
                }
                if (itemEntity.starCount == 1)
                {
                    starAdd = oneStarAddMul;
                }
                else if (itemEntity.starCount == 2)
                {
                    starAdd = towStarAddMul;
                }
                else if (itemEntity.starCount == 3)
                {
                    starAdd = threeStarAddMul;
                }
                else if (itemEntity.starCount == 4)
                {
                    starAdd = fourStarAddMul;
                }
                else if (itemEntity.starCount == 5)
                {
                    starAdd = fiveStarAddMul;
                }
                // Star and slot factors scale the base, property and effect prices together; gem
                // prices are added afterwards and are not scaled.
                cost *= (starAdd + 1);
                cost *= slotCostMul;
                cost += gemCost;
            }
            else
            {
                cost = baseitem.cost;
            }
        }
        return (int)cost;
    }

    #endregion

}
