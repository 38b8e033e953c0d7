/*
 * Price multiplier applied per unit of one property's value.
 */
using System;

[Serializable]
public class ItemPropertyCostEntity
{
    public PropertyType property;
    public float mul;
}
