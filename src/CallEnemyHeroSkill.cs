/*
 * Summons a copy of a random enemy hero to fight on the caster's side. Update casts when the
 * cooldown is ready, the current target is valid and InCallArea holds, and at least one eligible
 * enemy exists. Active plays the animation and stores the chosen id. When the animation ends
 * outside replay mode, a coroutine searches for a walkable spot near the caster. DoActive then
 * creates the copy directly or after a birth effect. CreateAvatar rebuilds the enemy from its
 * HeroEntity, switches it to the caster's camp, scales its damage and optionally limits its
 * lifetime.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class CallEnemyHeroSkill : ACDChaSkill {
	/// <summary>
	/// 当自身有攻击目标且目标在该范围内才施放技能，以免技能浪费
	/// </summary>
	[Tooltip("当自身有攻击目标且目标在该范围内才施放技能，以免技能浪费")]
	public float callCheckDis = 2f;
	/// <summary>
	/// 分身随机位置离主身X与Y轴最小值
	/// </summary>
	[Tooltip("分身随机位置离主身X与Y轴最小值")]
	public float minDis = 0.3f;
	/// <summary>
	/// 分身随机位置离主身X与Y轴最大值
	/// </summary>
	[Tooltip("分身随机位置离主身X与Y轴最大值")]
	public float maxDis = 0.5f;

	public NormalEffect birthEffectPre;
	public NormalEffect fadeOutEffectPre;
	public string aniSkillParam = "skill";
	public Color heroAvatarColor = Color.black;
	/// <summary>
	/// 消失音效
	/// </summary>
	[Tooltip("消失音效")]
	public SoundData fadeOutSound;


	/// <summary>
	/// 是否一直存在
	/// </summary>
	[Tooltip("是否一直存在")]
	public bool alwaysExist;
	public CallEnemyHeroSkillLevelData[] levelDatas;
	/// <summary>
	/// Holds the chosen enemy's id between Active and the animation-finish callback.
	/// </summary>
	private string _targetId;

	private BaseCharactor temp;

	/// <summary>
	/// Cleared and refilled on each casting check rather than reallocated.
	/// </summary>
	private List<BaseCharactor> _templist = new List<BaseCharactor>();
	
	void Update(){
		if (CanActive() && CharactorUtil.IsValid(cha.currentTarget) && this.InCallArea()) {

			_templist.Clear ();

			for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++) {

				temp = GameScriptManager.instance.allChasList[i];

				// Eligible enemies are valid, in another camp, not a boss, not flagged
				// iSMirroring, and not named like the caster, and a hero prefab must exist under
				// their name.
				if(CharactorUtil.IsValid(temp) && temp.camp != cha.camp && !temp.boss && !temp.iSMirroring && temp.charactorName != cha.charactorName && HeroResourceManager.GetHero(temp.charactorName) != null){

					_templist.Add(temp);

				}
			}

			if(_templist.Count > 0){
				Active(_templist[UnityEngine.Random.Range(0,_templist.Count)].id);
			}
		}
	}

	private bool InCallArea(){
		// Long-range casters use their attack area. Others compare squared distance, e.g.
		// callCheckDis 2 allows up to 4.
		if (cha.attackType == AttackType.LongRange) {
			return CharactorUtil.InAttackArea(cha,cha.currentTarget);
		} else {
			return Vector2.SqrMagnitude(cha.transform.position - cha.currentTarget.transform.position) <= callCheckDis * callCheckDis;
		}
	}
	
	private void Active(string targetId){
		if (this.PlayOtherSkill (aniSkillParam, OnFinishPlaySkill)) {
			this._targetId = targetId;
			this.RecordDirectParam("Active", new object[]{targetId});	
		}
	}

	private void OnFinishPlaySkill(bool result){
		// Position search is not started in replay mode.
		if (result == true && GameVedioManager.instance.mode != GameVedioMode.rePlay) {
			StartCoroutine (FindPosIEnumerator());
		}
	}

	private IEnumerator FindPosIEnumerator(){

		// Tries one random candidate per frame until a walkable node is found, then stops.
		while(true){

			// Each axis offset is in [minDis, maxDis) with an independent random sign, so the spot
			// lies in one of four corner bands around the caster.
			UnityEngine.Vector2 pos = new Vector2(UnityEngine.Random.Range (minDis, maxDis), UnityEngine.Random.Range (minDis, maxDis));

			if(UnityEngine.Random.Range(0,2) == 0){
				pos.x = -pos.x;
			}

			if(UnityEngine.Random.Range(0,2) == 0){
				pos.y = -pos.y;
			}

			pos = (Vector2)this.cha.transform.position + pos;

			Syrivel.plugins.GridNode node = Syrivel.plugins.MapGridFactory.instance.GetNode (pos);

			if (node.walkable) {
				DoActive(_targetId,pos);
				break;
			}

			yield return new WaitForEndOfFrame();
		}
	}
	
	private void DoActive(string targetId, UnityEngine.Vector2 pose){
		this.RecordDirectParam ("DoActive", new object[] { targetId,pose });
		
		if (birthEffectPre != null) {
			NormalEffect effect = GameObject.Instantiate (birthEffectPre) as NormalEffect;
			// The birth effect plays at the caster, not at the spot where the copy will appear.
			Vector3 pos = cha.transform.position;
			pos.z = pos.y;
			if (effect.posType == EffectPosType.Middle) {
				pos += new Vector3(0,cha.middlePoint.transform.localPosition.y);
			} else  if (effect.posType == EffectPosType.Top) {
				pos += new Vector3(0,cha.headPoint.transform.localPosition.y);
			}
			effect.transform.position = pos;
			// The finish callback only receives the effect, so the id and position ride in its
			// properties.
			effect.properties.Add("targetId",targetId);
			effect.properties.Add("pose",pose);
			
			effect.SetOnFinishEvent(OnFinishBirthEffect);
			
			if(effect.aniEvent != null)
				effect.aniEvent.autoDestrory = true;
			
			effect.Active();
			
		} else {
			CreateAvatar(targetId,pose);
		}
	}
	
	private void OnFinishBirthEffect (NormalEffect normalEffect)
	{
		string targetId = (string)normalEffect.properties["targetId"];
		Vector2 pose = (Vector2)normalEffect.properties["pose"];
		
		CreateAvatar(targetId, pose);
	}
	
	private void CreateAvatar(string targetId, UnityEngine.Vector2 pose){

		// This local cha is the enemy being copied and hides the field; this.cha below is the
		// caster.
		BaseCharactor cha = (BaseCharactor)GameScriptManager.instance.GetScript (targetId);
		
		// If the enemy is no longer registered, nothing is created.
		if (cha != null) {

			HeroEntity entity = new HeroEntity(cha);
			
			HeroResourceManager.LoadAll ();
			BaseCharactor pre = HeroResourceManager.GetHero (cha.charactorName);
			BaseCharactor clone = GameObject.Instantiate (pre) as BaseCharactor;
			CharactorUtil.InitCharactor (clone, entity);

            // After InitCharactor the copy is enabled, moved to the caster's camp and linked to
            // the caster as mirrorOwner.
            clone.enableCharactor = true;
			clone.camp = this.cha.camp;
			clone.forbidControl =true;
			clone.mirrorOwner = this.cha;
			// Example: attackPowerPercent 80 gives attackPowerMul 0.8; getHurtPercent is converted
			// the same way.
			clone.property.attackPowerMul = levelDatas[this.level - 1].attackPowerPercent / 100f;
			clone.property.getHurtMul = levelDatas[this.level - 1].getHurtPercent / 100f;
			clone.transform.position = pose;
			
			// With alwaysExist set, no AutoDestroy is added and the copy stays.
			if(!alwaysExist){
				AutoDestroy destoryCmp = clone.gameObject.AddComponent<AutoDestroy>();
				destoryCmp.time = levelDatas[this.level - 1].lifeTime;
				destoryCmp.fadeoutEffectPre = fadeOutEffectPre;
				destoryCmp.fadeOutSound = fadeOutSound;
			}

			// Only hero copies are recolored, including inactive child sprites.
			if(clone.hero){
				clone.bodyRoot.defualtColor = heroAvatarColor;
				SpriteRenderer[] results = clone.bodyRoot.GetComponentsInChildren<SpriteRenderer>(true);
				GlobalUtil.ChangeColorIgnorAlpha(results, heroAvatarColor);
			}
		}
	}

	public override BaseCDSkillLevelData[] GetCDSkillLevelDatas ()
	{
		return levelDatas;
	}

	[Serializable]
	public class CallEnemyHeroSkillLevelData : BaseCDSkillLevelData {
		public float lifeTime;
		public float attackPowerPercent;
		public float getHurtPercent;
	}
}
