/*
 * Base for manually cast player skills. It reads per-level cooldown, star and power values from
 * the level table that subclasses return through GetLevelData, and it measures cooldown against
 * Time.time from the last cast time. Active only checks level, remaining cooldown and, when the
 * subclass asks for them, a cast point and a target. Subclasses call Active first and then set
 * lastExecuteTime themselves. CreateHurtData, DoHurtValueTip and PlaySound are shared helpers that
 * build damage, show its number and play a random cast sound.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Per-level values shared by player skills. GetPSkillLevelData casts whatever GetLevelData returns
/// to this type, so a subclass's level entries must derive from it.
/// </summary>
[Serializable]
public class ABasePSkillData : BaseEntity
{
    public int needTotalStars;
    /// <summary>
    /// 技能CD时长
    /// </summary>
    public float cd;
    /// <summary>
    /// 威力值
    /// </summary>
    public float power;

    /// <summary>
    /// Random spread used in CreateHurtData: the final point lies between power minus powerWave and
    /// power plus powerWave.
    /// </summary>
    public float powerWave;
}
/// <summary>
/// 玩家手动技能
/// </summary>
public abstract class ABasePlayerSkill : SuperSkill
{
    #region 玩家技能需要
    public CampType camp;
    /// <summary>
    /// 伤害类型
    /// </summary>
    public HurtType hurtType;
    /// <summary>
    /// 需要解锁钻石数
    /// </summary>
    public int unLockDiamond;
    /// <summary>
    /// Cast point set by the caller before Active. Vector3.zero counts as no point, so a real point
    /// at the exact origin is rejected whenever needPoint is true.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    public Vector3 skillPoint;
    [SerializeField]
    [HideInInspector]
    public BaseCharactor skillTarget;

    public List<SoundData> sounds = new List<SoundData>();
    #endregion

    #region 标签
    /// <summary>
    /// When true, DoHurtValueTip shows damage or cure numbers above the target's head.
    /// </summary>
    public bool showHurtValue;
    /// <summary>
    /// 技能的上次释放时间
    /// </summary>
    private float _lastActiveTime = -10000;
    /// <summary>
    /// cd是否处于暂停状态
    /// 当技能等级为0的时候或者游戏暂停时为true
    /// </summary>
    private bool _cdPause;

    /// <summary>
    /// 时间是否被暂停
    /// </summary>
    private bool _pausedTime;

    /// <summary>
    /// CD暂停时记录的剩余时间
    /// </summary>
    private float _cdLeftTime;

    protected ABasePlayerSkill() { }
    /// <summary>
    /// 技能剩余CD
    /// </summary>
    /// <returns></returns>
    public float LeftCd()
    {
        // Level 0 means the skill is not learned, so there is no cooldown to wait for.
        if (level < 1)
            return 0;

        // While paused, the clock stays frozen at the value captured in CDPause.
        if (_cdPause)
        {
            return _cdLeftTime;
        }
        // Example: a cast at 40 with a 10-second CD returns 4 at Time.time 46, and 0 from 50 on.
        // The initial -10000 makes a fresh skill ready at once.
        if (_lastActiveTime + CD() <= Time.time)
            return 0;
        else
            return _lastActiveTime + CD() - Time.time;
    }
    /// <summary>
    /// 当前技能等级的总CD时长
    /// </summary>
    /// <returns>CD时长</returns>
    public float CD()
    {
        if (level < 1)
            return 0;
        return GetPSkillLevelData(level).cd;
    }

    /// <summary>
    /// 对应等级的CD时长
    /// </summary>
    /// <param name="levelValue">等级</param>
    /// <returns>CD时长</returns>
    public float CDOfLevel(int levelValue)
    {
        if (levelValue < 1)
            return 0;
        return GetPSkillLevelData(levelValue).cd;
    }

    /// <summary>
    /// 暂停CD
    /// </summary>
    /// <param name="pause">是否暂停</param>
    public void CDPause(bool pause)
    {
        if (pause)//当进入暂停状态时，记录剩余的CD
        {
            _cdLeftTime = LeftCd();
        }
        else//当取消暂停状态时，通过最后执行时间加上剩余的时间=CD时间 反算出最后执行时间（以抵消暂停无效时间）
        {
            // Example: the CD is 10, 3 seconds were left at pause, and play resumes at Time.time
            // 50. This gives 43, so LeftCd reads 3 again.
            _lastActiveTime = Time.time + _cdLeftTime - CD();
        }
        // The flag is set after the branches so that LeftCd still runs its unpaused branch while
        // the remaining time is captured. Setting it first would make LeftCd return the stale
        // _cdLeftTime.
        _cdPause = pause;
    }

    /// <summary>
    /// CD是否被暂停 
    /// </summary>
    public bool CDIsPaused()
    {
        return _cdPause;
    }

    /// <summary>
    /// 当前等级的解锁需要的星星数
    /// </summary>
    public int NeedTotalStars(int level)
    {
        return GetPSkillLevelData(level).needTotalStars;
    }
    /// <summary>
    /// Casts the subclass's untyped level entry. The entry type must derive from ABasePSkillData.
    /// </summary>
    private ABasePSkillData GetPSkillLevelData(int level)
    {
        ABasePSkillData pData = (ABasePSkillData)GetLevelData(level);
        return pData;
    }

    /// <summary>
    /// 释放技能（内置一些上下文相关的判断等）
    /// </summary>
    public virtual bool Active()
    {
        // A failed check returns false without touching the cooldown. The cast time is recorded by
        // the subclass only after this returns true.
        if (level < 1 || LeftCd() > 0)
            return false;
        if (needPoint)
        {
            // Vector3.zero doubles as the not-set marker for the cast point.
            if (skillPoint == Vector3.zero)
            {
                Debug.Log("需要施法点");
                return false;
            }
        }
        if (needTarget)
        {
            if (skillTarget == null)
            {
                Debug.Log("需要施法目标");
                return false;
            }
        }
        return true;
    }

    public virtual bool needPoint
    {
        get { return false; }
    }
    public virtual bool needTarget
    {
        get { return false; }
    }
    /// <summary>
    /// 上次施放技能的时间
    /// </summary>
    protected float lastExecuteTime
    {
        get
        {
            return _lastActiveTime;
        }
        set
        {
            _lastActiveTime = value;
        }
    }
    #endregion

    #region 创建hurtData公用
    protected virtual HurtData CreateHurtData()
    {
        ABasePSkillData levelData = GetPSkillLevelData(level);
        // A non-positive power means this level deals no damage, and callers must handle the null.
        if (levelData.power <= 0)
            return null;
        // Example: power 100 and powerWave 10 give a point anywhere from 90 to 110, because float
        // Random.Range is used.
        HurtData hurtData = new HurtData()
        {
            hurtType = hurtType,
            playerSkill = this,
            fromType = HurtFromType.PlayerSkill,
            point = levelData.power + UnityEngine.Random.Range(-levelData.powerWave, levelData.powerWave)
        };
        return hurtData;
    }
    #endregion

    #region SHOW HURT VALUE
    /// <summary>
    /// 显示伤害数值
    /// </summary>
    /// <param name="newHurtData"></param>
    protected void DoHurtValueTip(HurtData newHurtData)
    {
        // The target must already be assigned to newHurtData.to, since its head point places the
        // text. The point is truncated to an int.
        if (showHurtValue && ArtTextTipUtil.instance != null)
        {
            if (hurtType == HurtType.Cure)
            {
                ArtTextTipUtil.instance.ShowCure(newHurtData.to.headPoint.position, (int)newHurtData.point);
            }
            else
            {
                ArtTextTipUtil.instance.ShowNoramlHurt(newHurtData.to.headPoint.position, (int)newHurtData.point);
            }
        }
    }
    #endregion

    protected void PlaySound()
    {
        if (sounds.Count > 0)
        {
            // Integer Random.Range excludes its upper bound, so any index from 0 to Count-1 can be
            // picked.
            SoundData soundData = sounds[UnityEngine.Random.Range(0, sounds.Count)];
            if (soundData != null && soundData.clip != null)
                GlobalSoundManager.instance.PlaySound(soundData);
        }
    }

    #region 技能描述
    /// <summary>
    /// 得到技能的缩略名称
    /// </summary>
    public string GetAlias()
    {
        // Localized text keys are built from skillName plus a suffix: .alias, .des,
        // .currentLevelDes or .nextLevelDes.
        return LanguageUtil.GetPSkillValue(skillName + ".alias");
    }

    /// <summary>
    /// 得到技能的描述
    /// </summary>
    public string GetDescription()
    {
        return LanguageUtil.GetPSkillValue(skillName + ".des");
    }

    /// <summary>
    /// 得到当前等级的技能描述
    /// </summary>
    /// <returns></returns>
    public string GetCurrentLeveLDescription()
    {
        return LanguageUtil.GetPSkillValue(skillName + ".currentLevelDes");
    }

    /// <summary>
    /// 得到下一等级的技能描述
    /// </summary>
    /// <returns></returns>
    public string GetNextLevelDescription()
    {
        return LanguageUtil.GetPSkillValue(skillName + ".nextLevelDes");
    }
    #endregion
}
