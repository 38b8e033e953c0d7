/*
 * Per-level arrow count range and base damage for IceRain.
 */
using UnityEngine;

[System.Serializable]
public class IceRainLevelData : BaseCDSkillLevelData
{
    public int minCount;
    public int maxCount;
    public int power;
}
