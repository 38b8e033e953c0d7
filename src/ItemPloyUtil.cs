/*
 * Configuration for how random equipment properties are chosen. ItemPloyTypePlanEntity holds pools
 * of innate and random properties and, per rarity, one property-count range per level band. The
 * level bands come from the GlobalItemPloyEntity that ItemPloyUtil loads from Resources and
 * caches. Lookups turn a level into a band index and use it to pick a count entry or to filter a
 * pool. Every per-rarity list must therefore line up with the band list, which CheckPropertyCounts
 * enforces.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ItemPloyTypePlanEntity
{
    [Tooltip("固定属性类型池")]
    public List<ItemPloyPropertyEntity> innatePropertiesPool;
    [Tooltip("随机属性类型池")]
    public List<ItemPloyPropertyEntity> randPropertiesPool;
    [Tooltip("普通稀有度分级阶段属性个数")]
    public List<PloyPropertyCountEntity> commonPropertyCounts = new List<PloyPropertyCountEntity>();
    [Tooltip("较好稀有度分级阶段属性个数")]
    public List<PloyPropertyCountEntity> finePropertyCounts = new List<PloyPropertyCountEntity>();
    [Tooltip("精致稀有度分级阶段属性个数")]
    public List<PloyPropertyCountEntity> greatPropertyCounts = new List<PloyPropertyCountEntity>();
    [Tooltip("史诗稀有度分级阶段属性个数")]
    public List<PloyPropertyCountEntity> epicPropertyCounts = new List<PloyPropertyCountEntity>();
    [Tooltip("传说稀有度分级阶段属性个数")]
    public List<PloyPropertyCountEntity> legendPropertyCounts = new List<PloyPropertyCountEntity>();

    /// <summary>
    /// Picks the rarity's list, then the entry at the index of the first band containing the level;
    /// levels of 0 or less use the first entry. Example: with bands 1–20 and 21–40, level 25 gives
    /// index 1. A positive level outside every band returns null.
    /// </summary>
    public PloyPropertyCountEntity GetPropertyCount(int level, RarityType rarity)
    {
        List<PloyPropertyCountEntity> ppces = null;
        switch (rarity)
        {
            case RarityType.Common:
                ppces = commonPropertyCounts;
                break;
            case RarityType.Fine:
                ppces = finePropertyCounts;
                break;
            case RarityType.Great:
                ppces = greatPropertyCounts;
                break;
            case RarityType.Epic:
                ppces = epicPropertyCounts;
                break;
            case RarityType.Legend:
                ppces = legendPropertyCounts;
                break;
        }
        PloyPropertyCountEntity ppce = null;
        if (level > 0)
        {
            for (int i = 0; i < ItemPloyUtil.itemPloy.levels.Count; i++)
            {
                if (level >= ItemPloyUtil.itemPloy.levels[i].minLevel && level <= ItemPloyUtil.itemPloy.levels[i].maxLevel)
                {
                    ppce = ppces[i];
                    break;
                }
            }
        }
        else
        {
            ppce = ppces[0];
        }
        return ppce;
    }

    public List<ItemPloyPropertyEntity> GetPloyProperties(RarityType rarity, bool innate, int level)
    {
        List<ItemPloyPropertyEntity> rets = new List<ItemPloyPropertyEntity>();
        // The random pool is the default; the innate pool replaces it when asked.
        List<ItemPloyPropertyEntity> polyPropertyPool = randPropertiesPool;
        if (innate)
        {
            polyPropertyPool = innatePropertiesPool;
        }
        // Unlike GetPropertyCount, a level that fits no band falls back to band 0 here.
        int levelIndex = 0;
        for (int i = 0; i < ItemPloyUtil.itemPloy.levels.Count; i++)
        {
            if (level >= ItemPloyUtil.itemPloy.levels[i].minLevel && level <= ItemPloyUtil.itemPloy.levels[i].maxLevel)
            {
                levelIndex = i;
                break;
            }
        }
        // Keeps, in pool order, the entries whose flag array for this rarity is true at the band
        // index, so each flag array needs one slot per band.
        for (int i = 0; i < polyPropertyPool.Count; i++)
        {
            switch (rarity)
            {
                case RarityType.Common:
                    if (polyPropertyPool[i].commonRarity[levelIndex])
                        rets.Add(polyPropertyPool[i]);
                    break;
                case RarityType.Fine:
                    if (polyPropertyPool[i].fineRarity[levelIndex])
                        rets.Add(polyPropertyPool[i]);
                    break;
                case RarityType.Great:
                    if (polyPropertyPool[i].greatRarity[levelIndex])
                        rets.Add(polyPropertyPool[i]);
                    break;
                case RarityType.Epic:
                    if (polyPropertyPool[i].epicRarity[levelIndex])
                        rets.Add(polyPropertyPool[i]);
                    break;
                case RarityType.Legend:
                    if (polyPropertyPool[i].legendRarity[levelIndex])
                        rets.Add(polyPropertyPool[i]);
                    break;
            }
        }
        return rets;
    }

    /// <summary>
    /// Resizes all five count lists to the band count. It appends zeroed entries or trims from the
    /// end, so existing entries at lower indices keep their values. It then runs each pool entry's
    /// own CheckProperties. Run it after the band list changes so the indexed lookups stay in
    /// range.
    /// </summary>
    public void CheckPropertyCounts()
    {
        if (commonPropertyCounts.Count != ItemPloyUtil.itemPloy.levels.Count)
        {
            if (commonPropertyCounts.Count < ItemPloyUtil.itemPloy.levels.Count)
            {
                for (int i = commonPropertyCounts.Count; i < ItemPloyUtil.itemPloy.levels.Count; i++)
                {
                    commonPropertyCounts.Add(new PloyPropertyCountEntity());
                }
            }
            else
            {
                for (int i = commonPropertyCounts.Count - 1; i >= ItemPloyUtil.itemPloy.levels.Count; i--)
                {
                    commonPropertyCounts.RemoveAt(i);
                }
            }
        }
        if (finePropertyCounts.Count != ItemPloyUtil.itemPloy.levels.Count)
        {
            if (finePropertyCounts.Count < ItemPloyUtil.itemPloy.levels.Count)
            {
                for (int i = finePropertyCounts.Count; i < ItemPloyUtil.itemPloy.levels.Count; i++)
                {
                    finePropertyCounts.Add(new PloyPropertyCountEntity());
                }
            }
            else
            {
                for (int i = finePropertyCounts.Count - 1; i >= ItemPloyUtil.itemPloy.levels.Count; i--)
                {
                    finePropertyCounts.RemoveAt(i);
                }
            }
        }
        if (greatPropertyCounts.Count != ItemPloyUtil.itemPloy.levels.Count)
        {
            if (greatPropertyCounts.Count < ItemPloyUtil.itemPloy.levels.Count)
            {
                for (int i = greatPropertyCounts.Count; i < ItemPloyUtil.itemPloy.levels.Count; i++)
                {
                    greatPropertyCounts.Add(new PloyPropertyCountEntity());
                }
            }
            else
            {
                for (int i = greatPropertyCounts.Count - 1; i >= ItemPloyUtil.itemPloy.levels.Count; i--)
                {
                    greatPropertyCounts.RemoveAt(i);
                }
            }
        }
        if (epicPropertyCounts.Count != ItemPloyUtil.itemPloy.levels.Count)
        {
            if (epicPropertyCounts.Count < ItemPloyUtil.itemPloy.levels.Count)
            {
                for (int i = epicPropertyCounts.Count; i < ItemPloyUtil.itemPloy.levels.Count; i++)
                {
                    epicPropertyCounts.Add(new PloyPropertyCountEntity());
                }
            }
            else
            {
                for (int i = epicPropertyCounts.Count - 1; i >= ItemPloyUtil.itemPloy.levels.Count; i--)
                {
                    epicPropertyCounts.RemoveAt(i);
                }
            }
        }
        if (legendPropertyCounts.Count != ItemPloyUtil.itemPloy.levels.Count)
        {
            if (legendPropertyCounts.Count < ItemPloyUtil.itemPloy.levels.Count)
            {
                for (int i = legendPropertyCounts.Count; i < ItemPloyUtil.itemPloy.levels.Count; i++)
                {
                    legendPropertyCounts.Add(new PloyPropertyCountEntity());
                }
            }
            else
            {
                for (int i = legendPropertyCounts.Count - 1; i >= ItemPloyUtil.itemPloy.levels.Count; i--)
                {
                    legendPropertyCounts.RemoveAt(i);
                }
            }
        }
        for (int i = 0; i < innatePropertiesPool.Count; i++)
        {
            innatePropertiesPool[i].CheckProperties();
        }
        for (int i = 0; i < randPropertiesPool.Count; i++)
        {
            randPropertiesPool[i].CheckProperties();
        }
    }

    /// <summary>
    /// Builds a new entity from a JSON round trip through JsonUtil, so only what that serializer
    /// writes carries over.
    /// </summary>
    public ItemPloyTypePlanEntity Clone()
    {
        string json = JsonUtil.SerializeObject(this);
        ItemPloyTypePlanEntity entity = JsonUtil.DeserializeObject<ItemPloyTypePlanEntity>(json);
        return entity;
    }

    /// <summary>
    /// Pool entries are swapped by property type for the new entity's objects, which are then
    /// shared rather than copied. Types missing from the new pools keep their old entry, and types
    /// found only in the new pools are not added. The five count lists are taken over by reference,
    /// so later edits to either entity's lists show in both.
    /// </summary>
    public void ReplaceByNewEntity(ItemPloyTypePlanEntity newEntity)
    {
        for (int i = 0; i < innatePropertiesPool.Count; i++)
        {
            ItemPloyPropertyEntity ppe = GetPloyPropertyEntity(newEntity.innatePropertiesPool, innatePropertiesPool[i].type);
            if (ppe != null)
                innatePropertiesPool[i] = ppe;
        }
        for (int i = 0; i < randPropertiesPool.Count; i++)
        {
            ItemPloyPropertyEntity ppe = GetPloyPropertyEntity(newEntity.randPropertiesPool, randPropertiesPool[i].type);
            if (ppe != null)
                randPropertiesPool[i] = ppe;
        }
        commonPropertyCounts = newEntity.commonPropertyCounts;
        finePropertyCounts = newEntity.finePropertyCounts;
        greatPropertyCounts = newEntity.greatPropertyCounts;
        epicPropertyCounts = newEntity.epicPropertyCounts;
        legendPropertyCounts = newEntity.legendPropertyCounts;
    }
    /// <summary>
    /// First pool entry of the type, or null.
    /// </summary>
    ItemPloyPropertyEntity GetPloyPropertyEntity(List<ItemPloyPropertyEntity> pool, PropertyType type)
    {
        for (int i = 0; i < pool.Count; i++)
        {
            if (pool[i].type == type)
                return pool[i];
        }
        return null;
    }
}

/// <summary>
/// Minimum and maximum number of random properties for one band and rarity; both default to 0.
/// </summary>
[Serializable]
public class PloyPropertyCountEntity
{
    public int randPropertyMinCount = 0;
    public int randPropertyMaxCount = 0;
}

public class ItemPloyUtil
{

    #region 缓存获取

    private static GlobalItemPloyEntity _itemPloy;
    /// <summary>
    /// Each access while the cached value is null calls ForceReload again.
    /// </summary>
    public static GlobalItemPloyEntity itemPloy
    {
        get {
            if (_itemPloy == null)
            {
                ForceReload();
            }
            return _itemPloy; 
        }
    }
    /// <summary>
    /// Loads the Init/ItemPloy prefab and takes its GlobalItemPloyEntity. Any exception, such as
    /// one from a missing prefab, is swallowed and leaves the cached value unchanged, so itemPloy
    /// may return null.
    /// </summary>
    public static void ForceReload()
    {
        try
        {
            GameObject itemPloyObj = Resources.Load("Init/ItemPloy") as GameObject;
            _itemPloy = itemPloyObj.GetComponent<GlobalItemPloyEntity>();
        }
        catch
        {

        }
    }
    #endregion
}
