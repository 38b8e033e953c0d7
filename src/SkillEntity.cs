/*
 * Pairs a skill name with its level for serialization.
 */
using System;

[Serializable]
public class SkillEntity
{
	public string skillName;
	public int level;
}
