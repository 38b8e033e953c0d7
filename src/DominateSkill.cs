/*
 * Takes control of one random enemy at or below a level cap. Update searches only while no unit is
 * held and the cooldown allows. After the animation finishes, the target is removed from the
 * current wave's unit list when FBattleManager exists. It then receives a DominateBuff that
 * carries the caster's camp.
 */
using UnityEngine;
using Syrivel.plugins;
using System;
using System.Collections.Generic;

public class DominateSkill : ACDChaSkill {
	public string aniSkillParam;
	public DominateBuff buffPre;
	public DominateSkillLevelData[] levelDatas;
	private string _targetId;

	/// <summary>
	/// Once this holds a unit, Update stops looking for new targets.
	/// </summary>
	private BaseCharactor _doninatedTargert;
	private List<BaseCharactor> _allList = new List<BaseCharactor>();
	
	void Update(){
		if(this._doninatedTargert == null && this.CanActive()){
			
			BaseCharactor target =this.GetCanTarget();
			
			if(target != null){
				this.Active(target.id);
			}
		}
	}
	
	private BaseCharactor temp;
	
	private BaseCharactor GetCanTarget(){
		
		BaseCharactor result = null;
		
		_allList.Clear();
		
		for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i ++) {
			
			temp = GameScriptManager.instance.allChasList[i];
			
			// Candidates are valid enemies at or under the level's maxLevel that are neither
			// bosses nor already dominated. Heroes qualify only when flagged iSMirroring.
			if(CharactorUtil.IsValid(temp) 
			   && temp.camp != cha.camp 
			   && temp.property.level <= levelDatas[level - 1].maxLevel 
			   && !temp.boss 
			   && !temp.dominated){
				
				if(temp.hero){
					if(temp.iSMirroring){
						
						_allList.Add(temp);
					}
				} else {
					
					_allList.Add(temp);
				}
			}
		}
		
		// A pick is made only with two or more candidates; a single candidate gives null and no
		// cast.
		if (_allList.Count > 1) {
			result = _allList[UnityEngine.Random.Range(0, _allList.Count)];
		}
		
		return result;
	}
	
	private void Active(string targetId){
		if (PlayOtherSkill (aniSkillParam, OnFinishSkill)) {
			this.RecordDirectParam("Active", new object[]{targetId});
			this._targetId = targetId;
		}
	}
	
	private void OnFinishSkill(bool result){
		if (result == true) {
			BaseCharactor target = (BaseCharactor)(GameScriptManager.instance.GetScript(this._targetId));
			// Stored even when null, so a vanished target leaves Update free to search again.
			this._doninatedTargert = target;
			if(target != null){
				if(FBattleManager.instance != null){
					FBattleManager.instance.waveManager.currentMapWave.allChas.Remove(target);
				}


				
				DominateBuff buff = GameObject.Instantiate(buffPre) as DominateBuff;
				buff.targetCamp = this.cha.camp;
				// 60 * 10 * 60 = 36000, the buff length set on every dominated unit.
				buff.timeLength = 60 * 10 * 60;
				target.buffManager.AddBuff(buff);
			}
		}
	}
	
	
	[Serializable]
	public class DominateSkillLevelData : BaseCDSkillLevelData {
		/// <summary>
		/// Highest property.level an enemy may have and still be chosen.
		/// </summary>
		public int maxLevel;
		public float buffTime;
	}

	public override BaseCDSkillLevelData[] GetCDSkillLevelDatas ()
	{
		return levelDatas;
	}
}
