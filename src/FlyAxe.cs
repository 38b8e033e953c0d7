/*
 * Axe thrown by a clone; it flies with the CureFollow on the same object toward a point or a
 * Transform. When either arrive event fires, the axe hides itself and spawns a stun ring at the
 * destination. It then collects every enemy inside an ellipse around the ring and records those
 * ids through DoSkill. After delayTime it damages and stuns each of them, then removes itself 2
 * seconds later. In replay mode it skips the search and only schedules its removal. power,
 * hurtType, skill, camp, stunTime and the offsets should all be set before Active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 大斧少女的分身绑在大斧子上的物体类
/// </summary>
public class FlyAxe : GameVedioBehaviour {
	
	/// <summary>
	/// 战斗力
	/// </summary>
	public int power{get;set;}
	/// <summary>
	/// 伤害类型
	/// </summary>
	public HurtType hurtType;
	/// <summary>
	/// 伤害来源技能
	/// </summary>
	private ABaseSkill _skill;
	/// <summary>
	/// 眩晕与溅射时间
	/// </summary>
	public float stunTime{get;set;}
	/// <summary>
	/// 溅射伤害X半径
	/// </summary>
	public float radiusX;
	/// <summary>
	/// 溅射伤害Y半径
	/// </summary>
	public float radiusY;
	
	/// <summary>
	/// 嘲讽阵营
	/// </summary>
	public CampType camp{get;set;}
	
	/// <summary>
	/// 斧头，当到达目的地后会隐藏该物体
	/// </summary>
	[Tooltip("斧头，当到达目的地后会隐藏该物体")]
	public GameObject axeObj;
	/// <summary>
	/// 爆炸特效，此物体自身对象上的Animator
	/// </summary>
	public Animator ani;
	/// <summary>
	/// 爆炸动画触发参数
	/// </summary>
	[Tooltip("爆炸动画触发参数")]
	public string explosionAniTriggerParam;

	/// <summary>
	/// 眩晕到达目的地偏移
	/// </summary>
	/// <value>The to position offset.</value>
	public Vector3 toPosOffset{get;set;}

	/// <summary>
	/// 飞行声音
	/// </summary>
	[Tooltip("飞行声音")]
	public SoundData flySound;
	/// <summary>
	/// 击中音效
	/// </summary>
	[Tooltip("击中音效")]
	public SoundData hitSound;

	/// <summary>
	/// 眩晕buff预制，在技能结束后实例化给受击列表目标
	/// </summary>
	public BaseBuff stunBuff;
	/// <summary>
	/// 眩晕圈特效，到达目的地立刻实例化
	/// </summary>
	public StunRingEffect stunRingPre;
	/// <summary>
	/// 眩晕圈特效偏移
	/// </summary>
	/// <value>The stun ring position offset.</value>
	public Vector3 stunRingPosOffset{get;set;}

	/// <summary>
	/// 受击与眩晕前的延迟时间
	/// </summary>
	public float delayTime;

	private bool _follow;

	/// <summary>
	/// Taken in Awake. Both Active overloads and the arrival position depend on it.
	/// </summary>
	private CureFollow _cureFollow;

	private Vector3 _stunPos;

	private BaseCharactor temp;

	/// <summary>
	/// Its cha is used as the damage source in DoTarget, so it must be set before the axe arrives.
	/// </summary>
	public ABaseSkill skill{
		get{ return _skill; }
		set{ _skill = value; }
	}

	void Awake() {
		_cureFollow = this.GetComponent<CureFollow>();
		// Both the curved-arrive and the direct-move-finish events lead to OnArrive, so arrival is
		// handled however the move ends.
		_cureFollow.OnArriveDestinationEvent = OnArrive;
		
		//使用直线移动发现第二次使用技能的斧头不会移动（未查到bug原因）
		_cureFollow.OnFinishDirectMoveEvent = OnArrive;
	}
	
	public void Active(Vector3 pos){
		
		_cureFollow.toOffSet = this.toPosOffset;
		_cureFollow.toP = pos;
		// The flight starts from wherever the object currently is, so it should be positioned
		// before Active.
		_cureFollow.fromP = this.transform.position;
		_cureFollow.StartMove();

		GlobalSoundManager.instance.PlaySound(this.flySound);
	}
	
	public void Active(Transform target){

		GlobalSoundManager.instance.PlaySound(this.flySound);
		if(target != null){
			_cureFollow.toP = target.position;
			_cureFollow.target = target;
			_cureFollow.fromP = this.transform.position;
			_cureFollow.toOffSet = toPosOffset;
			_cureFollow.StartMove();
		}else{
			// A null target removes the axe at once, with no flight and no fly sound beyond the
			// one already played.
			RemoveSelf();
		}
	}
	
	private void OnArrive(){
		OnFinishStun();
		GlobalSoundManager.instance.PlaySound(this.hitSound);
		if(ani != null) ani.SetTrigger(explosionAniTriggerParam);
	}

	/// <summary>
	/// 释放的溅射伤害与眩晕
	/// </summary>
	private void OnFinishStun(){
		
		axeObj.SetActive(false);
		
		StunRingEffect stunRing = (StunRingEffect)Instantiate(stunRingPre);
		
		// The stun centre is the toP that CureFollow holds at arrival, plus stunRingPosOffset.
		_stunPos = _cureFollow.toP + stunRingPosOffset;
		stunRing.transform.position = _stunPos;
		stunRing.transform.localScale = Vector3.one;
		AutoDestroy autoDestroy = stunRing.gameObject.AddComponent<AutoDestroy>();
		autoDestroy.time = 3;
		
		if(GameVedioManager.instance.mode != GameVedioMode.rePlay){
			List<string> ids = new List<string>();
			for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++) {
				temp = GameScriptManager.instance.allChasList[i];
				if(CharactorUtil.IsValid(temp) && temp.camp != this.camp){
					float x = temp.transform.position.x - _stunPos.x;
					float y = temp.transform.position.y - _stunPos.y;
					// Standard ellipse test. For example, with radiusX 1 and radiusY 0.5, an enemy
					// at dx 0.6, dy 0.3 gives 0.36 + 0.36 = 0.72 <= 1 and is hit.
					if(x * x / (radiusX * radiusX) + y * y / (radiusY * radiusY) <= 1){
						ids.Add (temp.id);
					}
				}
			}
			// The target ids are recorded before the coroutine runs, so the hit list is fixed at
			// arrival even though damage comes after delayTime.
			DoSkill(ids.ToArray());
		}else{
			Invoke("RemoveSelf",2);
		}
	}
	
	private void RemoveSelf(){
		GameObject.Destroy(this.gameObject);
	}
	
	private void DoSkill(string[] targetIds){		
		RecordArrayParam("DoSkill",  targetIds);
		StartCoroutine(DoTarget(targetIds));
	}

	/// <summary>
	/// 被溅射的目标计算受击与受眩晕
	/// </summary>
	/// <returns>The target.</returns>
	/// <param name="targetIds">Target identifiers.</param>
	private IEnumerator DoTarget(string[] targetIds){
		yield return new WaitForSeconds(delayTime);
		int i = 0;
		while(i < targetIds.Length){
			
			BaseCharactor target = (BaseCharactor)GameScriptManager.instance.GetScript(targetIds[i]);
			// A target removed during the delay is skipped.
			if(target == null){
				i++;
				continue;
			}
			HurtData hurtData = new HurtData();
			hurtData.point = power;
			hurtData.hurtType = hurtType;
			hurtData.from = this._skill.cha;
			hurtData.to = target;
			hurtData.fromType = HurtFromType.ChaSkill;
			hurtData.skill = this._skill;
			
			// The calculated result replaces hurtData before Hurt is applied.
			hurtData = CharactorUtil.CalculateHurtData(hurtData);
			CharactorUtil.Hurt(hurtData);
			
			//眩晕buff
			BaseBuff buff = (BaseBuff)Instantiate(stunBuff);
			buff.timeLength = stunTime;
			target.buffManager.AddBuff(buff);
			
			i++;
		}
		
		yield return new WaitForEndOfFrame();
		// The axe is removed 2 seconds after the last target has been processed.
		Invoke("RemoveSelf",2);
	}
}
