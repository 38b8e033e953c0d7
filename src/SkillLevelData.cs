/*
 * One skill level: the character level it needs, its stat bonuses and its effects.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SkillLevelData : BaseEntity
{
	public int charactorLevelNeed;
	public PropertyEntity property;
	public List<EffectEntity> effectDatas = new List<EffectEntity>();
}
