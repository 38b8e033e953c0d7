/*
 * Heals the character after each kill it makes. OnSetCha subscribes to the controller's kill event
 * and OnDestroy unsubscribes. Each kill launches soulCount SoulEffects from the victim's middle
 * point, 0.1 seconds apart. Each soul moves to the character and adds its hp amount when it
 * arrives.
 */
using UnityEngine;
using System.Collections;
using Syrivel.plugins;
using System;

public class Bloodthirsty : ABaseSkill {
	public SoulEffect soulPre;
	public BloodthirstyLevelData[] levelDatas;

	protected override void OnSetCha ()
	{
		cha.controller.OnKillEvent += OnKill;
	}

	void OnKill(string targetId){
		// Level 0 means the skill is not learned, so kills do nothing.
		if (level == 0) {
			return;
		}

		BaseCharactor target = (BaseCharactor)GameScriptManager.instance.GetScript (targetId);

		if (target != null) {
			// Example: strength 40 with strengthMul 0.5 gives 20 hp per soul, truncated to an int.
			int addHp = (int)(cha.property.strength * levelDatas[level - 1].strengthMul);
			StartCoroutine (DoCreateSoul (target.middlePoint.transform.position,addHp));
		}
	}

	IEnumerator DoCreateSoul(Vector3 pos,float addHp){
		if (soulPre != null) {
			// soulCount is a float compared with an int counter, so 2.5 yields three souls (i = 0,
			// 1, 2).
			for (int i = 0; i < levelDatas[level - 1].soulCount; i++) {
				SoulEffect soul = GameObject.Instantiate (soulPre) as SoulEffect;
				soul.addHp = addHp;
				soul.transform.position = pos;
				soul.OnArriveEvent = OnFinish;
				soul.BeginMove (cha.middlePoint);
				yield return new WaitForSeconds (0.1f);

			}
		}
	}

	/// <summary>
	/// Called by each soul on arrival; healing is applied per soul, not once per kill.
	/// </summary>
	void OnFinish(SoulEffect soul){
		cha.property.AddHp(soul.addHp);
	}

	protected override void OnDestroy ()
	{
		cha.controller.OnKillEvent -= OnKill;
		base.OnDestroy ();
	}

	[Serializable]
	public class BloodthirstyLevelData:BaseLevelData{
		public float strengthMul;
		public float soulCount;
	}

	public override int CharactorLevelNeed (int level)
	{
		if (level == 0) {
			return 0;
		}

		return levelDatas [level - 1].characorLevelNeed;
	}

	public override int GetMaxLevel ()
	{
		return levelDatas.Length;
	}

	public override object GetLevelData (int level)
	{
		if (level == 0) {
			return null;
		}

		return levelDatas [level - 1];
	}
}
