/*
 * Per-level settings for a player skill, adding amounts, buff time, range and optional repeating
 * settings to ABasePSkillData. Two PropertyEntity sets are created empty.
 */
using UnityEngine;
using System;


[Serializable]
public class PlayerSkillLevelData: ABasePSkillData
{
    public int amount;

    public int amountWave;

    public float buffTime;

    [Tooltip("技能范围，只有当目标为附近的敌人或友军时起作用")]
    public float range;

    public bool isContinue;
    public float interval;
    public int continueAmount;
    public HurtType continueAmountType;

    public PropertyEntity buffProperty = new PropertyEntity();

    public PropertyEntity continueBuffProperty = new PropertyEntity();
}
