/*
 * Summon skill. Active needs base.Active to pass and a walkable grid node at skillPoint; then
 * DoActive, one frame later, computes count spawn positions. The first position is the skill point
 * itself. Each later one sits at a random diagonal offset, trying other quadrants when a node is
 * not walkable. CallFriends then spawns allies in this camp. It cycles through the prefabs from a
 * random start, sets the ally's level, skill levels and lifetime, and keeps it hidden until its
 * birth effect finishes.
 */
using UnityEngine;
using System.Collections;
using Syrivel.plugins;


/// <summary>
/// 召唤小伙伴
/// </summary>
public class FriendsHelpPSkill : ABasePlayerSkill {
	
	/// <summary>
	/// Used for each axis on its own: every extra summon sits between minDis and maxDis from the
	/// skill point in both x and y.
	/// </summary>
	[Tooltip("召唤单位随机位置离施法点X与Y轴最小值")]
	public float minDis = 0.8f;
	
	[Tooltip("召唤单位随机位置离施法点X与Y轴最大值")]
	public float maxDis = 1.2f;
	
	/// <summary>
	/// 召唤列表
	/// </summary>
	public BaseCharactor[] friendPres;
	
	public NormalEffect[] friendBirthEffectPres;
	
	/// <summary>
	/// Indexed by level - 1, which gives the count, lifetime, character level and skill levels.
	/// </summary>
	public FriendsHelpPSkillLevelData[] levelDatas;
	
	private GridNode _skillNode;
	
	public override bool Active ()
	{
		if(base.Active ()){
			_skillNode = MapGridFactory.instance.GetNode(this.skillPoint);
			if(_skillNode != null && _skillNode.walkable){
				lastExecuteTime = Time.time;
				// Restarting by name cancels a DoActive that is still waiting from an earlier
				// cast.
				StopCoroutine("DoActive");
				StartCoroutine("DoActive");
				return true;
			}
		}
		return false;
	}
	
	private IEnumerator DoActive(){
		
		yield return new WaitForEndOfFrame();
		// xSgn and ySgn are each randomly ±1 and choose the diagonal quadrant of the next summon.
		int ySgn = Random.Range(0,2);
		if(ySgn == 0)ySgn = -1;
		int xSgn = Random.Range(0,2);
		if(xSgn == 0)xSgn = -1;
		Vector2[] poses = new Vector2[levelDatas[this.level - 1].count];
		poses[0] = this.skillPoint;
		
		for (int i = 1; i < poses.Length; i++) {
			
			float addX = Random.Range(minDis,maxDis);
			float addY = Random.Range(minDis,maxDis);
			Vector2 pos = new Vector2(addX * xSgn,ySgn * addY) + (Vector2)skillPoint;
			GridNode node = MapGridFactory.instance.GetNode(pos);		
			
			// When the first try is walkable, ySgn flips, so the next summon alternates above and
			// below on the same x side.
			if(node != null && node.walkable){
				ySgn*=-1;
			}else{
				// The fallbacks try mirrored y, then mirrored x, then both, and the signs are set
				// so the next summon avoids the quadrant just used. With xSgn 1 and ySgn 1 the
				// candidates are (+,+), (+,-), (-,+), (-,-). If none of them is walkable, the last
				// candidate is still used.
				pos = new Vector2(addX * xSgn, - ySgn * addY) + (Vector2)skillPoint;
				node = MapGridFactory.instance.GetNode(pos);
				if(node == null || !node.walkable){
					pos = new Vector2(-addX*xSgn,ySgn*addY) + (Vector2)skillPoint;
					node = MapGridFactory.instance.GetNode(pos);
					if(node != null && node.walkable){
						xSgn *= -1;
						ySgn *= -1;
					}else{
						pos = new Vector2(-addX * xSgn, - ySgn * addY) + (Vector2)skillPoint;
						node = MapGridFactory.instance.GetNode(pos);
						if(node != null && node.walkable){
							xSgn *= -1;
						}
					}
				}
			}
			poses[i] = pos;
		}
		
		CallFriends(poses);		
	}
	
