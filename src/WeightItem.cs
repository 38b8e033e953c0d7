/*
 * Entry in a weighted drop pool: an item prefab, the rarity used when that prefab is equipment,
 * and a weight that defaults to 1.
 */
using System;

[Serializable]
public class WeightItem
{
    public RarityType rarity;
    public BaseItem itemPre;
    public float weight = 1;
}
