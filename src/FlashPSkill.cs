/*
 * Lightning skill that strikes enemies one by one. Each strike stuns, damages, flashes the screen
 * and spawns effects. Active gathers on-screen characters of other camps and runs ReHitExecute,
 * which strikes a random number of them, given by the level data, at random intervals. Execute
 * takes recorded ids instead: it resolves them to characters and has DoExecute strike each one
 * once in random order. Both paths share EffectToCha and lastExecuteTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 闪电君主的技能
/// </summary>
public class FlashPSkill : ABasePlayerSkill {	
	
	/// <summary>
	/// Indexed by the target's body type: 0 for Small, 1 for Middle, 2 for any other type.
	/// </summary>
	public Vector3[] smallFlashSizes = new Vector3[] {new Vector3(0.8f,0.8f,1f),new Vector3(1f,1f,1f),new Vector3(1.2f,1.2f,1f)};
	
	/// <summary>
	/// 全屏闪
	/// </summary>
	public float bgFlashTime = 0.2f;
	/// <summary>
	/// 全屏闪停留时间
	/// </summary>
	public float bgFlashStayTime = 0.1f;
	
	public float BgFlashAlpha = 0.7f;
	/// <summary>
	/// 闪电特效预制
	/// </summary>
	public GameObject[] bigFlashs;
	public GameObject[] smallFlashs;
	/// <summary>
	/// 受击特效
	/// </summary>
	public NormalEffect puffDark;
	/// <summary>
	/// 眩晕时间
	/// </summary>
	public float frozenTime = 1f;
	/// <summary>
	/// 冰冻Buff
	/// </summary>
	public BaseBuff flashFrozenBuff;

	/// <summary>
	/// 点技能数据列表，原则上有几级元素就有几级
	/// </summary>
	public List<FlashPSkillData> levelDatas = new List<FlashPSkillData>();
	
	public Vector3 bigFlashOffSet = Vector3.zero;
	
	/// <summary>
	/// Each wait between strikes is a random value in this range.
	/// </summary>
	public float minInterval;
	public float maxInterval;
	
	private BaseCharactor temp;
	
	public override bool Active ()
	{
		if(base.Active ()){	
			List<BaseCharactor> allEnimies = new List<BaseCharactor>();
			for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++) {
				temp = GameScriptManager.instance.allChasList[i];
				// This filter does not check for death; ReHitExecute later drops dead or null
				// entries without striking them.
				if(temp != null && temp.camp != this.camp && temp.gameObject.activeInHierarchy && GlobalUtil.InMainCameraView(temp.gameObject.transform.position))
					allEnimies.Add (temp);
			}
			
			if(allEnimies.Count > 0){
				// The cooldown time is stamped only when at least one enemy was found; otherwise
				// Active returns false.
				lastExecuteTime = Time.time;
				StartCoroutine(ReHitExecute(allEnimies));
				return true;
			}else{
				return false;
			}
		}else{
			return false;
		}
	}
	
	/// <summary>
	/// 底层执行
	/// </summary>
	/// <param name="data">再包装过的技能数据，主要用于录像回放</param>
	protected void Execute (PlayerSkillExecuteData data)
	{
		RecordDirectParam("Execute",data);
		lastExecuteTime = Time.time;
		
		//获取受击全体怪物列表
		List<BaseCharactor> allEnimies = new List<BaseCharactor>();
		for (int i = 0; i < data.ids.Count; i++) {
			string id = data.ids[i];
			// An id that no longer resolves adds null to the list, and DoExecute later skips it.
			BaseCharactor cha = (BaseCharactor)GameScriptManager.instance.GetScript(id);
			allEnimies.Add(cha);
		}
		StartCoroutine(DoExecute(allEnimies));
	}
	
	IEnumerator DoExecute(List<BaseCharactor> list){
		
		
		yield return new WaitForEndOfFrame();
		//闪烁
		while(list.Count > 0){
			int i = Random.Range(0,list.Count);
			// Every entry is visited exactly once in random order. Null or dead entries are
			// removed at once with no wait.
			if(list[i] != null && list[i].dead == false){
				EffectToCha(list[i]);
				yield return new WaitForSeconds(Random.Range(minInterval,maxInterval));
			}
			list.RemoveAt(i);
		}
	}
	
	IEnumerator ReHitExecute(List<BaseCharactor> allEnimies){
		
		//停顿
		yield return new WaitForEndOfFrame();
		
		// Levels start at 1, so this index is level - 1.
		FlashPSkillData fpd = levelDatas[level - 1];
		
		//受击总数 
		int count = Random.Range(fpd.minFlashCount,fpd.maxFlashCount + 1);
		
		int i = 0;
		// A live enemy can be struck more than once. A null or dead pick is removed without using
		// up a strike, because continue skips i++. The loop stops early once the list is empty.
		while(i < count){
			if(allEnimies.Count > 0){			
				int idx = Random.Range(0,allEnimies.Count);
				BaseCharactor target = allEnimies[idx];
				if(target == null || target.dead){
					allEnimies.RemoveAt(idx);
					continue;
				}
				EffectToCha(target);
				// Removed only when this strike killed it; otherwise it stays in the list and can
				// be picked again.
				if(target.dead){
					allEnimies.Remove(target);
				}
				
				yield return new WaitForSeconds(Random.Range(minInterval,maxInterval));
			}else
			break;			
			
			i++;
		}
	}
	
	private void EffectToCha(BaseCharactor target){
	
		// The stun is applied before the damage. If CreateHurtData returns null, only the stun and
		// the effects happen.
		this.DoBuffTo(target);		
		//单体溅射伤害
		HurtData hurtData = this.CreateHurtData();
		
		if(hurtData != null){
			hurtData.to = target;
			
			CharactorUtil.CalculateHurtData(hurtData);
			DoHurtValueTip(hurtData);
			CharactorUtil.Hurt(hurtData);
		}
		
		PlaySound();
		
		if(BgFlash.instance != null)
			BgFlash.instance.Flash(bgFlashTime,bgFlashStayTime,BgFlashAlpha);
		
		// The big flash goes at the head point plus bigFlashOffSet, and the small flash and the
		// puff go at the middle point.
		GameObject bigFlashObj = (GameObject)Instantiate(bigFlashs[Random.Range(0,bigFlashs.Length)]);
		bigFlashObj.transform.position = target.headPoint.position + bigFlashOffSet;
		
		GameObject smallFlashObj = (GameObject)Instantiate(smallFlashs[Random.Range(0,smallFlashs.Length)]);
		smallFlashObj.transform.position = target.middlePoint.position;
		if(target.bodyType == BodyTyp.Small){
			smallFlashObj.transform.localScale = smallFlashSizes[0];
		}else if(target.bodyType == BodyTyp.Middle){
			smallFlashObj.transform.localScale = smallFlashSizes[1];
		}else{
			smallFlashObj.transform.localScale = smallFlashSizes[2];
		}
		
		
		NormalEffect puffEffect = (NormalEffect)Instantiate(puffDark);
		puffEffect.transform.position = target.middlePoint.position;
		puffEffect.Active();
		
		// All three spawned effects are destroyed after 2 seconds.
		AutoDestroy autoDestroy1 = bigFlashObj.AddComponent<AutoDestroy>();
		autoDestroy1.time = 2;
		
		AutoDestroy autoDestroy2 = smallFlashObj.AddComponent<AutoDestroy>();
		autoDestroy2.time = 2;
		
		AutoDestroy autoDestroy3 = puffEffect.gameObject.AddComponent<AutoDestroy>();
		autoDestroy3.time = 2;
		
	}	
	
	/// <summary>
	/// 对目标施加眩晕
	/// </summary>
	/// <param name="target"></param>
	protected void DoBuffTo(BaseCharactor target){
		//眩晕buff
		BaseBuff buff = (BaseBuff)Instantiate(flashFrozenBuff);
		// Each strike creates a fresh buff copy that destroys itself when it finishes and lasts
		// frozenTime.
		buff.destrotyAfterFinished = true;
		buff.timeLength = frozenTime;
		target.buffManager.AddBuff(buff);
	}

	/// <summary>
	/// 获取技能数据列表中最大的级数
	/// </summary>
	/// <returns>一般情况下数据列表里面有多少个元素就有多少级</returns>
	public override int GetMaxLevel ()
	{
		return levelDatas.Count;
	}

	public override object GetLevelData (int level)
	{
		// Valid levels run from 1 to levelDatas.Count; below 1 this returns null.
		if(level < 1)
			return null;
			
		return levelDatas[level - 1];
	}
}

[System.Serializable]
/// <summary>
/// 闪电之王主动技能数据类
/// </summary>
public class FlashPSkillData : ABasePSkillData
{
	/// <summary>
	/// 最少可受击人数
	/// </summary>
	public int minFlashCount;
	/// <summary>
	/// 最多可受击人数
	/// </summary>
	public int maxFlashCount;
}
