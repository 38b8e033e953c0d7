/*
 * Describes one rarity tier's item generation settings: a roll range, a drop rate, innate and
 * random property lists, and effects that can appear, each with a rate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RarityPropertyData
{
	public RarityType rarity;
	public bool randomEnable;
	public string aliasPre;
	public int randMin;
	public int randMax;
	public float dropRate;
	public string description;
	/// <summary>
	/// The three lists start empty rather than null, so callers can add to them or iterate them
	/// right after construction.
	/// </summary>
	public List<PropertyRandomData> innateDatas = new List<PropertyRandomData>();
	public List<PropertyRandomData> randomDatas = new List<PropertyRandomData>();
	public List<RarityPropertyEffectEnable> effectEnables = new List<RarityPropertyEffectEnable>();

	public RarityPropertyData(RarityType rarity)
	{
		this.rarity = rarity;
	}
}

[Serializable]
public class RarityPropertyEffectEnable
{
    public Effect effect;
    public float rate;

    public RarityPropertyEffectEnable(Effect effect, float rate)
    {
        this.effect = effect;
        this.rate = rate;
    }
}
