/*
 * Serializable configuration of one effect. It holds flags and amounts for damage, a cooldown,
 * buff amount and time, range and trigger chance, and optional repeating settings. Two
 * PropertyEntity sets are created empty, one for the buff and one for the continuing buff.
 */
using System;
using UnityEngine;

[Serializable]
public class EffectEntity : BaseEntity
{
    public string effectName;
    public bool hurt;
    public EffectHurtRelationType hurtType;
    public bool hurtPercent;
    public float amount;
    public float amountWave;
    public float cd;
    public float buffAmount;
    public float buffTime;
    [Tooltip("技能范围，只有当目标为附近的敌人或友军时起作用")]
    public float range;

    /// <summary>
    /// The inspector limits chance to 0–100, and it starts at 100.
    /// </summary>
    [Range(0, 100f)]
    public float chance = 100;

    [TextArea]
    public string description;

    public bool isContinue;
    public float interval;
    public int continueAmount;
    public HurtType continueAmountType;

    public PropertyEntity buffProperty = new PropertyEntity();

    public PropertyEntity continueBuffProperty = new PropertyEntity();
}
