/*
 * Shrink skill. When ready, it targets the current non-boss enemy inside attack range and plays
 * its animation. On success it applies a GrowBuff that shrinks the target and lowers its
 * properties and attack power by the level's values. The target is carried from cast to finish as
 * an id.
 */
using UnityEngine;
using System;

public class NarrowSkill : ACDChaSkill
{
    public GrowBuff buffPre;

    public NarrowSkillLevelData[] levelDatas;

    public static Action<NarrowSkill> OnActiveEvent;

    private string _targetId;

    public string animSkillParam = "skill";

    [Tooltip("缩小的倍数")]
    public float scaleSize = 0.5f;

    void Update()
    {
        // 在可释放且有攻击目标的情况下释放技能 >3<
        if (CanActive())
        {
            if (CharactorUtil.IsValid(cha.currentTarget))
            {
                if ((!cha.currentTarget.boss) && CharactorUtil.InAttackArea(cha, cha.currentTarget))
                {
                    Active(cha.currentTarget.id);
                }
            }
        }
    }

    /// <summary>
    /// _targetId is stored only when the animation actually starts, and the call is recorded with
    /// it. Any exception from listeners of the static OnActiveEvent is swallowed, so a listener
    /// cannot interrupt the cast.
    /// </summary>
    void Active(string targetId)
    {
        if (PlayOtherSkill(animSkillParam, OnFinishSkill))
        {
            _targetId = targetId;

            RecordDirectParam("Active", targetId);

            try
            {
                if (OnActiveEvent != null)
                {
                    OnActiveEvent(this);
                }
            }
            catch { }
        }
    }

    void OnFinishSkill(bool result)
    {
        if (result)
        {
            // The target is looked up again by id because it may have died or been removed while
            // the animation played.
            BaseCharactor target = GameScriptManager.instance.GetScript(_targetId) as BaseCharactor;
            if (CharactorUtil.IsValid(target))
            {
                GrowBuff buff = Instantiate(buffPre) as GrowBuff;
                buff.timeLength = levelDatas[level - 1].buffTime;
                // Level values are stored as positives and negated here, so an attackPowerPercent
                // of 0.2 becomes -0.2 and the buff reduces rather than raises.
                buff.property = levelDatas[level - 1].buffProperty * -1;
                buff.bodySizeScale = scaleSize;
                buff.attackPowerPercent = -levelDatas[level - 1].attackPowerPercent;
                target.buffManager.AddBuff(buff);
            }
        }
    }

    #region 绘图
    public override BaseCDSkillLevelData[] GetCDSkillLevelDatas()
    {
        return levelDatas;
    }
    #endregion

    #region 数值结构
    [Serializable]
    public class NarrowSkillLevelData : BuffCDSkillLevelData
    {

        // 攻击力减少比例
        public float attackPowerPercent;
    }

    #endregion
}
