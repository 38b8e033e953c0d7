/*
 * Rolls random item drops for shops, defeated characters and global star and soul drops, and
 * rebuilds an equipment item's stats from its stored seed. Equipment drops come out as an
 * ItemEntity holding a name, a rarity and a random seed, after which CalSlot gives equipment its
 * empty socket slots. Property values are produced by CalculatePropertyBySeed from seed, name and
 * rarity, so the stored seed is enough to rebuild them. Chance rolls use UnityEngine.Random
 * against percentages on a 0–100 scale, while stat generation uses System.Random seeded from the
 * item.
 */
using UnityEngine;
using System.Collections.Generic;
using Syrivel;

public class ItemDropUtil
{

    public ItemDropUtil()
    {

    }
    /// <summary>
    /// Non-suit items get one chance at a guaranteed Legend when the range reaches Legend, rolled
    /// as legendLeastDropRatePercent out of 100; otherwise one rarity is drawn, weighted by
    /// dropRate, among enabled rarities inside [minRarity, maxRarity]. Suits come out Legend when a
    /// suit is set. Returns null when nothing qualifies.
    /// </summary>
    public static ItemEntity CalculateShopToSellItemDrop(ItemDrop iDrop, RarityType minRarity, RarityType maxRarity, float legendLeastDropRatePercent)
    {
        ItemEntity newItem = null;
        if (!iDrop.isSuit)
        {
            // Indexes rarityProperties by the Legend enum value, so the list is expected to be
            // laid out in rarity order.
            if (maxRarity == RarityType.Legend && iDrop.rarityProperties[(int)RarityType.Legend].randomEnable && UnityEngine.Random.Range(0, 100f) < legendLeastDropRatePercent)
            {
                newItem = GetDropItemEntity(iDrop, RarityType.Legend);
            }
            else
            {
                // Weighted pick: sum the in-range weights, draw a value in [0, total], then walk
                // the same entries from the last index down until the running sum reaches it.
                // Example: weights 1, 4, 15 in walk order give total 20; a draw of 3 lands on the
                // second, 12 on the third. A total of zero skips the draw and leaves the result
                // null.
                float totalD = 0;
                int minR = (int)minRarity;
                int maxR = (int)maxRarity;
                for (int i = iDrop.rarityProperties.Count - 1; i >= 0; i--)
                {
                    if (iDrop.rarityProperties[i].randomEnable)
                    {
                        int cr = (int)iDrop.rarityProperties[i].rarity;
                        if (cr >= minR && cr <= maxR)
                        {
                            totalD += iDrop.rarityProperties[i].dropRate;
                        }
                    }
                }
                if (totalD != 0)
                {
                    float randomD = UnityEngine.Random.Range(0, totalD);
                    float currentD = 0;
                    for (int i = iDrop.rarityProperties.Count - 1; i >= 0; i--)
                    {
                        if (iDrop.rarityProperties[i].randomEnable)
                        {
                            int cr = (int)iDrop.rarityProperties[i].rarity;
                            if (cr >= minR && cr <= maxR)
                            {
                                currentD += iDrop.rarityProperties[i].dropRate;
                                if (randomD <= currentD)
                                {
                                    newItem = GetDropItemEntity(iDrop, iDrop.rarityProperties[i].rarity);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        else if(iDrop.suit!=null)
        {
            newItem = GetDropItemEntity(iDrop, RarityType.Legend);
        }
        // The name is copied from the drop's template and slots are allocated only when an item
        // was produced.
        if (newItem != null)
        {
            newItem.itemName = iDrop.item.itemName;
            CalSlot(newItem);
        }
        return newItem;
    }
    /// <summary>
    /// Uses the given rarity directly with no roll; for a non-suit the result is null when that
    /// rarity's data is not random-enabled. Suits become Legend.
    /// </summary>
    public static ItemEntity CalculateMystictShopItem(ItemDrop iDrop,RarityType rarity)
    {
        ItemEntity newItem = null;
        if (!iDrop.isSuit)
        {
            newItem = GetDropItemEntity(iDrop,rarity );
        }
        else if (iDrop.item.suit != null)
        {
            newItem = GetDropItemEntity(iDrop, RarityType.Legend);
        }
        if (newItem != null)
        {
            newItem.itemName = iDrop.item.itemName;
            CalSlot(newItem);
        }
        return newItem;
    }
    /// <summary>
    /// 默认配置
    /// </summary>
    /// <param name="itemPre"></param>
    /// <param name="dropRateMul"></param>
    /// <returns></returns>
    public static ItemEntity CalculateItemDropByPre(BaseItem itemPre,float dropRateMul)
    {
        // Equipment goes through the rarity rolls in CalculateItemDrop; an OtherItem drops with
        // its own dropRatePercent chance and keeps its template rarity, with no seed or slots; any
        // other item type returns null.
        ItemEntity dropItem = null; 
        if (itemPre.IsEquipment)
        {
            dropItem = CalculateItemDrop(itemPre.itemDrop, dropRateMul);
        }
        else if (itemPre is OtherItem)
        {
            OtherItem tempItem = (OtherItem)itemPre;
            if (UnityEngine.Random.Range(0, 100f) < tempItem.dropRatePercent)
            {
                dropItem = new ItemEntity();
                dropItem.itemName = itemPre.itemName;
                 dropItem.SetRarity( itemPre.rarity);
            }
        }
        return dropItem;
    }
    /// <summary>
    /// 计算掉落逻辑
    /// </summary>
    /// <param name="iDrop"></param>
    /// <param name="dropRateMul"></param>
    /// <returns></returns>
    private static ItemEntity CalculateItemDrop(ItemDrop iDrop, float dropRateMul)
    {
        ItemEntity newItem = null;
        if (iDrop != null)
        {
            // additionSkill is a percentage: the archive's dropPA plus the in-battle bonus, which
            // the ×100 turns from a fraction into percent. Example: dropPA 10 and a battle bonus
            // of 0.05 give 15.
            float additionSkill = 0;
            if (GameManager.archive != null)
            {
                additionSkill += GameManager.archive.dropPA;
            }
            additionSkill += (FBManager.GetDropRateAdditionInBattle() * 100f);
            // Rarities valued at or above minR receive the drop boosts; minR is 2 by default and 4
            // when the loaded scene's map tip is of type ForEverFB, so fewer rarities are boosted
            // there.
            int minR = 2;
            MapTipEntity mapEntity = MapsInfoConfig.GetMapTipEntity(Application.loadedLevelName);
            if (mapEntity != null && mapEntity.type == MapType.ForEverFB)
            {
                minR = 4;
            }
            if (iDrop.isSuit)
            {
                if (iDrop.suit != null)
                {
                    float suitD = iDrop.suitBaseProperty.dropRate;
                    int cr = (int)iDrop.suit.rarity;
                    // Above the threshold the rate is multiplied by both (1 + dropRateMul) and (1
                    // + additionSkill/100); below it only a negative dropRateMul applies, so
                    // bonuses never raise those rarities but penalties still lower them. Example:
                    // rate 5, dropRateMul 0.5 and additionSkill 20 give 5 × 1.5 × 1.2 = 9 percent.
                    if (cr >= minR)
                    {
                        suitD *= (1 + dropRateMul);
                        suitD *= (1 + additionSkill / 100);
                    }
                    else
                    {
                        if (dropRateMul < 0)
                        {
                            suitD *= (1 + dropRateMul);
                        }
                    }
                    if (UnityEngine.Random.Range(0, 100f) < suitD)
                    {
                        newItem = new ItemEntity();
                        newItem.SetRarity(RarityType.Legend);
                        // Random.Range with int bounds excludes the upper bound, so the seed falls
                        // in 1 to int.MaxValue − 1 and is never 0.
                        newItem.seed = UnityEngine.Random.Range(1, int.MaxValue);
                    }
                }
            }
            else
            {
                // Each enabled rarity gets its own independent roll, starting from the last list
                // entry and stopping at the first success, so later entries win whenever several
                // rolls would succeed.
                for (int i = iDrop.rarityProperties.Count - 1; i >= 0; i--)
                {
                    if (iDrop.rarityProperties[i].randomEnable)
                    {
                        float randD = iDrop.rarityProperties[i].dropRate;
                        int cr = (int)iDrop.rarityProperties[i].rarity;
                        if (cr >= minR)
                        {
                            randD *= (1 + dropRateMul);
                            randD *= (1 + additionSkill / 100);
                        }
                        else
                        {
                            if (dropRateMul < 0)
                            {
                                randD *= (1 + dropRateMul);
                            }
                        }
                        if (UnityEngine.Random.Range(0, 100f) < randD)
                        {
                            newItem = new ItemEntity();
                            newItem.SetRarity(iDrop.rarityProperties[i].rarity);
                            newItem.seed = UnityEngine.Random.Range(1, int.MaxValue);
                            if (newItem != null) break;
                        }
                    }
                }
            }

            if (newItem != null)
            {
                newItem.itemName = iDrop.item.itemName;
                CalSlot(newItem);
            }
        }
        return newItem;
    }

    /// <summary>
    /// 计算Slot
    /// </summary>
    /// <param name="newItem"></param>
    private static void CalSlot(ItemEntity newItem)
    {
        // Only equipment gets slots; the count comes from ItemSlotConfig and each slot starts as a
        // null entry. Example: a count of 3 gives [null, null, null]. A count of zero leaves slots
        // as it was. Callers set itemName before calling this.
        if (newItem.itemPre.IsEquipment)
        {
            int sCount = ItemSlotConfig.instance.GetDropSlotCount(newItem);
            if (sCount > 0)
            {
                newItem.slots = new List<string>();
                for (int i = 0; i < sCount; i++)
                {
                    newItem.slots.Add(null);
                }
            }
        }
    }
    /// <summary>
    /// 掉落非装备物品
    /// </summary>
    /// <param name="itemPre"></param>
    /// <returns></returns>
    public static ItemEntity DropNotEquipmentItem(BaseItem itemPre)
    {
        // Plain entity with the template's name and rarity, no seed and no slots.
        ItemEntity newItem = new ItemEntity();
        newItem.itemName = itemPre.itemName;
        newItem.SetRarity(itemPre.rarity);
        return newItem;
    }

    /// <summary>
    /// 根据种子计算物品属性
    /// </summary>
    /// <param name="innateProperties"></param>
    /// <param name="randProperties"></param>
    /// <param name="item"></param>
    public static void CalculatePropertyBySeed(out List<PropertyValuePair> innateProperties, out List<PropertyValuePair> randProperties,string itemName,int seed,RarityType rarity)
    {
        // Both outputs are null unless the item exists, is equipment, has drop data and has
        // property data; suits always use suitBaseProperty and ignore the rarity argument.
        BaseItem baseItemPre = ItemResourceManager.GetItem(itemName);
        if (baseItemPre != null)
        {
            if (baseItemPre.IsEquipment)
            {
                ItemDrop iDrop = baseItemPre.itemDrop;
                if (iDrop != null)
                {
                    RarityPropertyData datas = null;
                    if (baseItemPre.isSuit)
                    {
                        datas = iDrop.suitBaseProperty;
                    }
                    else
                    {
                        datas = iDrop.GetPropertyData(rarity);
                    }
                    if (datas != null)
                    {
                        innateProperties = new List<PropertyValuePair>();
                        randProperties = new List<PropertyValuePair>();
                        // A master generator is split into three seeded streams: innate values,
                        // count and choice of random properties, and values of those properties.
                        // Because each part has its own generator, the number of draws one part
                        // makes does not shift the others.
                        System.Random r = new System.Random(seed);
                        int innateSeed = r.Next();
                        int randNumSeed = r.Next();
                        int randContentSeed = r.Next();
                        System.Random innateR = new System.Random(innateSeed);
                        System.Random randNumR = new System.Random(randNumSeed);
                        System.Random randContentR = new System.Random(randContentSeed);
                        PropertyRandomData oneData;
                        for (int i = 0; i < datas.innateDatas.Count; i++)
                        {
                            oneData = datas.innateDatas[i];
                            // RecoverHPS and Crit are fractional, drawn uniformly in [min, max)
                            // and rounded to one decimal; every other property is an integer with
                            // both bounds included, hence the +1 on Next's exclusive upper bound.
                            // Example: min 10 and max 20 call Next(10, 21), giving 10 to 20.
                            if (oneData.property == PropertyType.RecoverHPS || oneData.property == PropertyType.Crit)
                            {
                                float value = (float)(innateR.NextDouble() * (oneData.maxValue - oneData.minValue) + oneData.minValue);
                                value = (float)System.Math.Round((double)value, 1);
                                innateProperties.Add(new PropertyValuePair(oneData.property, value));
                            }
                            else
                            {
                                int value = innateR.Next((int)oneData.minValue, (int)oneData.maxValue + 1);
                                innateProperties.Add(new PropertyValuePair(oneData.property, value));
                            }
                        }
                        // How many random properties to roll, from randMin to randMax inclusive.
                        int rNum = randNumR.Next(datas.randMin, datas.randMax + 1);
                        // Working copy so picks can be removed without changing the config list.
                        List<PropertyRandomData> tempDatas = new List<PropertyRandomData>();
                        for (int i = 0; i < datas.randomDatas.Count; i++)
                        {
                            tempDatas.Add(datas.randomDatas[i]);
                        }
                        // Weighted pick without replacement: each round re-sums the remaining
                        // weights, draws from randNumR, takes the first entry whose running sum
                        // reaches the draw and removes it, so no property repeats. If rNum exceeds
                        // the entries, later rounds find an empty list and add nothing. With all
                        // remaining weights zero the draw is 0 and the first entry is taken.
                        for (int i = 0; i < rNum; i++)
                        {
                            float totalRate = 0;
                            for (int j = 0; j < tempDatas.Count; j++)
                            {
                                totalRate += tempDatas[j].rate;
                            }
                            float rateRandom = (float)randNumR.NextDouble() * totalRate;
                            float tempRate = 0;
                            for (int j = 0; j < tempDatas.Count; j++)
                            {
                                tempRate += tempDatas[j].rate;
                                if (rateRandom <= tempRate)
                                {
                                    oneData = tempDatas[j];
                                    if (oneData.property == PropertyType.RecoverHPS || oneData.property == PropertyType.Crit)
                                    {
                                        float value = (float)(randContentR.NextDouble() * (oneData.maxValue - oneData.minValue) + oneData.minValue);
                                        value = (float)System.Math.Round((double)value, 1);
                                        randProperties.Add(new PropertyValuePair(oneData.property, value));
                                    }
                                    else
                                    {
                                        int value = randContentR.Next((int)oneData.minValue, (int)oneData.maxValue + 1);
                                        randProperties.Add(new PropertyValuePair(oneData.property, value));
                                    }
                                    tempDatas.RemoveAt(j);
                                    break;
                                }
                            }
                        }
                        return;
                    }
                }
            }
        }
        innateProperties = null;
        randProperties = null;
    }

    /// <summary>
    /// Suits always produce an entity; otherwise only when the rarity's property data is
    /// random-enabled. The seed set here is what CalculatePropertyBySeed later uses to rebuild the
    /// stats.
    /// </summary>
    public static ItemEntity GetDropItemEntity(ItemDrop drop, RarityType rarity)
    {
        ItemEntity rv = null;
        if (drop.isSuit || drop.GetPropertyData(rarity).randomEnable)
        {
            rv = new ItemEntity();
            rv.seed = UnityEngine.Random.Range(1, int.MaxValue);
            rv.SetRarity(rarity);
            rv.itemName = drop.item.itemName;
        }
        return rv;
    }

    #region 
    /// <summary>
    /// 计算星星掉落
    /// </summary>
    /// <returns></returns>
    public static ItemEntity GlobalStarDrop(BaseCharactor cha)
    {
        // The bonus is the in-battle addition plus a quadratic in the character's level (A·L² +
        // B·L + C), multiplied by the boss factor for bosses. One star type is picked uniformly
        // first, then rolled against its own starDropRatePercent × (1 + bonus). Example: a 2
        // percent star with bonus 0.5 drops 3 percent of the time.
        ItemEntity rvItem = null;
        float addR = FBManager.GetDropRateAdditionInBattle();
        float addJ = ItemInitUtil.initSet.starDropA * cha.property.level * cha.property.level + ItemInitUtil.initSet.starDropB * cha.property.level + ItemInitUtil.initSet.starDropC;
        if (cha.boss)
        {
            addJ *= ItemInitUtil.initSet.starDropBossMul;
        }
        addR += addJ;
        List<BaseItem> starItems = ItemResourceManager.GetItemsByType(ItemType.Star);
        EquipmentStar rS = (EquipmentStar)starItems[UnityEngine.Random.Range(0, starItems.Count)];
        float dropRatio = rS.starDropRatePercent * (1 + addR);
        if (UnityEngine.Random.Range(0, 100f) < dropRatio)
        {
            rvItem = new ItemEntity();
            rvItem.SetRarity(rS.rarity);
            rvItem.itemName = rS.itemName;
        }
        return rvItem;
    }
    /// <summary>
    /// 全局掉落魂
    /// </summary>
    /// <returns></returns>
    public static ItemEntity GlobalSoulDrop(BaseCharactor cha)
    {
        // Same bonus formula with the soul coefficients, but the roll uses one global rate, and
        // the soul type is chosen uniformly only after the roll succeeds.
        ItemEntity rvItem = null;
        float addR = FBManager.GetDropRateAdditionInBattle();
        float addJ = ItemInitUtil.initSet.soulDropA * cha.property.level * cha.property.level + ItemInitUtil.initSet.soulDropB * cha.property.level + ItemInitUtil.initSet.soulDropC;
        if (cha.boss)
        {
            addJ *= ItemInitUtil.initSet.soulDropBossMul;
        }
        addR += addJ;
        float dropRatio = ItemInitUtil.initSet.globalSoulDropRate * (1 + addR);
        if (UnityEngine.Random.Range(0, 100f) < dropRatio)
        {
            List<BaseItem> starItems = ItemResourceManager.GetItemsByType(ItemType.Soul);
            BaseItem soulItem = starItems[UnityEngine.Random.Range(0, starItems.Count)];
            rvItem = new ItemEntity();
            rvItem.SetRarity( soulItem.rarity);
            rvItem.itemName = soulItem.itemName;
        }
        return rvItem;
    }
    #endregion
}
