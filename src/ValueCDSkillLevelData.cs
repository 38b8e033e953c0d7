/*
 * Level entry extending BaseCDSkillLevelData with one float value.
 */
using UnityEngine;

[System.Serializable]
public class ValueCDSkillLevelData : BaseCDSkillLevelData
{
    public float value;
}