	private void CallFriends(Vector2[] poses){
		
		// The random starting prefab index wraps with the modulo, so 3 summons from 2 prefabs
		// starting at 1 use 1, 0, 1.
		int friendIndex = Random.Range(0,this.friendPres.Length);
		
		for (int i = 0; i < poses.Length; i++) {
			friendIndex %= friendPres.Length;
			BaseCharactor cha = (BaseCharactor)Instantiate(friendPres[friendIndex]);
			
			cha.mirrorOwner = null;
			cha.forbidControl = true;
			cha.ai.speek = false;
			cha.transform.position = poses[i];
			cha.property.level = levelDatas[this.level - 1].chaLevel;
			cha.camp = this.camp;
			AutoDestroy des = cha.gameObject.AddComponent<AutoDestroy>();
			des.time = levelDatas[this.level - 1].lifeTime;
			
			// A skill level is applied only where the summoned character has a non-null skill at
			// the same index.
			for (int j = 0; j < levelDatas[this.level - 1].skillLevels.Length; j++) {
				if(j < cha.skillManager.skills.Count && cha.skillManager.skills[j] != null){
					cha.skillManager.skills[j].level = levelDatas[this.level - 1].skillLevels[j];
				}
			}
			
			// Runs after the level and the skill levels are assigned.
			cha.property.RefreshFiled();
			// The ally is hidden until its birth effect finishes; OnFinishInstantiateCha reads it
			// back from the effect's cha property and shows it again.
			cha.gameObject.SetActive(false);
			
			// friendBirthEffectPres is indexed with the same index as friendPres, so it needs at
			// least as many entries. The same prefab is also used as the fade-out effect when the
			// lifetime ends.
			des.fadeoutEffectPre = friendBirthEffectPres[friendIndex];
			NormalEffect birthEffect = (NormalEffect)Instantiate(friendBirthEffectPres[friendIndex]);
			Vector3 pos = cha.transform.position;		
			pos.z = pos.y;
			
			// The effect is raised by the local y of the character's middle or head point,
			// according to the effect's posType.
			if(birthEffect.posType == EffectPosType.Middle){
				pos += new Vector3(0,cha.middlePoint.transform.localPosition.y);
			}else if(birthEffect.posType == EffectPosType.Top){
				pos += new Vector3(0,cha.headPoint.transform.localPosition.y);
			}			
			
			birthEffect.transform.position = pos;
			
			birthEffect.properties.Add("cha",cha);
			birthEffect.SetOnFinishEvent(OnFinishInstantiateCha);
			if(birthEffect.aniEvent != null){
				birthEffect.aniEvent.autoDestrory = true;
			}
			birthEffect.Active();
			friendIndex++;
		}
	}
	
	private void OnFinishInstantiateCha(NormalEffect normalEffect){
		BaseCharactor cha = (BaseCharactor)normalEffect.properties["cha"];
		cha.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// 获取技能数据列表中最大的级数
	/// </summary>
	/// <returns>一般情况下数据列表里面有多少个元素就有多少级</returns>
	public override int GetMaxLevel ()
	{
		return levelDatas.Length;
	}
	
	public override object GetLevelData (int level)
	{
		if(level < 1)
			return null;
		return levelDatas[level - 1];
	}
	
	/// <summary>
	/// True because this skill always needs a target point (skillPoint) on the map.
	/// </summary>
	public override bool needPoint {
		get {
			return true;
		}
	}


	[System.Serializable]
	/// <summary>
	/// 召唤小伙伴主动技能数据类
	/// </summary>
	public class FriendsHelpPSkillLevelData : ABasePSkillData{
		/// <summary>
		/// 召唤数量
		/// </summary>
		public int count;
		/// <summary>
		/// 召唤的小伙伴存在时间（s）
		/// </summary>
		public float lifeTime;
		/// <summary>
		/// 召唤的小伙伴等级（1开始）
		/// </summary>
		public int chaLevel;
		
		/// <summary>
		/// 召唤的小伙伴的技能数量及对应等级（1开始）数据
		/// </summary>
		public int[] skillLevels;
	}
}
