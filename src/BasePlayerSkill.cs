/*
 * Configurable player skill. Its cast either gathers target ids at once by skill type and camp,
 * or, for other trigger types, records only the cast point as a skill-ring request. Active builds
 * a PlayerSkillExecuteData, sets the cooldown, runs Execute, and clears the cast point and target.
 * Execute shows the ring and plays a sound, then starts ExecuteIEnumerator. That coroutine waits
 * the configured delays, spawns the cast effect, resolves ids to characters, and starts separate
 * buff and damage coroutines with their own delays. All per-level numbers come from levelDatas at
 * index level minus one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 玩家技能
/// </summary>
[AddComponentMenu("Mini/PlayerSkill/BasePlayerSkill")]
public class BasePlayerSkill : ABasePlayerSkill
{
    #region 变量
    /// <summary>
    /// 技能的目标
    /// </summary>
    [Tooltip("技能的目标")]
    public PlayerSkillType skillType;
    /// <summary>
    /// 技能的触发类型
    /// </summary>
    public PlayerSkillTriggerType triggerType;

    /// <summary>
    /// 根据身体类型使用不同的buff
    /// </summary>
    public bool differentBuffByBodyType;

    /// <summary>
    /// 不同身体类型的Buff预制
    /// 0：小，1:中 2:大形卧龙 3:大形球 4:四足 5:怪物
    /// </summary>
    public BaseBuff[] bodyTypeBuffPres = new BaseBuff[6];

    /// <summary>
    /// 是否只是用buff
    /// </summary>
    public bool onlyBuff;

    /// <summary>
    /// Buff的预制
    /// </summary>
    public BaseBuff buffPre;

    /// <summary>
    /// 技能施法时的特效预制
    /// </summary>
    [Tooltip("技能施法时的特效预制")]
    public EffectAnimation effectAnimationPre;

    /// <summary>
    /// 特效位置偏移
    /// </summary>
    [Tooltip("特效位置偏移")]
    public Vector3 effectOffSet;

    /// <summary>
    /// 特效动画位置偏移
    /// </summary>
    [Tooltip("特效动画位置偏移")]
    public Vector3 effectAnimationOffSet;

    /// <summary>
    /// 技能执行环预制，当需要执行点时需要该预制
    /// </summary>
    [Tooltip("技能执行环预制，当需要执行点时需要该预制")]
    public BaseSkillRing skillRingPre;

    /// <summary>
    /// 施法延时
    /// </summary>
    [Tooltip("施法延时")]
    [Range(0f, 5f)]
    public float spellDelay;

    /// <summary>
    /// 伤害延时
    /// </summary>
    [Range(0f, 5f)]
    [Tooltip("伤害延时")]
    public float hurtDelay;

    /// <summary>
    /// buff延时
    /// </summary>
    [Range(0f, 5f)]
    [Tooltip("buff延时")]
    public float buffDelay;

    /// <summary>
    /// 技能选择环延时
    /// </summary>
    [Range(0f, 5f)]
    [Tooltip("技能选择环延时")]
    public float skillRingDelay;

    /// <summary>
    /// When true and the trigger is Direct, ExecuteIEnumerator shows the skill alias as floating
    /// text at the cast point or above the target's head.
    /// </summary>
    public bool showTip;

    /// <summary>
    /// Scratch reference reused by the target loops in Active. It holds the last character examined
    /// and has no meaning between casts.
    /// </summary>
    private BaseCharactor temp;

    public Color tipColor = Color.white;

    public int tipFontSize = 24;

    /// <summary>
    /// Entry level-1 holds the range, amount, wave and buff values for that level, and the list
    /// count is the maximum level.
    /// </summary>
    public List<PlayerSkillLevelData> levelDatas = new List<PlayerSkillLevelData>();

    /// <summary>
    /// 技能升级需要的数据
    /// </summary>
    [HideInInspector]
    public PlayerSkillLevelData levelAdd = new PlayerSkillLevelData();
    #endregion

    public override bool Active()
    {
        if (base.Active())
        {
            PlayerSkillExecuteData data = new PlayerSkillExecuteData();
            // Direct skills resolve their targets now. Every other trigger type sends only the
            // point, with type SkillRing.
            if (triggerType == PlayerSkillTriggerType.Direct)
            {
                switch (skillType)
                {
                    case PlayerSkillType.None:
                        {
                            Debug.Log("技能类型为None");
                            return false;
                        }
                    case PlayerSkillType.SelfSingleCha:
                        {
                            // Requires skillTarget, which base.Active has already checked because
                            // needTarget is true for this type.
                            data.ids.Add(skillTarget.id);
                        }
                        break;
                    case PlayerSkillType.SelfRangChas:
                        {
                            data.p = skillPoint.ToSimpleVector3();
                            for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
                            {
                                temp = GameScriptManager.instance.allChasList[i];
                                // The range test compares squared distances on x and y only. With
                                // range 3, a character offset by (2, 2) has 8 < 9 and is included,
                                // while one exactly 3 away is not.
                                if (IsValid(temp)
                                    && temp.camp == camp
                                    && Vector2.SqrMagnitude(skillPoint - temp.transform.position) < levelDatas[level - 1].range * levelDatas[level - 1].range)
                                {
                                    data.ids.Add(temp.id);
                                }
                            }
                        }
                        break;
                    case PlayerSkillType.EnimyRangChas:
                        {
                            data.p = skillPoint.ToSimpleVector3();
                            for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
                            {
                                temp = GameScriptManager.instance.allChasList[i];
                                if (IsValid(temp)
                                    && temp.camp != camp
                                    && Vector2.SqrMagnitude(skillPoint - temp.transform.position) < levelDatas[level - 1].range * levelDatas[level - 1].range)
                                {
                                    data.ids.Add(temp.id);
                                }
                            }
                        }
                        break;
                    case PlayerSkillType.SelfAllChas:
                        {
                            for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
                            {
                                temp = GameScriptManager.instance.allChasList[i];
                                if (IsValid(temp)
                                    && temp.camp == camp)
                                {
                                    data.ids.Add(temp.id);
                                }
                            }
                        }
                        break;
                    case PlayerSkillType.EnimyAllChas:
                        {
                            for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
                            {
                                temp = GameScriptManager.instance.allChasList[i];
                                if (IsValid(temp)
                                    && temp.camp != camp)
                                {
                                    data.ids.Add(temp.id);
                                }
                            }
                        }
                        break;
                    case PlayerSkillType.SelfAllHeros:
                        {
                            for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
                            {
                                temp = GameScriptManager.instance.allChasList[i];
                                if (IsValid(temp)
                                    && temp.camp == camp)
                                {
                                    // Same camp filter as SelfAllChas, but it keeps only
                                    // characters flagged hero or friend.
                                    if (temp.hero || temp.friend)
                                        data.ids.Add(temp.id);
                                }
                            }
                        }
                        break;
                }
            }
            else
            {
                data.t = PlayerSkillExecuteType.SkillRing;
                data.p = new SimpleVector3(skillPoint);
            }
            // The cooldown starts here, after targets are gathered and just before Execute.
            lastExecuteTime = Time.time;
            Execute(data);
            // Clearing both makes the next Active fail until a new point or target is set, because
            // base.Active treats zero and null as missing.
            skillPoint = Vector3.zero;
            skillTarget = null;
            return true;
        }
        return false;
    }

    private static bool IsValid(BaseCharactor target)
    {
        if (target == null || target.dead)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Runs Execute directly with prepared data. It skips the level, cooldown and target checks and
    /// leaves lastExecuteTime unchanged.
    /// </summary>
    public void Active(PlayerSkillExecuteData data)
    {
        Execute(data);
    }

    protected virtual void Execute(PlayerSkillExecuteData data)
    {
        RecordDirectParam("Execute", data);
        // Hurt-type data skips the ring and the sound and goes straight to the delayed target
        // handling.
        if (data.t != PlayerSkillExecuteType.Hurt)
        {
            if (needPoint && skillRingPre != null)
            {
                BaseSkillRing ring = Instantiate(skillRingPre, data.p.ToVector3(), skillRingPre.transform.rotation) as BaseSkillRing;
                // The ring radius matches the level range used to pick targets in Active.
                ring.SetRadius(levelDatas[level - 1].range);
            }
            if (sounds != null && sounds.Count > 0)
            {
                PlaySound();
            }
        }

        // SkillRing data starts the coroutine only when a GameVedioManager exists and is not in
        // rePlay mode. Every other type always starts it.
        if (data.t != PlayerSkillExecuteType.SkillRing || (GameVedioManager.instance != null && GameVedioManager.instance.mode != GameVedioMode.rePlay))
            StartCoroutine("ExecuteIEnumerator", data);
    }

    private IEnumerator ExecuteIEnumerator(PlayerSkillExecuteData data)
    {
        if (data.t != PlayerSkillExecuteType.Hurt)
        {
            // The ring delay applies only when a ring prefab is set.
            if (skillRingPre != null)
            {
                yield return new WaitForSeconds(skillRingDelay);
            }

            if (effectAnimationPre != null)
            {
                Vector3 p = data.p.ToVector3();
                // z is set to the y value before the offset is added.
                p.z = p.y;
                EffectAnimation effect = Instantiate(effectAnimationPre, p + effectOffSet, effectAnimationPre.transform.rotation) as EffectAnimation;
                effect.pSkill = this;
                effect.Active();
            }
        }

        // SkillRing data stops after the effect. Only other types resolve targets and apply buffs
        // and damage.
        if (data.t != PlayerSkillExecuteType.SkillRing)
        {
            // No spell delay is applied for the enum's default value.
            if (data.t != default(PlayerSkillExecuteType))
            {
                yield return new WaitForSeconds(spellDelay);
            }

            List<BaseCharactor> list = new List<BaseCharactor>();
            for (int i = 0; i < data.ids.Count; i++)
            {
                string id = data.ids[i];
                // Each id adds exactly one entry, so the list keeps the order and count of
                // data.ids. DoBuff later skips null, dead or inactive entries.
                BaseCharactor target = (BaseCharactor)GameScriptManager.instance.GetScript(id);
                list.Add(target);
            }
            if (showTip && alias != null && alias.Trim() != string.Empty && TextTipUtil.instance != null && triggerType == PlayerSkillTriggerType.Direct)
            {
                // The tip falls back to the origin when there is neither a point nor a resolvable
                // first target.
                Vector3 p = Vector3.zero;
                if (needPoint && data.p != null)
                    p = data.p.ToVector3();
                else if (needTarget)
                {
                    BaseCharactor target = (BaseCharactor)GameScriptManager.instance.GetScript(data.ids[0]);
                    if (target != null)
                        p = target.headPoint.position;
                }
                TextTipUtil.instance.Show(p, alias, tipColor, tipFontSize);
            }
            // Buff and damage run as parallel coroutines, so buffDelay and hurtDelay are both
            // measured from this same moment.
            StartCoroutine("DoBuffIEnumerator", list);
            if (!onlyBuff)
                StartCoroutine("DoHurtTypeIEnumerator", list);
        }
    }

    private IEnumerator DoBuffIEnumerator(List<BaseCharactor> list)
    {
        yield return new WaitForSeconds(buffDelay);
        DoBuff(list);
    }
    private IEnumerator DoHurtTypeIEnumerator(List<BaseCharactor> list)
    {
        yield return new WaitForSeconds(hurtDelay);
        DoHurtType(list);
    }

    protected virtual void DoBuff(List<BaseCharactor> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            // Targets that died or were deactivated during the delay are skipped.
            if (list[i] != null && !list[i].dead && list[i].gameObject.activeInHierarchy)
                DoBuffTo(list[i]);
        }
    }
    protected virtual void DoBuffTo(BaseCharactor target)
    {
        BaseBuff bp = buffPre;
        // With per-body-type buffs, buffPre is ignored, and any body type not listed below uses
        // index 5.
        if (differentBuffByBodyType)
        {
            if (target.bodyType == BodyTyp.Small)
            {
                bp = bodyTypeBuffPres[0];
            }
            else if (target.bodyType == BodyTyp.Middle)
            {
                bp = bodyTypeBuffPres[1];
            }
            else if (target.bodyType == BodyTyp.Big)
            {
                bp = bodyTypeBuffPres[2];
            }
            else if (target.bodyType == BodyTyp.BigFat)
            {
                bp = bodyTypeBuffPres[3];
            }
            else if (target.bodyType == BodyTyp.Quadruped)
            {
                bp = bodyTypeBuffPres[4];
            }
            else
            {
                bp = bodyTypeBuffPres[5];
            }
        }
        // A null prefab in the chosen slot means no buff for that target.
        if (bp != null)
        {
            BaseBuff buff = CreateBuff(bp);
            InitBuff(buff, target);
            target.buffManager.AddBuff(buff);
        }
    }
    protected virtual BaseBuff CreateBuff(BaseBuff bp)
    {
        BaseBuff buff = GameObject.Instantiate<BaseBuff>(bp);
        var levelData = levelDatas[level - 1];
        buff.destrotyAfterFinished = true;
        buff.property = levelData.buffProperty;
        // A buffTime of zero or less keeps the timeLength already set on the prefab.
        if (levelData.buffTime > 0)
        {
            buff.timeLength = levelData.buffTime;
        }
        buff.amount = levelData.amount;
        buff.isContinue = levelData.isContinue;
        buff.continueAmount = levelData.continueAmount;
        buff.continueAmountType = levelData.continueAmountType;
        buff.continueProperty = levelData.continueBuffProperty;
        buff.destrotyAfterFinished = true;
        buff.property = levelData.buffProperty;
        buff.interval = levelData.interval;
        return buff;
    }
    protected virtual void InitBuff(BaseBuff buff, BaseCharactor target) { }

    protected virtual void DoHurtType(List<BaseCharactor> list)
    {
        // An amount of zero or less skips damage entirely. Damage is built fresh per target, so
        // each target gets its own random spread.
        if (levelDatas[level - 1].amount > 0)
        {
            for (int i = 0; i < list.Count; i++)
            {
                BaseCharactor target = list[i];
                HurtData hurtData = CreateHurtData();
                hurtData.to = target;
                CharactorUtil.CalculateHurtData(hurtData);
                DoHurtValueTip(hurtData);
                CharactorUtil.Hurt(hurtData);
            }
        }
    }

    protected override HurtData CreateHurtData()
    {
        // Example: amount 50 and amountWave 5 give a point between 45 and 55. Unlike the base
        // version, this never returns null, and it carries showHurtValue into showValueTip.
        HurtData hurtData = new HurtData()
        {
            hurtType = hurtType,
            playerSkill = this,
            fromType = HurtFromType.PlayerSkill,
            showValueTip = showHurtValue,
            point = levelDatas[level - 1].amount + UnityEngine.Random.Range(-levelDatas[level - 1].amountWave, levelDatas[level - 1].amountWave)
        };
        return hurtData;
    }

    public override bool needPoint
    {
        get
        {
            bool result = false;
            // Any non-Direct trigger always needs a point. A Direct trigger needs one only for the
            // two range types.
            if (triggerType == PlayerSkillTriggerType.Direct)
            {
                switch (skillType)
                {
                    case PlayerSkillType.EnimyRangChas:
                        {
                            result = true;
                        }
                        break;
                    case PlayerSkillType.SelfRangChas:
                        {
                            result = true;
                        }
                        break;
                }
            }
            else
            {
                result = true;
            }
            return result;
        }
    }

    public int maxLevel
    {
        get
        {
            return levelDatas.Count;
        }
    }

    public override bool needTarget
    {
        get
        {
            bool result = false;
            // Depends only on skillType, whatever the trigger type.
            switch (skillType)
            {
                case PlayerSkillType.SelfSingleCha:
                    result = true;
                    break;
            }
            return result;
        }
    }

    public virtual PlayerSkillLevelData levelData
    {
        get
        {
            if (level < 1)
                return null;
            // A level above the table size is lowered to maxLevel in the skill's level field
            // itself before indexing.
            if (level > maxLevel)
                level = maxLevel;
            return levelDatas[level - 1];
        }
    }

    public override object GetLevelData(int level)
    {
        if (level < 1)
            return null;
        // Here only the local parameter is clamped, and the skill's level stays unchanged.
        if (level > maxLevel)
            level = maxLevel;
        return levelDatas[level - 1];
    }

    public override int GetMaxLevel()
    {
        return levelDatas.Count;
    }
}
