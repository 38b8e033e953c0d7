/*
 * Rarity-to-multiplier pair that ItemCostEntity adds into the per-level base price.
 */
using System;

[Serializable]
public class ItemRarityCostEntity
{
    public RarityType rarity;
    public float mul;
}
