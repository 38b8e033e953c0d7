/*
 * Drop configuration component placed beside a BaseItem. It holds per-rarity property data with
 * drop rates. It sums the drop weight over all enabled rarities or over a rarity range, and builds
 * localisation keys from the item's name for suit, rarity and prefix texts. A suit item uses only
 * suitBaseProperty's rate and ignores the rarity list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Mini/Item/ItemDrop")]
public class ItemDrop : MonoBehaviour
{

    #region public
    private BaseItem _item;
    public bool plan2 = false;
    public bool isSuit = false;
    public RarityPropertyData suitBaseProperty;
    public List<LanguageValuePair> suitDescriptions = new List<LanguageValuePair>();
    public List<RarityPropertyData> rarityProperties = new List<RarityPropertyData>();

    public List<Effect> effects;
    #endregion

    #region 方法
    public SuitItem suit
    {
        get
        {
            return item.suit;
        }
    }
    public string GetSuitDes()
    {
        return LanguageUtil.GetItemValue(item.itemName + ".suit.des");
    }
    /// <summary>
    /// The key joins the item name, the rarity enum member's name and a suffix, so renaming an enum
    /// member changes the key.
    /// </summary>
    public string GetRarityDes(RarityType rarity)
    {
        return LanguageUtil.GetItemValue(item.itemName + "." + rarity + ".des");
    }
    public string GetPrefix(RarityType rarity)
    {
        return LanguageUtil.GetItemValue(item.itemName + "." + rarity + ".aliasPre");
    }

    #endregion

    #region 属性
    /// <summary>
    /// Returns the first entry for the rarity whether enabled or not, or null when there is none.
    /// </summary>
    public RarityPropertyData GetPropertyData(RarityType rarity)
    {
        for (int i = 0; i < rarityProperties.Count; i++)
        {
            if (rarityProperties[i].rarity == rarity)
            {
                return rarityProperties[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Fetches the BaseItem on the same GameObject once and caches it; the other members reach the
    /// item through this.
    /// </summary>
    public BaseItem item
    {
        get
        {
            if (_item == null)
            {
                _item = GetComponent<BaseItem>();
            }
            return _item;
        }
    }
    /// <summary>
    /// Sums dropRate only over entries with randomEnable set, so disabled rarities add nothing.
    /// </summary>
    public float totalDropRate
    {
        get
        {
            if (item.isSuit)
            {
                return suitBaseProperty.dropRate;
            }
            float rate = 0;
            for (int i = 0; i < rarityProperties.Count; i++)
            {
                if (rarityProperties[i].randomEnable)
                {
                    rate += rarityProperties[i].dropRate;
                }
            }
            return rate;
        }
    }
    /// <summary>
    /// Bounds compare the enum's integer values inclusively, so the range follows the enum's
    /// declared order. A suit item returns its rate only when its own rarity lies in range, and 0
    /// otherwise.
    /// </summary>
    public float GetTotalDropRate(RarityType minRarity, RarityType maxRarity)
    {
        int min = (int)minRarity;
        int max = (int)maxRarity;
        if (item.isSuit)
        {
            int rarity = (int)item.rarity;
            if (rarity >= min && rarity <= max)
            {
                return suitBaseProperty.dropRate;
            }
            return 0;
        }
        float rate = 0;
        for (int i = 0; i < rarityProperties.Count; i++)
        {
            if (rarityProperties[i].randomEnable)
            {
                int rarity = (int)rarityProperties[i].rarity;
                if (rarity >= min && rarity <= max)
                {
                    rate += rarityProperties[i].dropRate;
                }
            }
        }
        return rate;
    }
    /// <summary>
    /// True only when the rarity has an entry that is also enabled for random drops.
    /// </summary>
    public bool HasRarity(RarityType rarity)
    {
        for (int i = 0; i < rarityProperties.Count; i++)
        {
            if (rarityProperties[i].rarity == rarity && rarityProperties[i].randomEnable)
                return true;
        }
        return false;
    }
    #endregion
}

[Serializable]
public class PropertyRandomData
{
    public PropertyType property;
    public float minValue;
    public float maxValue;
    public float rate;
}
