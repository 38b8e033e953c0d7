/*
 * Cooldown-based level data that adds a buff duration and the properties the buff grants.
 */
using UnityEngine;
using System;

[Serializable]
public class BuffCDSkillLevelData : BaseCDSkillLevelData {
	public float buffTime;
	public PropertyEntity buffProperty;
}
