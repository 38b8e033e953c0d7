/*
 * Wraps a list of items chosen for fusion and answers lazily whether all of them share type,
 * rarity, name or character level requirement. Each property compares every item with items[0],
 * stops at the first mismatch and caches the answer behind an init flag, so later changes to items
 * are not reflected. An empty list throws on items[0], and a single item yields true.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 合成数据实体
/// </summary>
public class FusionDataEntity
{
    public List<ItemEntity> items;

    private bool _sameItem;
    private bool _sameType;
    private bool _sameLevel;
    private bool _sameRarity;

    /// <summary>
    /// Each init flag marks its cached result as valid. The flags start false, so the first read of
    /// a property computes the value.
    /// </summary>
    private bool _initSameItem;
    private bool _initsameType;
    private bool _initSameLevel;
    private bool _initSameRarity;

    public FusionDataEntity(List<ItemEntity> items)
    {
        this.items = items;
    }

    public bool IsSameType
    {
        get
        {
            if (_initsameType)
            {
                return _sameType;
            }
            _initsameType = true;
            _sameType = true;

            // Example: with three items whose second differs, the loop stops at i = 1 and caches
            // false.
            ItemType type = items[0].type;
            for (int i = 1; i < items.Count; i++)
            {
                if (items[i].type != type)
                {
                    _sameType = false;
                    break;
                }
            }
            return _sameType;
        }
    }

    public bool IsSameRarity
    {
        get
        {
            if (_initSameRarity)
            {
                return _sameRarity;
            }

            _initSameRarity = true;
            _sameRarity = true;

            // GetRarity is called once per item, and only on the first read, because the result is
            // cached afterwards.
            RarityType rarity = items[0].GetRarity();
            for (int i = 1; i < items.Count; i++)
            {
                if (items[i].GetRarity() != rarity)
                {
                    _sameRarity = false;
                    break;
                }
            }
            return _sameRarity;
        }
    }

    public bool IsSameItem
    {
        get
        {
            if (_initSameItem)
            {
                return _sameItem;
            }
            _initSameItem = true;
            _sameItem = true;

            string itemName = items[0].itemName;
            for (int i = 1; i < items.Count; i++)
            {
                if (items[i].itemName != itemName)
                {
                    _sameItem = false;
                    break;
                }
            }
            return _sameItem;
        }
    }

    public bool IsSameLevel
    {
        get
        {
            if (_initSameLevel)
            {
                return _sameLevel;
            }
            _initSameLevel = true;
            _sameLevel = true;

            int charactorLevelNeed = items[0].charactorLevelNeed;
            for (int i = 1; i < items.Count; i++)
            {
                if (items[i].charactorLevelNeed != charactorLevelNeed)
                {
                    _sameLevel = false;
                    break;
                }
            }
            return _sameLevel;
        }
    }
}
