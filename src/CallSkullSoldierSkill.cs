/*
 * Raises summoned units around a random enemy in the caster's attack area. When the skill
 * animation finishes outside replay mode, DoCallBrother spawns count units, callInterval apart,
 * each at a random walkable point near the target. Each spawn first triggers the required
 * BlockEffectBehavior at that point with the level's stun, damage and block values. After
 * birthWaitTime it plays a birth effect, and the unit is instantiated when that effect finishes.
 * Proxies set through the two setters can supply the unit and effect prefabs; otherwise the
 * inspector prefabs are used.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(BlockEffectBehavior))]
public class CallSkullSoldierSkill : ACDChaSkill {
	/// <summary>
	/// Seconds between successive summons in one cast.
	/// </summary>
	public float callInterval = 0.2f;
	/// <summary>
	/// 墓碑出现后，等待该时间，召唤骷髅
	/// </summary>
	[Tooltip("墓碑出现后，等待该时间，召唤骷髅")]
	public float birthWaitTime = 1;
	/// <summary>
	/// 召唤的单位
	/// </summary>
	[Tooltip("召唤的单位")]
	public BaseCharactor brotherPre;
	/// <summary>
	/// 出生特效
	/// </summary>
	[Tooltip("出生特效")]
	public NormalEffect birthEffectPre;
	/// <summary>
	/// Half-extents of the box around the target: x in [-birthSize.x, birthSize.x), and the same
	/// for y.
	/// </summary>
	public Vector2 birthSize;
	/// <summary>
	/// Added to y after the block effect is placed, so the birth effect and unit sit this far below
	/// it.
	/// </summary>
	public float birthPosY = -0.2f;
	public SoundData fadeOutSound;
	public CallSkullSoldierSkillLevelData[] levelDatas;
	/// <summary>
	/// Raised with the level's summon count before the first summon; listener exceptions are
	/// swallowed.
	/// </summary>
	public static System.Action<CallSkullSoldierSkill,int> OnActiveEvent;

	private string _targetId;

	private BlockEffectBehavior _blockEffectBehavior;


	public delegate BaseCharactor OnGetBrotherDelegate();
	/// <summary>
	/// If unset or returning null, brotherPre is used instead.
	/// </summary>
	private OnGetBrotherDelegate OnGetBrotherProxy;

	public delegate NormalEffect OnGetBirthEffectDelegate();
	private OnGetBirthEffectDelegate OnGetBirthEffectProxy;

	public void SetGetBrotherProxy(OnGetBrotherDelegate getBrotherProxy){
		OnGetBrotherProxy = getBrotherProxy;
	}

	public void SetGetBirthEffectProxy(OnGetBirthEffectDelegate getBirthEffectProxy){
		OnGetBirthEffectProxy = getBirthEffectProxy;
	}
	
	void Awake(){
		// RequireComponent keeps this lookup from failing; the hook lets this skill shape the
		// block effect's hurt data.
		_blockEffectBehavior = GetComponent<BlockEffectBehavior>();
		_blockEffectBehavior.HurtDataWrapper += OnCreateHurtData;
	}

	void Update(){
		if (CanActive() && CharactorUtil.IsValid(cha.currentTarget)) {
			FindTarget ();
		}
	}

	private List<BaseCharactor> _list = new List<BaseCharactor> ();
	private void FindTarget(){

		// _list becomes the attack area's own list, not a copy.
		_list = cha.attackArea.validEnimies;

		if (_list.Count > 0) {
			Active(_list[UnityEngine.Random.Range(0,_list.Count)].id);
		}
	}


	void Active(string targetId){
		if (PlaySkill (OnFinishSkill)) {
			this._targetId = targetId;
			this.RecordDirectParam("Active", new object[]{targetId});	
		}
		
	}

	void OnFinishSkill(bool result){
		if (result == true && GameVedioManager.instance.mode != GameVedioMode.rePlay) {
			// Starting by name lets the previous run be stopped first, so only one summon sequence
			// runs at a time.
			StopCoroutine("DoCallBrother");
			StartCoroutine("DoCallBrother");
		}
	}

	IEnumerator DoCallBrother(){

		// The target is looked up again now; if it is gone, no units are summoned.
		BaseCharactor target = GameScriptManager.instance.GetCha (_targetId);

		if (target != null) {

			try{
				if(OnActiveEvent != null)OnActiveEvent(this,levelDatas[level - 1].count);
			}catch{}

			yield return new WaitForEndOfFrame ();
			
			for (int i = 0; i < levelDatas[level - 1].count; i++) {

				UnityEngine.Vector3 pos = UnityEngine.Vector3.zero;

				// Retries until a walkable node lies within birthSize of the target; after a miss it
				// waits a frame before trying again.
				while (true) {

					pos = new Vector3 (UnityEngine.Random.Range (-birthSize.x, birthSize.x), UnityEngine.Random.Range (-birthSize.y, birthSize.y), 0) + target.transform.position;

					Syrivel.plugins.GridNode node = Syrivel.plugins.MapGridFactory.instance.GetNode (pos);

					if (node != null && node.walkable) {
						break;
					}

					yield return null;
				}


				this.DoCreate(pos);

				// Waits between summons; each summon's own delay runs in its separate coroutine.
				yield return new WaitForSeconds(callInterval);
			}
		}
	}


	private void DoCreate(UnityEngine.Vector2 pos){
		this.RecordDirectParam ("DoCreate", new object[] { pos });

		StartCoroutine (DoCreateIEnumerator(pos));
	}

	private IEnumerator DoCreateIEnumerator(UnityEngine.Vector2 pos){

		// Block settings are refreshed from the current level right before the block effect fires.
		UpdateBlockInfo ();
		
		this._blockEffectBehavior.ActiveAt (pos);

		pos.y += birthPosY;
		

		yield return new WaitForSeconds (birthWaitTime);
		
		NormalEffect birthPre = null;
		
		if (OnGetBirthEffectProxy != null) {
			birthPre = OnGetBirthEffectProxy();
		}
		
		if (birthPre == null) {
			birthPre = birthEffectPre;
		}
		
		// With no proxy result and no brotherPre-style fallback set, birthEffectPre is
		// instantiated.
		NormalEffect be = GameObject.Instantiate (birthPre) as NormalEffect;

		be.transform.position = pos;
		
		be.SetOnFinishEvent(OnFinishBirth);
		
		be.properties.Add("pos",pos);
		
		be.Active();
	}

	private void OnFinishBirth(NormalEffect be){
		
		UnityEngine.Vector2 pos = (UnityEngine.Vector2)be.properties["pos"];
		
		BaseCharactor pre = null;
		
		if (OnGetBrotherProxy != null) {
			pre = OnGetBrotherProxy ();
		}
		
		if (pre == null) {
			pre = brotherPre;
		}
		
		BaseCharactor clone = GameObject.Instantiate (pre) as BaseCharactor;

        clone.isCallUnit = true;
		clone.enableCharactor =true;
		clone.camp = cha.camp;
		// The unit's level comes from the skill's level data, not from the caster.
		clone.property.level = this.levelDatas [level - 1].level;


		Vector3 clonePos = pos;
		// z follows y, matching the depth convention used for other spawned objects here.
		clonePos.z = clonePos.y;
		clone.transform.position = clonePos;

		// A lifeTime of 0 or less leaves the unit without AutoDestroy, so it stays.
		if (this.levelDatas [level - 1].lifeTime > 0) {
			AutoDestroy autoDes = clone.gameObject.AddComponent<AutoDestroy>();
			autoDes.time = this.levelDatas [level - 1].lifeTime;
			autoDes.playDieAni = true;
			autoDes.fadeOutSound = this.fadeOutSound;
		}

	}

	private void UpdateBlockInfo(){
		_blockEffectBehavior.cha = cha;
		// Each block effect blocks one unit; the stun, damage and rock times come from the current
		// level.
		_blockEffectBehavior.blockCount = 1;
		_blockEffectBehavior.stunTime = levelDatas [level - 1].stunTime;
		_blockEffectBehavior.damage = levelDatas [level - 1].damage; 
		_blockEffectBehavior.blockTime = levelDatas [level - 1].rockTime;
	}

	[Serializable]
	public class CallSkullSoldierSkillLevelData : BaseCDSkillLevelData {
		public int count;
		public int level;
		public float stunTime;
		public float rockTime;
		public float lifeTime;
		public int damage;
	}

	public override BaseCDSkillLevelData[] GetCDSkillLevelDatas ()
	{
		return levelDatas;
	}
}
