/*
 * Per-level skill data extended with a cooldown value, cd.
 */
using UnityEngine;
using System;

[Serializable]
public class BaseCDSkillLevelData : BaseLevelData {
	public float cd;
}
