/*
 * Serializable data pairing item bags with relative weights, grouped under a required level name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ShopItemBagWeight
{
    public ItemBag itemBag;
    public float weight = 1;
}
[Serializable]
public class ShopToSellItemsLevel
{
    public string requiredLevelName;
    public List<ShopItemBagWeight> itemBags;
}
