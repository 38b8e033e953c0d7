/*
 * Cooldown level data carrying one extra integer value.
 */
using System;

[Serializable]
public class IntValueCDLevelData : BaseCDSkillLevelData
{
    public int value;
}
