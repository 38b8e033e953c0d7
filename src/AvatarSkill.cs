/*
 * Spawns temporary copies of the AI-controlled character at random walkable spots around it.
 * Update casts when the cooldown allows, the character is neither player-controlled nor flagged
 * iSMirroring, and its current target is valid and in attack range. Active picks one position per
 * clone and hands them to DoActive. DoActive either creates the clones at once or plays a birth
 * effect whose finish callback creates them. CreateAvatar copies the caster's hero data without
 * this skill, then gives each clone its color, damage multipliers and a Mirror component carrying
 * the level's lifetime.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AvatarSkill : ACDChaSkill {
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

	/// <summary>
	/// When null, DoActive creates the clones at once; otherwise they appear only after this effect
	/// finishes.
	/// </summary>
	public NormalEffect birthEffectPre;
	public NormalEffect fadeOutEffecPre;
	public bool changeColor = true;
	public Color avatarColor = Color.black;

	/// <summary>
	/// Added to the level's attackPowerPercent before the sum is divided by 100 in CreateAvatar.
	/// </summary>
	[HideInInspector]
	public float additionAttackPercent;

	/// <summary>
	/// 消失音效
	/// </summary>
	[Tooltip("消失音效")]
	public SoundData fadeOutSound;

	public AvatarSkillLevelData[] levelDatas;
	/// <summary>
	/// Raised after each automatic cast; any exception thrown by a listener is caught and ignored.
	/// </summary>
	public static System.Action<AvatarSkill> OnActiveEvent;

	void Update(){
		if (CanActive() && !cha.playerControl && !cha.iSMirroring && CharactorUtil.IsValid(cha.currentTarget) && CharactorUtil.InAttackArea(cha,cha.currentTarget)) {

			Active();
			try{
				if(OnActiveEvent != null) OnActiveEvent(this);
			}catch{}
		}
	}

	private void Active(){
		GlobalSoundManager.instance.PlaySound(this.successPlaySkillAniSound);
		SetLastSpellTime (Time.time);
		
		// Each direction sign is -1 or +1 with equal chance, since Random.Range(0, 2) returns 0 or
		// 1.
		int directionNumX = UnityEngine.Random.Range (0, 2);
		if (directionNumX == 0) {
			directionNumX = -1;		
		}
		
		int directionNumY = UnityEngine.Random.Range (0, 2);
		if (directionNumY == 0) {
			directionNumY = -1;		
		}

		// One slot per clone for the current level; level must be at least 1 here.
		SimpleVector2[] poses = new SimpleVector2[levelDatas [level - 1].count];

		for (int i = 0;i < poses.Length ;i ++) {

			float disX = UnityEngine.Random.Range (minDis, maxDis);
			float disY = UnityEngine.Random.Range (minDis, maxDis);

			// The X offset uses directionNumY's sign and the Y offset uses directionNumX's sign.
			// Example: directionNumX=1, directionNumY=-1, disX=0.4, disY=0.35 gives offset (-0.4,
			// 0.35). If that spot is walkable, directionNumX flips, so the next clone starts on
			// the other vertical side.
			Vector2 pos = new Vector2 (disX * directionNumY, directionNumX * disY) + (Vector2)cha.transform.position;

			Syrivel.plugins.GridNode node = Syrivel.plugins.MapGridFactory.instance.GetNode (pos);
			
			if (node.walkable) {
				directionNumX *= -1;
			} else {
				
				// Second try mirrors the Y offset; when walkable the signs stay as they are.
				pos = new Vector2 (disX * directionNumY, -directionNumX * disY) + (Vector2)cha.transform.position;
				node = Syrivel.plugins.MapGridFactory.instance.GetNode (pos);
				
				if (node.walkable) {
					
				} else {
					
					// Third try mirrors the X offset; when walkable both signs flip for the next
					// clone.
					pos = new Vector2 (-disX * directionNumY, directionNumX * disY) + (Vector2)cha.transform.position;
					node = Syrivel.plugins.MapGridFactory.instance.GetNode (pos);
					
					if (node.walkable) {
						directionNumY *= -1;
						directionNumX *= -1;
					} else {
						
						// Last try mirrors both offsets. If even this spot is not walkable, it is
						// still kept as the clone's position.
						pos = new Vector2 (-disX * directionNumY, -directionNumX * disY) + (Vector2)cha.transform.position;
						node = Syrivel.plugins.MapGridFactory.instance.GetNode (pos);
						
						if (node.walkable) {
							directionNumY *= -1;
						}
					}
				}
			}

			poses[i] = pos;
		}

		AvatarDoSkillData data = new AvatarDoSkillData ();
		data.poses = new List<SimpleVector2> (poses);
		
		DoActive (data);
		
	}
	
	private void DoActive(AvatarDoSkillData data){
		// Recorded before any effect or clone is created.
		RecordDirectParam ("DoActive",new object[]{data});
		cha.Shake (0.2f);
		
		if (birthEffectPre != null) {
			NormalEffect effect = GameObject.Instantiate (birthEffectPre) as NormalEffect;
			Vector3 pos = cha.transform.position;
			// z is set from y, the same depth convention used for summoned units elsewhere in
			// these skills.
			pos.z = pos.y;
			if (effect.posType == EffectPosType.Middle) {
				pos += new Vector3(0,cha.middlePoint.transform.localPosition.y);
			} else  if (effect.posType == EffectPosType.Top) {
				pos += new Vector3(0,cha.headPoint.transform.localPosition.y);
			}
			effect.transform.position = pos;
			// The finish callback receives only the effect, so the caster and positions travel in
			// its properties.
			effect.properties.Add("cha",cha);
			effect.properties.Add("data",data);

			effect.SetOnFinishEvent(OnFinishBirthEffect);

			if(effect.aniEvent != null)
			effect.aniEvent.autoDestrory = true;
			
			effect.Active();

		} else {
			CreateAvatar(cha,data.poses);
		}
	}

	private void OnFinishBirthEffect(NormalEffect normalEffect){
		BaseCharactor tempCha = (BaseCharactor)normalEffect.properties["cha"];
		AvatarDoSkillData tempData = (AvatarDoSkillData)normalEffect.properties["data"];
		CreateAvatar(tempCha, tempData.poses);
	}

	/// <summary>
	/// The copied entity loses the first skill entry matching this skill's name. The prefab list
	/// keeps its length, but this skill's slot is left null. Together these keep the clones from
	/// casting this skill.
	/// </summary>
	private void CreateAvatar(BaseCharactor cha, List<SimpleVector2> poses){
		HeroEntity entity = new HeroEntity (cha);

		for (int i = 0; i < entity.skills.Count; i++) {
			if (entity.skills [i] != null && entity.skills [i].skillName == skillName) {
				entity.skills [i] = null;
				break;
			}
		}
		
		ABaseSkill[] pres = new ABaseSkill[cha.skillManager.skillPres.Length];
		
		for (int i = 0; i < pres.Length; i++) {
			if (cha.skillManager.skillPres [i] != null && cha.skillManager.skillPres [i].skillName != skillName) {
				pres [i] = cha.skillManager.skillPres [i];
			}
		}
		
		// Resources are loaded before the caster's hero prefab is looked up by charactorName.
		HeroResourceManager.LoadAll ();
		BaseCharactor pre = HeroResourceManager.GetHero (cha.charactorName);
		
		for (int i = 0; i < poses.Count; i ++) {
			BaseCharactor clone = GameObject.Instantiate (pre) as BaseCharactor;
			clone.mirrorOwner = cha;
			clone.forbidControl =true;
			// Each clone starts at the caster's position; its chosen position is passed to
			// Mirror.Birth afterwards.
			clone.transform.position = cha.transform.position;
			// The skill prefabs are assigned before InitHero so that initialization uses the
			// filtered list.
			clone.skillManager.skillPres = pres;
			clone.InitHero (entity, cha.camp);
			if(changeColor){
				clone.bodyRoot.defualtColor = avatarColor;
				List<SpriteRenderer> result = GlobalUtil.GetCanSwitchSpriteRendersFromChildren(clone.bodyRoot.transform);
				GlobalUtil.ChangeColorIgnorAlpha(result, avatarColor);
			}
			
			// Example: attackPowerPercent 50 with additionAttackPercent 10 gives attackPowerMul
			// 0.6.
			clone.property.attackPowerMul = (levelDatas [level - 1].attackPowerPercent + additionAttackPercent) / 100f;
			clone.property.getHurtMul = levelDatas [level - 1].getHurtPercent / 100f;


			Mirror mirror = clone.gameObject.AddComponent<Mirror>();
			mirror.fadeOutSound = fadeOutSound;
			mirror.lifeTime = levelDatas[level - 1].lifeTime;
			mirror.fadeoutEffectPre = fadeOutEffecPre;
			mirror.Birth(poses [i]);
		}
	}
	
	/// <summary>
	/// count is the number of clones and lifeTime goes to each Mirror. The two percentages are
	/// divided by 100 when applied.
	/// </summary>
	[Serializable]
	public class AvatarSkillLevelData : BaseCDSkillLevelData {
		public int count;
		public float lifeTime;
		public float attackPowerPercent;
		public float getHurtPercent;
	}
	
	/// <summary>
	/// Wraps the positions so they can be recorded as one parameter and carried through the birth
	/// effect.
	/// </summary>
	[Serializable]
	public class AvatarDoSkillData{
		public List<SimpleVector2> poses;
	}

	public override BaseCDSkillLevelData[] GetCDSkillLevelDatas ()
	{
		return levelDatas;
	}
}
