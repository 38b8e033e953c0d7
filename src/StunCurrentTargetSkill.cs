/*
 * Skill that stuns the owner's current target. Update polls every frame; once the skill can fire
 * and the target is valid and in attack range, it turns toward the target and plays the skill
 * animation. Damage and a stun buff are applied only in the animation's finish callback, using the
 * target id saved at cast time.
 */
using UnityEngine;

/// <summary>
/// 眩晕当前目标技能
/// </summary>
public class StunCurrentTargetSkill : ACDChaSkill
{
    /// <summary>
    /// 需要播放的技能动作，为空则，播放默认动作
    /// </summary>
    public string aniSkillParam;
    public BaseBuff stunBuffPre;

    public StunSkillLevelDataEntity[] levelDatas;

    /// <summary>
    /// 当技能触发时，攻击目标的ID
    /// </summary>
    private string _targetId;

    private void Update()
    {
        if (CanActive() && CharactorUtil.IsValid(cha.currentTarget) && CharactorUtil.InAttackArea(cha, cha.currentTarget))
        {
            Active(cha.currentTarget.id);
        }
    }

    private void Active(string targetId)
    {
        _targetId = targetId;
        BaseCharactor target = (BaseCharactor)GameScriptManager.instance.GetScript(targetId);
        cha.behaviour.FaceTarget(target.transform.position);
        // A null or empty aniSkillParam plays the default skill animation. The call is recorded
        // only if the animation actually started.
        if (aniSkillParam == null || aniSkillParam == string.Empty)
        {
            if (PlaySkill(OnFinishSkill))
                RecordDirectParam("Active", targetId);
        }
        else
        {
            if (PlayOtherSkill(aniSkillParam, OnFinishSkill))
                RecordDirectParam("Active", targetId);
        }
    }

    /// <summary>
    /// 当技能施放完成后
    /// 在这里做伤害计算
    /// </summary>
    /// <param name="result"></param>
    private void OnFinishSkill(bool result)
    {
        if (result)
        {
            BaseCharactor target = (BaseCharactor)GameScriptManager.instance.GetScript(_targetId);
            // The target is looked up again and rechecked for validity, range and facing, since it
            // may have died or moved while the animation played.
            if (target != null && CharactorUtil.IsValid(target) && CharactorUtil.InAttackArea(cha, target)
                && CharactorUtil.InSameDirection(cha, target.transform.position))
            {
                Hurt(target, levelDatas[level - 1].power);
                BaseBuff buff = GameObject.Instantiate(stunBuffPre);
                // The stun length comes from the level entry and overrides the prefab's
                // timeLength.
                buff.timeLength = levelDatas[level - 1].stunTime;
                target.buffManager.AddBuff(buff);
            }
        }
    }

    public override BaseCDSkillLevelData[] GetCDSkillLevelDatas()
    {
        return levelDatas;
    }
}

[System.Serializable]
public class StunSkillLevelDataEntity : BaseCDSkillLevelData
{
    public int power;
    /// <summary>
    /// 眩晕时长
    /// </summary>
    public float stunTime;
}
