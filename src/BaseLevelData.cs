/*
 * Base for per-level data; ACDChaSkill.CharactorLevelNeed reads characorLevelNeed.
 */
using System;


[Serializable]
public class BaseLevelData{

	public int characorLevelNeed;//等级需求
}
