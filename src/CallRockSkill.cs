/*
 * Drops rocks on an enemy through the BlockEffectBehavior on the same object. Each time the skill
 * is ready, Update picks a target: a random valid enemy from the global character list. With
 * currentTarget set, it uses the caster's current target instead, if that target is in attack
 * range. Active stores the target id and either plays the skill animation or finishes at once.
 * OnFinishSkill then copies the current level's data into the block behaviour and fires it at that
 * id.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 召唤石块技能
/// </summary>
[RequireComponent(typeof(BlockEffectBehavior))]
public class CallRockSkill : ACDChaSkill
{
    [Tooltip("是否只攻击当前目标")]
    public bool currentTarget;
    public CallRockSkillLevelData[] levelDatas;
    public bool playSkillAni;

    private string _targetId;
    private BlockEffectBehavior _blockEffectBehavior;
    /// <summary>
    /// Reused buffer of candidate enemies. It is cleared on every search instead of allocating a
    /// new list each frame.
    /// </summary>
    private readonly List<BaseCharactor> _templist = new List<BaseCharactor>();

    BaseCharactor temp;

    void Awake()
    {
        // RequireComponent guarantees this component exists, and subscribing in Awake hooks
        // OnCreateHurtData in before any rock can be fired.
        this._blockEffectBehavior = GetComponent<BlockEffectBehavior>();
        this._blockEffectBehavior.HurtDataWrapper += this.OnCreateHurtData;
    }


    void Update()
    {
        if (this.CanActive())
        {
            if (!this.currentTarget)
            {
                FindTarget();
            }
            else
            {
                if (cha.currentTarget.IsValid() && CharactorUtil.InAttackArea(cha, cha.currentTarget))
                {
                    this.Active(cha.currentTarget.id);
                }
            }
        }
    }

    /// <summary>
    /// 寻找目标
    /// </summary>
    private void FindTarget()
    {
        this._templist.Clear();
        for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
        {
            temp = GameScriptManager.instance.allChasList[i];
            if (temp.IsValid() && temp.camp != this.cha.camp)
            {
                this._templist.Add(temp);
            }
        }
        if (this._templist.Count > 0)
        {
            // Random.Range with int arguments excludes the upper bound, so the index stays within
            // 0..Count-1.
            this.Active(this._templist[Random.Range(0, this._templist.Count)].id);
        }
    }

    private void Active(string targetId)
    {
        this._targetId = targetId;
        if (this.playSkillAni)
        {
            if (this.PlaySkill(this.OnFinishSkill))
            {
                RecordDirectParam("Active", targetId);
            }
        }
        else
        {
            // Without the animation path PlaySkill is not called, so the last spell time is
            // recorded directly here before finishing.
            this.SetLastSpellTime(Time.time);
            this.OnFinishSkill(true);
            RecordDirectParam("Active", targetId);
        }
    }

    private void OnFinishSkill(bool result)
    {
        if (result)
        {
            this.UpdateBlockInfo();
            this._blockEffectBehavior.Active(this._targetId);
        }
    }

    /// <summary>
    /// Level data is pushed on every cast, so a level change takes effect on the next rock. level
    /// is 1-based into levelDatas.
    /// </summary>
    private void UpdateBlockInfo()
    {
        this._blockEffectBehavior.cha = this.cha;
        this._blockEffectBehavior.blockCount = this.levelDatas[this.level - 1].count;
        this._blockEffectBehavior.stunTime = this.levelDatas[this.level - 1].stunTime;
        this._blockEffectBehavior.damage = this.levelDatas[this.level - 1].damage;
        this._blockEffectBehavior.blockTime = this.levelDatas[this.level - 1].rockTime;
    }

    public override BaseCDSkillLevelData[] GetCDSkillLevelDatas()
    {
        return this.levelDatas;
    }
}

[System.Serializable]
public class CallRockSkillLevelData : BaseCDSkillLevelData
{
    public float rockTime;
    public int damage;
    public int count;
    public float stunTime;
}
