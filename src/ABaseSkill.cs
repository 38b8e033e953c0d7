/*
 * Provides the shared base for skills owned by a character: it keeps the owner, builds and applies
 * HurtData for damage, and runs magic hits through a dodge check before passing them to
 * overridable hit methods. A hit goes from EnterSkillHurt to either DodgeSkill or
 * RecordSkill/RecordDSkill. Those two record the call, look the target up again by id and invoke
 * SureHit or SureHitWithDirection.
 */
using UnityEngine;
using Syrivel.plugins;

/**
 * SuperSkill的抽象实现
 */
public abstract class ABaseSkill:SuperSkill {

	private BaseCharactor _cha;//技能的属主

	public HurtType hurtType;
	public float magicPowerMultiplier;
	[Tooltip("是否显示伤害提示")]
	public bool showValueTip=false;
	[TextArea]
	public string baikeDescription;

	public abstract int CharactorLevelNeed(int level);
	
	/*
	 * 可以覆盖该方法实现技能附加属性的提升
	 */
	public virtual PropertyEntity GetPropertyAddition(){
		return null;
	}

	/*
	 * 设置技能的属主
	 */
	public virtual void SetCha(BaseCharactor charactor){
		// The owner is stored before OnSetCha runs, so subclass hooks can already read cha.
		_cha=charactor;
		OnSetCha();
	}

	protected virtual void OnSetCha(){
	}

	/*
	 * 包装HurtData
	 */
	public virtual void WrapHurtData(HurtData hurtData){
	}
	
	void Awake () {
		// Registers the names of the two record methods below; these strings must match the first
		// argument each one passes to RecordDirectParam.
		AddMethod("RecordSkill");
		AddMethod("RecordDSkill");
	}

	public override void UpLevel(){
		// Stops at GetMaxLevel. After a raise the owner's properties are refreshed, so the owner
		// must already be set.
		if(level<GetMaxLevel()){
			this.level++;
			_cha.property.RefreshFiled();
		}
	}

	public virtual float GetCurrentLevelCD(){
		return 0;
	}
	public virtual float leftCd{
		get {
			return 0;
				}
	}

	public virtual bool hasCD{
		get {return false;}
	}

	public virtual void Init(){
	}

	public BaseCharactor cha{
		get{return _cha;}
	}

	/*
	 * 对目标释放伤害
	 */
	protected void Hurt(BaseCharactor target,float power){
		Hurt(target,power,DirectionType.None);
	}

	/*
	 * 对目标释放带方向的伤害
	 */
	protected void Hurt(BaseCharactor target,float power,DirectionType damgeFromDirection){
		HurtData hurtData=new HurtData();
		hurtData.damgeFromDirection=damgeFromDirection;
		hurtData.from=cha;
		hurtData.skill=this;
		hurtData.to=target;
		hurtData.point=power;
		hurtData.hurtType=hurtType;
		hurtData.fromType=HurtFromType.ChaSkill;
		hurtData.showValueTip=showValueTip;
		
		// The calculated HurtData replaces the raw one; power is only its starting point value.
		hurtData=CharactorUtil.CalculateHurtData(hurtData);

		CharactorUtil.Hurt(hurtData);
	}

	/***********以下用于处理反足技能，如反该词，反遥控等*****/
	/*
	 * 整个整体上的判断，根据是否魔法免疫和几率等判断最终是否会受到技能伤害，
	 * 如果不会则在界面上显示地面龟裂然后消失，如果实施最终的伤害则调用相关记录方法
	 * 此方法可以不传入参数，因为在RecordSkill方法中到时自会调用SureHit方法或
	 * SureHitWithDirection方法，如果需要对被命中对象执时传技能伤害不同的实现则重写
	 * 此两方法，如果对同一目标而不同技能则需要传入技能效果，正好SureHitWithDirection
	 * 方法可以传入方法，但SureHit方法还没有实现，暂时没用上
	 * 此方法仅运用于魔法技能
	 */
	protected void EnterSkillHurt(BaseCharactor target){
		if(target==null){
			return;
		}
		
		//如果为反足技能则计算被反的对象（自己）的魔法免疫和反术几率
		if(cha!=null && cha.camp!=target.camp && (target.magicImmunity || Random.Range(0f,100f)<=target.property.magicDodge)){
			
			// Reached only when the caster exists, the camps differ, and the target is immune or
			// the 0–100 roll is at or under magicDodge (30 gives about a 30% dodge). Same-camp or
			// caster-less hits always go to RecordSkill. The side is taken from the caster being
			// left of the target on x.
			bool hurtFromLeft=cha.transform.position.x<target.transform.position.x;
			
			DodgeSkill(target,hurtFromLeft);
		}else{
			RecordSkill(target.id);
		}
		
		
	}
	/*
	 * 和EnterSkillHurt类似，该方法要传入技能发出方位于目标的左边还是右边
	 * 该方法用于装属性计时加减的技能
	 */
	protected void EnterSkillHurt(BaseCharactor target,bool hurtFromLeft){
		if(target==null){
			return;
		}
		
		//如果为反足技能则计算被反的对象（自己）的魔法免疫和反术几率
		if(target.magicImmunity || Random.Range(0f,100f)<=target.property.magicDodge){
			DodgeSkill(target,hurtFromLeft);
		}else{
			RecordDSkill(target.id,hurtFromLeft);
		}
	}
	
	private void DodgeSkill(BaseCharactor target,bool hurtFromLeft){
		// Dodge visuals are skipped in rePlay mode.
		if(GameVedioManager.instance.mode!=GameVedioMode.rePlay){
			target.controller.ShowMagicDodge(hurtFromLeft);
		}
	}
	

	protected void RecordSkill(string targetId){
		RecordDirectParam("RecordSkill",targetId);
		// The target is resolved again from its id; if no character is found, the hit ends
		// silently.
		BaseCharactor target=GameScriptManager.instance.GetCha(targetId);
		if(target!=null){
			SureHit(target);
		}
	}

	protected void RecordDSkill(string targetId,bool fromLeft){
		RecordDirectParam("RecordDSkill",targetId,fromLeft);
		BaseCharactor target=GameScriptManager.instance.GetCha(targetId);
		if(target!=null){
			SureHitWithDirection(target,fromLeft);
		}
	}

	protected virtual void SureHit(BaseCharactor target){
	}

	protected virtual void SureHitWithDirection(BaseCharactor target,bool hurtFromLeft){
	}
									
									/*Description相关方法组*/
	public string GetAlias(){
		return LanguageUtil.GetSkillValue(this.skillName+".alias");
	}
	public string GetDescription(){
		return LanguageUtil.GetSkillValue(this.skillName+".des");
	}

	public string GetCurrentLeveLDescription(){
		return LanguageUtil.GetSkillValue(this.skillName+".currentLevelDes");
	}

	public string GetNextLevelDescription(){
		return LanguageUtil.GetSkillValue(this.skillName+".nextLevelDes");
	}

	public string GetBaikeDescription(){
		return LanguageUtil.GetSkillValue(this.skillName+".baikeDes");
	}

}
