/*
 * Set-item data: an effect unlocked at a piece count, and a property bonus granted at a piece
 * count.
 */
using System;
using UnityEngine;

[Serializable]
public class SuitItemEffectNeedCount
{
    public AEffect effect;
    public int needCount;

    public SuitItemEffectNeedCount(AEffect effect, int needCount)
    {
        this.effect = effect;
        this.needCount = needCount;
    }
}

[Serializable]
public class SuitItemPropertyData
{
    public PropertyType property;
    public float value;
    public int needCount;
}
