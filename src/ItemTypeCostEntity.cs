/*
 * Item-type-to-multiplier pair that ItemCostEntity adds into the per-level base price.
 */
using System;

[Serializable]
public class ItemTypeCostEntity
{
    public ItemType itemType;
    public float mul;
}
