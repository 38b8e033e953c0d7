/*
 * A levelled skill whose behavior lives in a list of Effect objects. For each level, effect i
 * takes effectDatas[i] from that level's entry. Start and UpLevel copy the current level's data
 * into the effects. WrapHurtData runs the IncreaseData hook and then every enabled effect.
 * Cooldown queries answer from the first non-null enabled effect. SetCha must run to give each
 * effect its owner and a registered id.
 */
using UnityEngine;
using Syrivel.plugins;
using System.Collections.Generic;

[AddComponentMenu("Mini/Skill/BaseSkill")]
public class BaseSkill : ABaseSkill {
	
	public List<Effect> effects = new List<Effect>();

	public List<SkillLevelData> levelDatas = new List<SkillLevelData>();

	public SkillLevelData levelAdd = new SkillLevelData();
	
	void Start () {
		ReSetEffectData ();
	}

	public void EnableEffect(int index,bool enalbe){
		effects [index].enabled = enalbe;
	}
	
	/// <summary>
	/// Levelling up also re-copies effect data and asks the character's properties to refresh.
	/// </summary>
	public override void UpLevel()
	{
		if (level < maxLevel) {
			level += 1;
			ReSetEffectData ();
			cha.property.RefreshFiled();
		}
		
	}
	
	void ReSetEffectData(){
		if (level > 0) {
			for (int i = 0; i < this.effects.Count; i++) {
				// Effects beyond the level's effectDatas count, or null ones, keep whatever data
				// they already had.
				if (effects [i] != null && this.levelDatas [level - 1].effectDatas.Count > i) {
					effects [i].data = this.levelDatas [level - 1].effectDatas [i];
				}
			}
		}
	}
	
	public override PropertyEntity GetPropertyAddition(){
		// At level 0 the skill adds nothing; a level above maxLevel is clamped and written back to
		// level.
		if (level < 1) {
			return null;
		}
		
		if (level > maxLevel) {
			level = maxLevel;
		}
		
		return levelDatas[level - 1].property;
	}
	
	public virtual SkillLevelData levelData
	{
		get{ 
			if (level < 1) {
				return null;
			}
			
			if (level > maxLevel) {
				level = maxLevel;
			}
			
			return levelDatas[level - 1];
		}
	}

	public override object GetLevelData (int level)
	{
		if (level < 1) {
			return null;
		}
		
		if (level > maxLevel) {
			level = maxLevel;
		}

		return levelDatas[level - 1];
	}

	public override void WrapHurtData (HurtData hurtData)
	{
		if (level < 1) {
			return;
		}
		
		// The clamp is stored, so later reads of level see the capped value too.
		level = level > maxLevel ? maxLevel : level;
		
		IncreaseData (hurtData);
		
		DoHurtData (hurtData);
	}

	/// <summary>
	/// Empty hook that subclasses can override to change hurt data before the effects see it.
	/// </summary>
	protected virtual void IncreaseData(HurtData hd){
	}

	protected virtual void DoHurtData(HurtData hurtData)
	{
		for (int i = 0; i < this.effects.Count; i++) {
			if (effects [i] != null && effects [i].enabled) {
				effects [i].WrapHurtData (hurtData);
			}
		}
	}
	
	public override int CharactorLevelNeed (int level)
	{
		if (level < 1) {
			return 0;
		}
		
		if (level > maxLevel) {
			level = maxLevel;
		}
		
		return levelDatas [level - 1].charactorLevelNeed;
	}

	/// <summary>
	/// Equals the number of level entries, so an empty list means a max level of 0.
	/// </summary>
	public virtual int maxLevel{
		get{
			return levelDatas.Count;
		}
	}

	public override int GetMaxLevel(){
		return maxLevel;
	}

	public override void SetCha (BaseCharactor charactor)
	{
		base.SetCha (charactor);

		for (int i = 0; i < effects.Count; i++) {
			if(effects[i] != null){
				// Ids follow the form skill id + "e" + index, for example "<id>e0" for the first
				// effect.
				effects[i].RegisterScript(this.id + "e" + i);
				effects[i].cha = this.cha;
			}
		}
	}
	
	public override float GetCurrentLevelCD(){
		
		// Only the first non-null enabled effect is consulted; later effects are ignored.
		for (int i = 0; i < effects.Count; i++) {
			if(effects[i] != null && effects[i].enabled){
				return effects[i].GetCurrentCD();
			}
		}
		
		return 0;
	}

	public override float leftCd{
		get{
			for (int i = 0; i < effects.Count; i++) {
				if(effects[i] != null && effects[i].enabled){
					return effects[i].leftCd;
				}
			}

			return 0;
		}
	}

	public override bool hasCD 
	{
		get
		{
			for (int i = 0; i < effects.Count; i++) {
				if(effects[i] != null && effects[i].enabled){
					// Reads level 1's data (index 0) whatever the current level is, using the
					// effect's index.
					return this.levelDatas[0].effectDatas[i].cd > 0;
				}
			}

			return false;
		}
	}
}
