/*
 * Stored form of an item: name, seed, stars, rarity, slots and lock flag, with the count kept in a
 * DInt. Type, icon, level need, prefix and alias are looked up by itemName through
 * ItemResourceManager on each access. Innate and random properties are recomputed by ItemDropUtil
 * from name, seed and rarity, so the same seed gives the same properties.
 */
using System;
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;
using UnityEngine;

[Serializable]
public class ItemEntity
{
    public ItemEntity() { }

    public ItemEntity(BaseItem item)
    {
        this.seed = item.seed;
        this.itemName = item.itemName;
        this.locked = item.locked;
        this.starCount = item.starCount;
        this.rarity = item.rarity;
        this.newItem = item.newItem;
        this.slots = item.slots;
        // A null slot list from the source is replaced by an empty one.
        if (slots == null)
        {
            slots = new List<string>();
        }
    }

    public string itemName;
    public bool newItem;
    /// <summary>
    /// Created on first use with 1, so an item whose count was never set reports 1.
    /// </summary>
    private DInt dCount;
    public int starCount;
    
    /// <summary>
    /// Private, so SetRarity and GetRarity are the way in and out. GetRarity returns this value
    /// only for equipment.
    /// </summary>
    private RarityType rarity;
    public int seed;
    public List<string> slots = new List<string>();

    /// <summary>
    /// Equipment takes the prefix for its stored rarity from its drop config, and other items use
    /// the prefab's own aliasPre.
    /// </summary>
    public string aliasPre
    {
        get
        {
            if (itemPre.IsEquipment)
            {
                return itemPre.itemDrop.GetPrefix(rarity);
            }
            return itemPre.aliasPre;
        }
    }

    public int GetCount()
    {
        if (dCount == null)
        {
            dCount = new DInt(1);
        }
        return dCount.GetValue();
    }

    public void SetCount(int value)
    {
        if (dCount == null)
        {
            dCount = new DInt(1);
        }
        dCount.SetValue(value);
    }

    public void SetSeed(int seed)
    {
        this.seed = seed;
    }
    /// <summary>
    /// 自动设置为一个随机种子
    /// </summary>
    public void ReSetSeed()
    {
        // Next(0, Int32.MaxValue) returns a value from 0 up to, but not including, Int32.MaxValue.
        this.SetSeed(new System.Random().Next(0, Int32.MaxValue));
    }

    /// <summary>
    /// 获取固有属性列表
    /// </summary>
    public List<PropertyValuePair> GetInnatePropertites()
    {

        // A seed of 0 is treated as unset and replaced with a random one. That seed is kept, so
        // later calls give the same lists.
        if (seed == 0)
        {
            ReSetSeed();
        }

        List<PropertyValuePair> innateProperties, randProperties;
        // Both lists are computed on every call, and only the innate one is sorted and returned.
        ItemDropUtil.CalculatePropertyBySeed(out innateProperties, out randProperties, itemName, seed, rarity);
        SortPropertites(innateProperties);
        return innateProperties;
    }

    /// <summary>
    /// 获取随机属性列表
    /// </summary>
    public List<PropertyValuePair> GetRandProperties()
    {
        if (seed == 0)
        {
            ReSetSeed();
        }
        List<PropertyValuePair> innateProperties, randProperties;
        ItemDropUtil.CalculatePropertyBySeed(out innateProperties, out randProperties, itemName, seed, rarity);
        SortPropertites(randProperties);
        return randProperties;
    }

    /// <summary>
    /// In-place bubble sort. Each pass walks from the end and swaps neighbours when isFront says
    /// the later element belongs ahead, so after pass i, index i holds the front-most of the
    /// remaining elements.
    /// </summary>
    void SortPropertites(List<PropertyValuePair> properties)
    {
        if (properties != null)
        {
            for (int i = 0; i < properties.Count; i++)
            {
                for (int j = properties.Count - 1; j > i; j--)
                {
                    if (properties[j].isFront(properties[j - 1]))
                    {
                        PropertyValuePair temp = properties[j];
                        properties[j] = properties[j - 1];
                        properties[j - 1] = temp;
                    }
                }
            }
        }
    }


    public Sprite GetIcon()
    {
        Sprite icon = null;
        BaseItem itemEntity = ItemResourceManager.GetItem(itemName);
        if (itemEntity != null)
        {
            icon = itemEntity.icon;
        }
        return icon;
    }

    public RarityType GetRarity()
    {
        // Equipment reports the stored rarity, while other items report the prefab's rarity and
        // ignore the stored value.
        if (itemPre.IsEquipment)
        {
            return rarity;
        }
        else
        {
            return itemPre.rarity;
        }
    }

    public void SetRarity(RarityType rarity)
    {
        this.rarity = rarity;
    }

    public ItemType type
    {
        get
        {
            BaseItem itemEntity = ItemResourceManager.GetItem(itemName);
            if (itemEntity != null)
            {
                return itemEntity.type;
            }
            // An unknown item name falls back to Weapon.
            return ItemType.Weapon;
        }
    }


    public int cost
    {
        get
        {
            // The cost is recalculated by GlobalUtil on every read.
            return GlobalUtil.CalculateItemCost(this);
        }
    }

    public int charactorLevelNeed
    {
        get
        {
            return ItemResourceManager.GetItem(itemName).charactorLevelNeed;
        }
    }

    public BaseItem itemPre
    {
        get
        {
            return ItemResourceManager.GetItem(itemName);
        }
    }

    /// <summary>
    /// The lock state is serialized through this field. The locked property wraps it and is
    /// excluded from JSON by JsonIgnore.
    /// </summary>
    public bool l;

    [JsonIgnore]
    public bool locked
    {
        get
        {
            return l;
        }
        set
        {
            l = value;
        }
    }

    /// <summary>
    /// 装备升星 
    /// </summary>
    /// <param name="starRarity">材料稀有度</param>
    public bool UpStar(RarityType starRarity)
    {
        // At 5 stars the call returns true without rolling or changing anything. Otherwise the
        // chance is in percent: with 30, a roll below 30 on 0–100 succeeds and adds one star.
        if (starCount == 5)
        {
            return true;
        }
        float upStarChance = ItemUpConfigUtil.config.CalUPStarChance(starRarity, rarity, starCount, charactorLevelNeed);
        if (UnityEngine.Random.Range(0, 100f) < upStarChance)
        {
            starCount++;
            return true;
        }
        return false;
    }
    /// <summary>
    /// 获取前缀
    /// </summary>
    public string GetAliasPre()
    {
        return itemPre.itemDrop.GetPrefix(this.rarity);
    }

    /// <summary>
    /// 获取Alias (带属性前缀)
    /// </summary>
    public string GetAlias()
    {
        // Suit equipment uses the plain alias, and Legend equipment uses the prefix alone. Other
        // equipment gets "prefix alias" when the prefix is non-empty and the plain alias
        // otherwise, and non-equipment always uses the plain alias.
        if (itemPre.IsEquipment)
        {
            if (itemPre.itemDrop.isSuit)
            {
                return itemPre.GetAlias();
            }
            if (rarity == RarityType.Legend)
            {
                return itemPre.itemDrop.GetPrefix(this.rarity);

            }
            string aliasPre = itemPre.itemDrop.GetPrefix(this.rarity);
            if (aliasPre != string.Empty)
            {
                return aliasPre + " " + itemPre.GetAlias();
            }
            return itemPre.GetAlias();
        }
        else
        {
            return itemPre.GetAlias();
        }
    }
}
