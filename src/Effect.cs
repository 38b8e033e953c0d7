/*
 * Item or skill effect that inspects each hurt passing through WrapHurtData. When the cooldown,
 * chance and trigger checks all pass, it either reduces incoming hurt or builds an
 * EffectExecuteData of target ids and values. Execute may first play a skill animation whose
 * success callback runs DoExecute. DoExecute starts the cooldown, plays the sound and runs the
 * optional executor. Unless onlyDoExecutor is set or the game is in replay mode, it also applies
 * hurt and buffs to each target through DoData. GetHurtValue derives each value from data.amount,
 * a random wave, the percent flag and a chosen character stat.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Mini/Effect/Effect")]
public class Effect : AEffect
{
	[Tooltip("特效执行者")]
	[Header("特效执行者预制,特效触发的时候会触发特效执行者",order=1)]
	[Space(10,order=0)]
	public AbstractEffectExecutor executorPre;

	[Tooltip("是否只处理特效执行者")]
	public bool onlyDoExecutor;//只处理效果

	/// <summary>
	/// Filled lazily by the executor property.
	/// </summary>
	private AbstractEffectExecutor _executor;

	[Tooltip("是否播放普通技能动画")]
	public bool playeNoramlSkillAni;//效果发动时是否播放普通技能的动画

	[Tooltip("是否播放其它技能动画")]
	public bool playOtherSkillAni;//效果发动时是否播放其它动画

	[Tooltip("其它技能动画触发参数")]
	public string otherSkillAniParam;

	public HurtType hurtType;//伤害类型 掉血或者加血

	[Tooltip("物品效果的目标")]
	public TargetType targetType;//效果的目标

	public TriggerType triggerType;//触发的方式

	public bool reduceHurt; //减免伤害 效果里诅咒就是减免一定的伤害

	public BaseBuff buffPre;//效果施加BUFF

	[Tooltip("buff是捅有方向,默认向右为正")]
	public bool buffHasDirection;//buff有方向，会根据物品所在人物的方向设置buff的方向

	public bool isContinue; //是否持续作用

	public SoundData sound;//效果发生的声cd

	public bool showValueTip;//是否显示飘窗提示

	[Header("是否禁止分身起作用")]
	public bool mirrorBan=false;//是否禁止分身起作用

	[Tooltip("当作用于技能时，该数据应该在技能等级数据里设置")]
	public EffectEntity data;

	/// <summary>
	/// Time.time of the last DoExecute. It stays 0 until the first run, and WrapHurtData treats 0
	/// as off cooldown.
	/// </summary>
	private float _lastActiveTime;

	/// <summary>
	/// Holds the data between Execute and DoExecute, which may run later after an animation.
	/// </summary>
	private EffectExecuteData _eData;

	/// <summary>
	/// Looked up in Start. When either component is present, GetCurrentCD skips character cooldown
	/// acceleration.
	/// </summary>
	private ABaseItem _item;
	private SuitItem _suitItem;

	protected virtual float GetOriginalCD()
    {
		return data.cd;
    }

	/// <summary>
	/// Acceleration applies only to effects not on an item or suit item. Example: cd 10 with
	/// cdAccelerationPercent 25 gives 10 / 1.25 = 8 seconds.
	/// </summary>
	public float GetCurrentCD()
    {
		float temp = this.GetOriginalCD();
		if (this.charactor != null && this._item == null && this._suitItem==null) {
			temp = temp / (1 + this.charactor.property.cdAccelerationPercent / 100.0f);
		}
        return temp;
    }

	/// <summary>
	/// Seconds of cooldown remaining, clamped at 0. Example: last active at 100 with a cd of 8 at
	/// Time.time 105 gives 3.
	/// </summary>
	public float leftCd
    {
        get {

            if (this._lastActiveTime + this.GetCurrentCD() <= Time.time) {
                return 0;
            }
            return this._lastActiveTime + this.GetCurrentCD() - Time.time;
        }
    }

	void Start()
	{
		this._item = GetComponent<ABaseItem>();
		this._suitItem = GetComponent<SuitItem>();
	}

	private BaseCharactor charactor
	{
		get
        {
			return cha;
        }
	}

	protected override void OnSetCha(BaseCharactor charactor)
    {
		base.OnSetCha(charactor);

		// Rebinds the executor to this effect whenever the character changes; reading executor
		// here may instantiate it.
		if(this.executor!=null)
        {
			this.executor.effect = this;
        }
    }

	//覆写因为该代码需要最优先调用
	public override void WrapHurtData(HurtData hurtData)
	{
		// Each guard returns early: banned, no character, replay mode, a banned mirror copy, hurt
		// already produced by this effect (so its own hurt cannot retrigger it), cooldown, or
		// chance.
		if(!this.ban && this.charactor!=null)
        {
			if(GameVedioManager.instance.mode==GameVedioMode.rePlay)
            {
				return;
            }
            if(mirrorBan && this.charactor.iSMirroring)
            {
				return;
            }
			if(hurtData.effect==this)
            {
				return;
            }
			// Example: last active at 100 with a cd of 8 blocks triggering until Time.time reaches
			// 108.
			if(this._lastActiveTime!=0 && this._lastActiveTime+this.GetCurrentCD()>Time.time)
			{
				return;
			}
			// chance is a percent: 0 never fires, and with chance 30 any roll above 30 on 0–100
			// skips the effect.
			if(this.data.chance==0 || Random.Range(0.0f,100.0f)>this.data.chance)
			{
				return;
			}
			// Trigger types starting with Get react to hurt the owner receives; the others react
			// to hurt the owner deals. None never triggers.
			bool trigger = false;
			switch(this.triggerType)
			{
			case TriggerType.None:
				break;
			case TriggerType.NormalAttack:
				if(hurtData.fromType==HurtFromType.NormalAttack && hurtData.from==this.charactor)
				{
					trigger = true;
				}
				break;
			case TriggerType.SpellSkill:
				if(hurtData.fromType==HurtFromType.ChaSkill&& hurtData.from==this.charactor)
				{
					trigger = true;
				}
				break;
			case TriggerType.CritAttack:
				if(hurtData.crit && hurtData.fromType==HurtFromType.NormalAttack && hurtData.from==this.charactor)
				{
					trigger = true;
				}
				break;
			case TriggerType.GetNormallAttack:
				if(hurtData.fromType==HurtFromType.NormalAttack && hurtData.to==this.charactor)
				{
					trigger = true;
				}
				break;
			case TriggerType.GetChaSkillAttack:
				if(hurtData.fromType==HurtFromType.ChaSkill && hurtData.hurtType!=HurtType.Cure && hurtData.to==this.charactor)
				{
					trigger = true;
				}
				break;
			case TriggerType.GetPhysicsDamage:
				if(hurtData.hurtType==HurtType.PhysicsDamage && hurtData.to==this.charactor)
				{
					trigger = true;
				}
				break;
			case TriggerType.GetMagicDamage:
				if(hurtData.hurtType==HurtType.MagicDamage && hurtData.to==this.charactor)
				{
					trigger = true;
				}
				break;
			case TriggerType.GetCure:
				if(hurtData.hurtType==HurtType.Cure && hurtData.to==this.charactor)
				{
					trigger = true;
				}
				break;
			case TriggerType.GetHolyDamage:
				if(hurtData.hurtType==HurtType.HolyDamage && hurtData.to==this.charactor)
				{
					trigger = true;
				}
				break;
			case TriggerType.GetCritDamage:
				if(hurtData.crit && hurtData.hurtType!=HurtType.Cure && hurtData.to==this.charactor)
				{
					trigger = true;
				}
				break;
			}
			// Reducing effects only shrink hurt aimed at the owner, clamped at 0. They never call
			// Execute, so they do not start the cooldown. Example: point 50 with a value of 20
			// leaves 30.
			if(reduceHurt && trigger)
			{
				if(hurtData.to!=null)
				{
					if(hurtData.to==this.charactor)
					{
						int hurtValue = this.GetHurtValue(hurtData,hurtData.from);
						hurtData.point-=hurtValue;
						hurtData.point = Mathf.Max(hurtData.point,0);
					}
				}
			}
			else if(trigger)
			{
				// Targets are collected as character ids; DoData resolves them back into
				// characters.
				List<string> targets = new List<string>();
				switch(this.targetType)
				{
				case TargetType.None:
					break;
				case TargetType.Self:
					targets.Add(this.charactor.id);
					break;
				case TargetType.Target:
					//这里取得是hurtDataTarget所以如果不是人物效果
					//比如贺卡是单体技能的话，这里 也会认为是人物效果的目标
					if(hurtData.from==this.charactor)
					{
						targets.Add(hurtData.to.id);
					}
					else if(hurtData.to==this.charactor)
					{
						targets.Add(hurtData.from.id);
					}
					break;
				// Near variants keep entries from attackArea's lists that lie within data.range.
				// Distances are compared squared, and the Vector3 difference converts to Vector2,
				// so z is ignored.
				case TargetType.NeerEnimies:
					//启用攻击范围
					List<BaseCharactor> enimies = this.charactor.attackArea.validEnimies;
					for(int i=0;i<enimies.Count;i++)
					{
						BaseCharactor tempEnime = enimies[i];
						if(Vector2.SqrMagnitude(this.charactor.transform.position-tempEnime.transform.position)<this.data.range*this.data.range)
						{
							targets.Add(tempEnime.id);
						}
					}
					break;
				case TargetType.NeerFriends:
					List<BaseCharactor> friends = this.charactor.attackArea.validFriends;
					for(int i=0;i<friends.Count;i++)
					{
						BaseCharactor tempFriend = friends[i];
						if(Vector2.SqrMagnitude(this.charactor.transform.position-tempFriend.transform.position)<this.data.range*this.data.range)
						{
							targets.Add(tempFriend.id);
						}
					}
					break;
				case TargetType.NeerFriendsAndSelf:
					targets.Add(this.charactor.id);
					List<BaseCharactor> friends1 = this.charactor.attackArea.validFriends;
					for(int i=0;i<friends1.Count;i++)
					{
						BaseCharactor tempFriend = friends1[i];
						if(Vector2.SqrMagnitude(this.charactor.transform.position-tempFriend.transform.position)<this.data.range*this.data.range)
						{
							targets.Add(tempFriend.id);
						}
					}
					break;
				// The All variants take every entry of the list with no range check.
				case TargetType.AllEnimies:
					List<BaseCharactor> enimies1 = this.charactor.attackArea.validEnimies;
					for(int i=0;i<enimies1.Count;i++)
					{
						BaseCharactor tempEnime = enimies1[i];
						targets.Add(tempEnime.id);
					}
					break;
				case TargetType.AllFriends:
					List<BaseCharactor> friends2 = this.charactor.attackArea.validFriends;
					for(int i=0;i<friends2.Count;i++)
					{
						BaseCharactor tempFriend = friends2[i];
						targets.Add(tempFriend.id);
					}
					break;
				case TargetType.AllFriendsAndSelf:
					targets.Add(this.charactor.id);
					List<BaseCharactor> friends3 = this.charactor.attackArea.validFriends;
					for(int i=0;i<friends3.Count;i++)
					{
						BaseCharactor tempFriend = friends3[i];
						targets.Add(tempFriend.id);
					}
					break;
				case TargetType.RandomEnimy:
					List<BaseCharactor> randomEnimies = this.charactor.attackArea.validEnimies;
					// An empty list leaves targets empty. Integer Random.Range excludes its upper
					// bound, so any index it returns is valid.
					if(randomEnimies.Count>0)
					{
						//随机找一个
						BaseCharactor tempEnime = randomEnimies[Random.Range(0,randomEnimies.Count)];
						targets.Add(tempEnime.id);
					}
					break;
				case TargetType.RandomFriend:
					List<BaseCharactor> randomFirends = this.charactor.attackArea.validFriends;
					if(randomFirends.Count>0)
					{
						//随机找一个
						BaseCharactor tempFriend = randomFirends[Random.Range(0,randomFirends.Count)];
						targets.Add(tempFriend.id);
					}
					break;
				}
				// The other party of the hurt, used by target-relative value types; it stays null
				// only if the hurt has no such party.
				BaseCharactor target=null;
				if(hurtData.from==this.charactor)
				{
					target = hurtData.to;
				}
				else if(hurtData.to==this.charactor)
				{
					target = hurtData.from;
				}
				EffectExecuteData data = new EffectExecuteData();
				// One value is added per target id, all computed against the same target. The
				// entries differ only through amountWave. With no targets a single value is still
				// produced for the executor, while DoData then does nothing.
				if(targets.Count>0)
				{
					for(int i=0;i<targets.Count;i++)
					{
						data.values.Add(this.GetHurtValue(hurtData,target));
					}
				}
				else
				{
					data.values.Add(this.GetHurtValue(hurtData,null));
				}
				data.ids = targets;
				this.Execute(data);
			}
		}
	}

	/// <summary>
	/// Records the call, stores eData for DoExecute, and then runs it either now or after the
	/// chosen skill animation reports its result.
	/// </summary>
	public virtual void Execute(EffectExecuteData eData)
	{
		this.RecordDirectParam("Execute", eData);
		this._eData = eData;
		if(this.playeNoramlSkillAni)
		{
			this.charactor.behaviour.SkillOnce(this.OnAfterPlaySkillAni);
		}
		else if(this.playOtherSkillAni)
		{
			this.charactor.behaviour.PlayOtherSkill(this.otherSkillAniParam,this.OnAfterPlaySkillAni);
		}
		else
		{
			this.DoExecute();
		}
	}

	/// <summary>
	/// A failed animation drops this execution, so the cooldown is not started.
	/// </summary>
	private void OnAfterPlaySkillAni(bool result)
	{
		if(result)
		{
			this.DoExecute();
		}
	}

	/// <summary>
	/// The cooldown starts here rather than at trigger time. The executor runs even during replay,
	/// but direct hurt and buffs are skipped then, or when onlyDoExecutor is set.
	/// </summary>
	private void DoExecute()
	{
		this._lastActiveTime = Time.time;
		if(GlobalSoundManager.instance!=null)
		{
			GlobalSoundManager.instance.PlaySound(this.sound);
		}
		if(this.executor!=null)
		{
			this.executor.Execute(this._eData);
		}
		if(!this.onlyDoExecutor && GameVedioManager.instance.mode!=GameVedioMode.rePlay)
		{
			this.DoData(this._eData);
		}
	}

	/// <summary>
	/// ids and values are paired by index, so values must hold at least as many entries as ids.
	/// </summary>
	private void DoData(EffectExecuteData eData)
	{
		for(int i=0;i<eData.ids.Count;i++)
		{
			BaseCharactor c = GameScriptManager.instance.GetCha(eData.ids[i]);
			if(c!=null)
			{
				//检测该角色 是否 魔法免疫

				if(this.charactor!=null && c.camp!=this.charactor.camp)
				{
					if (c.magicImmunity || UnityEngine.Random.Range(0.0f, 100.0f) <= c.property.magicDodge)
					{
						this.ShowMagicDodge(eData.ids[i]);
						continue;
					}
				}

				// Hurt is dealt only when data.hurt is set, but the buff is added in either case.
				if(this.data.hurt)
				{
					HurtData hd = this.CreateHurtData();
					hd.to = c;
					hd.point = eData.values[i];
					hd = CharactorUtil.CalculateHurtData(hd);
					CharactorUtil.Hurt(hd);
				}
				this.AddBuff(eData.ids[i]);
			}
		}
	}

	/// <summary>
	/// isLeft tells the dodge display whether the target stands left of the owner.
	/// </summary>
	private void ShowMagicDodge(string targetId)
	{
		BaseCharactor target = GameScriptManager.instance.GetCha(targetId);
		if (target != null)
		{
			this.RecordDirectParam("ShowMagicDodge", targetId);
			bool isLeft = false;
			if (target.transform.position.x < this.charactor.transform.position.x)
			{
				isLeft = true;
			}
			EFXManager.instance.ShowMagicDodge(target, isLeft);
		}
	}

	private void AddBuff(string targetId)
	{
		if(this.buffPre!=null)
		{
			BaseCharactor c = GameScriptManager.instance.GetCha(targetId);
			if(c!=null)
			{
				this.RecordDirectParam("AddBuff", targetId);
				BaseBuff counter = this.CreateBuff();
				this.InitBuff(counter,c);
				c.buffManager.AddBuff(counter);
			}
		}
	}

	/// <summary>
	/// A buffTime of 0 or less keeps the prefab's timeLength. Every other setting is overwritten
	/// from data, and the buff destroys itself after finishing.
	/// </summary>
	private BaseBuff CreateBuff()
	{
		BaseBuff buff = GameObject.Instantiate(this.buffPre);
		if(this.data.buffTime>0)
		{
			buff.timeLength = this.data.buffTime;
		}
		buff.isContinue = this.data.isContinue;
		buff.continueAmount = this.data.continueAmount;
		buff.continueAmountType = this.data.continueAmountType;
		buff.continueProperty = this.data.continueBuffProperty;
		buff.destrotyAfterFinished = true;
		buff.property = this.data.buffProperty;
		buff.interval = this.data.interval;
		buff.amount = this.data.buffAmount;
		return buff;
	}

	/// <summary>
	/// Hook for subclasses, called after CreateBuff and before the buff is handed to the target's
	/// buff manager.
	/// </summary>
	protected virtual void InitBuff(BaseBuff buff,BaseCharactor target)
    {
    }

	/// <summary>
	/// Setting effect to this is what lets WrapHurtData ignore hurt produced by this effect.
	/// </summary>
	private HurtData CreateHurtData()
	{
		return new HurtData{ 
			hurtType = this.hurtType,
			from = this.charactor,
			fromType = HurtFromType.Effect,
			showValueTip = this.showValueTip,
            effect =this
		};
	}

	/// <summary>
	/// Starts from data.amount plus the wave, divides by 100 for percent non-Direct types,
	/// multiplies by the chosen stat, then clamps at 0 and truncates. It returns 0 when data.hurt
	/// is off. Example: amount 50, hurtPercent, SelfStrength with strength 40 gives 50 / 100 × 40 =
	/// 20.
	/// </summary>
	private int GetHurtValue(HurtData hd,BaseCharactor target)
	{
		float v = 0;
		if (this.data.hurt)
		{
			v = this.data.amount;
			if(this.data.amountWave>0)
			{
				// The float Random.Range includes both ends, so amountWave 5 shifts the amount by
				// a value in [-5, 5].
				v = v + Random.Range(-this.data.amountWave,this.data.amountWave);
			} 

			if(this.data.hurtPercent && this.data.hurtType!=EffectHurtRelationType.Direct)
			{
				v = v/100;
			}

			switch (this.data.hurtType)
			{
				case EffectHurtRelationType.Direct:
					break;
				case EffectHurtRelationType.SelfStrength:
					v = v * this.charactor.property.strength;
					break;
				case EffectHurtRelationType.SelfAgility:
					v = v * this.charactor.property.agility; 
					break;
				case EffectHurtRelationType.SelfIntelligence:
					v = v * this.charactor.property.intelligence;
					break;
				case EffectHurtRelationType.SelfArmor:
					v = v * this.charactor.property.armor;
					break;
				case EffectHurtRelationType.SelfAttackPower:
					v = v * this.charactor.property.attackPower;
					break;
				case EffectHurtRelationType.TargetStrength:
					// Target-based types give 0 when no target is known.
					if(target!=null)
					{
						v = v * target.property.strength; 
					}
					else
                    {
						v = 0;
					}
					break;
				case EffectHurtRelationType.TargetAgility:
					if(target!=null)
					{
						v = v * target.property.agility; 
					}
					else
                    {
						v = 0;
					}
					break;
				case EffectHurtRelationType.TargetIntelligence:
					if(target!=null)
					{
						v = v * target.property.intelligence; 
					}
					else
                    {
						v = 0;
					}
					break;
				case EffectHurtRelationType.TargetArmor:
					if(target!=null)
					{
						v = v * target.property.armor; 
					}
					else
                    {
						v = 0;
					}
					break;
				case EffectHurtRelationType.TargetAttackPower:
					if(target!=null)
					{
						v = v * target.property.attackPower; 
					}
					else
                    {
						v = 0;
					}
					break;
				case EffectHurtRelationType.TargetMaxHP:
					if(target!=null)
					{
						v = v * target.property.maxHealth; 
					}
					else
                    {
						v = 0;
					}
					break;
				case EffectHurtRelationType.TargetCurrentHP:
					if(target!=null)
					{
						v = v * target.property.currentHealth; 
					}
					else
                    {
						v = 0;
					}
					break;
				case EffectHurtRelationType.SelfMaxHP:
					v = v * this.charactor.property.maxHealth;
					break;
				case EffectHurtRelationType.SelfCurrentHP:
					v = v * this.charactor.property.currentHealth;
					break;
				case EffectHurtRelationType.StrengthGreaterValue:
					//这里需要取得目标的信息
					if(target!=null)
					{
						float temp = this.charactor.property.strength-target.property.strength;
						temp = temp<0?0:temp ;
						v = v*temp;
					}
					else
                    {
						v = 0;
					}
					break;
				case EffectHurtRelationType.AgilityGreaterValue:
					//这里需要取得目标的信息
					if(target!=null)
					{
						float temp = this.charactor.property.agility-target.property.agility;
						temp = temp<0?0:temp ;
                        v = v * temp;
					}
					else
                    {
						v = 0;
					}
					break;
				case EffectHurtRelationType.IntelligenceGreaterValue:
					//这里需要取得目标的信息
					if(target!=null)
					{
						float temp = this.charactor.property.intelligence-target.property.intelligence;
						temp = temp<0?0:temp ;
                        v = v * temp;
					}
					else
                    {
						v = 0;
					}
					break;
				// Scales the triggering hurt's point. With hurtPercent, amount 30 and point 200
				// give 60.
				case EffectHurtRelationType.HurtPoint:
					v = v * hd.point;
					break;
			}

		}
		// The cast truncates, so 19.9 becomes 19.
		v = v<0?0:v;
		return (int)v;
	}

    /// <summary>
    /// On first access, a prefab that is not already a child of this transform is cloned, activated
    /// and attached at zero offset and unit scale. A prefab already parented here is used as it is.
    /// In both cases the executor is bound to this effect.
    /// </summary>
    public AbstractEffectExecutor executor
    {
        get
        {
            if (this._executor == null && this.executorPre!=null)
            {
				if(this.executorPre.transform.parent != transform)
				{
					this._executor = GameObject.Instantiate(this.executorPre);
					this._executor.gameObject.SetActive(true);
					this._executor.transform.SetParent(transform);
					this._executor.transform.localPosition = Vector3.zero;
					this._executor.transform.localScale = Vector3.one;
				}
				else
				{
					this._executor = this.executorPre;
				}
                this._executor.effect = this;
            }
            return this._executor;
        }
    }
}
