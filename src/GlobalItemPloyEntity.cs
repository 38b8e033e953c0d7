/*
 * Holds item-drop configuration: one ItemPloyTypeEntity per equipment slot and a list of level
 * brackets. GetPloyTypeEntity maps an ItemType to its slot entry. ItemPloyPropertyEntity keeps
 * five per-rarity flag lists sized to ItemPloyUtil.itemPloy.levels, and it computes a property's
 * value range as a quadratic in level plus a linear term for each rarity. CheckProperties passes
 * down to the six plans of each slot.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 掉落策略
/// </summary>
public class GlobalItemPloyEntity : MonoBehaviour
{

    /// <summary>
    /// 头盔策略
    /// </summary>
    [Tooltip("头盔策略")]
    public ItemPloyTypeEntity helmet;

    /// <summary>
    /// 项链策略
    /// </summary>
    [Tooltip("项链策略")]
    public ItemPloyTypeEntity neckLace;

    /// <summary>
    /// 衣服策略
    /// </summary>
    [Tooltip("衣服策略")]
    public ItemPloyTypeEntity clothes;

    /// <summary>
    /// 鞋子策略
    /// </summary>
    [Tooltip("鞋子策略")]
    public ItemPloyTypeEntity shoes;

    /// <summary>
    /// 武器策略
    /// </summary>
    [Tooltip("武器策略")]
    public ItemPloyTypeEntity weapon;

    /// <summary>
    /// 饰品策略
    /// </summary>
    [Tooltip("饰品策略")]
    public ItemPloyTypeEntity jewelry;

    /// <summary>
    /// 手套策略
    /// </summary>
    [Tooltip("手套策略")]
    public ItemPloyTypeEntity gloves;

    /// <summary>
    /// 副手
    /// </summary>
    [Tooltip("副手策略")]
    public ItemPloyTypeEntity offHand;

    /// <summary>
    /// 分段
    /// </summary>
    [Tooltip("分段等级")]
    public List<ItemPloyLevelEntity> levels = new List<ItemPloyLevelEntity>();

    /// <summary>
    /// Each of the eight slot fields is dereferenced, so all must be assigned before this runs.
    /// </summary>
    public void CheckProperties()
    {
        helmet.CheckPropertites();
        neckLace.CheckPropertites();
        clothes.CheckPropertites();
        shoes.CheckPropertites();
        weapon.CheckPropertites();
        jewelry.CheckPropertites();
        gloves.CheckPropertites();
        offHand.CheckPropertites();
    }

    public ItemPloyTypeEntity GetPloyTypeEntity(ItemType itemType)
    {
        ItemPloyTypeEntity entity = null;
        // Types without a case, including non-equipment, return null.
        switch (itemType)
        {
            case ItemType.Helmet:
                entity = helmet;
                break;
            case ItemType.NeckLace:
                entity = neckLace;
                break;
            case ItemType.Clothes:
                entity = clothes;
                break;
            case ItemType.Shoes:
                entity = shoes;
                break;
            case ItemType.Weapon:
                entity = weapon;
                break;
            case ItemType.Jewelry:
                entity = jewelry;
                break;
            case ItemType.Gloves:
                entity = gloves;
                break;
            case ItemType.OffHand:
                entity = offHand;
                break;
        }
        return entity;
    }
}

/// <summary>
/// One level bracket; its position in levels lines up with the flag indexes in
/// ItemPloyPropertyEntity.
/// </summary>
[Serializable]
public class ItemPloyLevelEntity
{
    /// <summary>
    /// 最低等级
    /// </summary>
    [Tooltip("最低等级，包括")]
    public int minLevel;

    /// <summary>
    /// 最高等级
    /// </summary>
    [Tooltip("最高等级，包括")]
    public int maxLevel;
}

[Serializable]
public class ItemPloyPropertyEntity
{
    /// <summary>
    /// 属性类别
    /// </summary>
    public PropertyType type;

    /// <summary>
    /// a, b and c give the base quadratic; waveA, waveB and waveC give the half-width of the range
    /// around it.
    /// </summary>
    public float a, b, c;
    public float waveA, waveB, waveC;
    /// <summary>
    /// The great, epic and legend pairs add linear level terms to the base and to the half-width
    /// for their rarity.
    /// </summary>
    public float greatA, greatB;
    public float greatWaveA, greatWaveB;

    public float epicA, epicB;
    public float epicWaveA, epicWaveB;

    public float legendA, legendB;
    public float legendWaveA, legendWaveB;

    [Tooltip("是否出现在普通稀有度")]
    public List<bool> commonRarity = new List<bool>();

    [Tooltip("是否出现在较好稀有度")]
    public List<bool> fineRarity = new List<bool>();

    [Tooltip("是否出现在精致稀有度")]
    public List<bool> greatRarity = new List<bool>();

    [Tooltip("是否出现在史诗稀有度")]
    public List<bool> epicRarity = new List<bool>();

    [Tooltip("是否出现在传说稀有度")]
    public List<bool> legendRarity = new List<bool>();

    public ItemPloyPropertyEntity()
    {
        // A new instance gets one true flag per existing level bracket in every rarity list; if no
        // ploy is loaded, the lists stay empty.
        GlobalItemPloyEntity ploy = ItemPloyUtil.itemPloy;
        if (ploy != null)
        {
            for (int i = 0; i < ploy.levels.Count; i++)
            {
                commonRarity.Add(true);
                fineRarity.Add(true);
                greatRarity.Add(true);
                epicRarity.Add(true);
                legendRarity.Add(true);
            }
        }
    }

    public void CheckProperties()
    {
        // Only commonRarity's length is compared, and all five lists are changed together, so they
        // must already match each other.
        if (commonRarity.Count != ItemPloyUtil.itemPloy.levels.Count)
        {
            if (commonRarity.Count < ItemPloyUtil.itemPloy.levels.Count)
            {
                // Missing slots are filled with true, e.g. 3 flags and 5 levels add entries at
                // indexes 3 and 4.
                for (int i = commonRarity.Count; i < ItemPloyUtil.itemPloy.levels.Count; i++)
                {
                    commonRarity.Add(true);
                    fineRarity.Add(true);
                    greatRarity.Add(true);
                    epicRarity.Add(true);
                    legendRarity.Add(true);
                }
            }
            else
            {
                // Extra slots are removed from the end, e.g. 6 flags and 4 levels remove indexes 5
                // and then 4.
                for (int i = commonRarity.Count - 1; i >= ItemPloyUtil.itemPloy.levels.Count; i--)
                {
                    commonRarity.RemoveAt(i);
                    fineRarity.RemoveAt(i);
                    greatRarity.RemoveAt(i);
                    epicRarity.RemoveAt(i);
                    legendRarity.RemoveAt(i);
                }
            }
        }
    }

    public Vector2 GetValueRange(RarityType rarity, int level)
    {
        Vector2 range = Vector2.zero;

        // E.g. a=0, b=2, c=5 and level 10 give a start of 25; with a half-width of 5 the range is
        // (20,30).
        float start = a * level * level + b * level + c;
        float offset = waveA * level * level + waveB * level + waveC;

        switch (rarity)
        {
            // Common and Fine use only the base quadratic.
            case RarityType.Common:
                {

                }
                break;
            case RarityType.Fine:
                {

                }
                break;
            case RarityType.Great:
                {
                    // E.g. greatA 1 and greatB 0 at level 10 lift the start by 10.
                    start += (greatA * level + greatB);
                    offset += (greatWaveA * level + greatWaveB);
                }
                break;
            case RarityType.Epic:
                {
                    start += (epicA * level + epicB);
                    offset += (epicWaveA * level + epicWaveB);
                }
                break;
            case RarityType.Legend:
                {
                    start += (legendA * level + legendB);
                    offset += (legendWaveA * level + legendWaveB);
                }
                break;
        }
        range.x = start - offset;
        range.y = start + offset;
        // RecoverHPS and Crit keep one decimal under Math.Round's default rounding to even; every
        // other type is truncated toward zero, e.g. 20.9 becomes 20 and -3.7 becomes -3.
        if (type == PropertyType.RecoverHPS || type == PropertyType.Crit)
        {
            range.x = (float)Math.Round(range.x, 1);
            range.y = (float)Math.Round(range.y, 1);
        }
        else
        {
            range.x = (int)range.x;
            range.y = (int)range.y;
        }

        return range;
    }
}

/// <summary>
/// 装备配置对象
/// </summary>
[Serializable]
public class ItemPloyTypeEntity
{
    public ItemPloyTypePlanEntity plan1 = new ItemPloyTypePlanEntity();
    public ItemPloyTypePlanEntity plan2 = new ItemPloyTypePlanEntity();
    public ItemPloyTypePlanEntity meleePlan1 = new ItemPloyTypePlanEntity();
    public ItemPloyTypePlanEntity meleePlan2 = new ItemPloyTypePlanEntity();
    public ItemPloyTypePlanEntity longRangePlan1 = new ItemPloyTypePlanEntity();
    public ItemPloyTypePlanEntity longRangePlan2 = new ItemPloyTypePlanEntity();

    public void CheckPropertites()
    {
        // Each of the six plans checks its own property counts in the same way.
        plan1.CheckPropertyCounts();
        plan2.CheckPropertyCounts();
        meleePlan1.CheckPropertyCounts();
        meleePlan2.CheckPropertyCounts();
        longRangePlan1.CheckPropertyCounts();
        longRangePlan2.CheckPropertyCounts();
    }
}
