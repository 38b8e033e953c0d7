/*
 * Drives a sibling EllipseSpikeEffectBehavior. After the skill animation, and outside replay, it
 * activates the behavior at the character's position with a random seed. Each target id the
 * behavior reports through OnHitEvent becomes damage plus an optional buff lasting the level's
 * stunTime.
 */
using Syrivel.plugins;
using UnityEngine;
using System;

[RequireComponent(typeof(EllipseSpikeEffectBehavior))]
public class EllipseSpikeSkill : ACDChaSkill
{
    public BaseBuff buffPre;
    public StunSkillLevelDataEntity[] levelDatas;

    EllipseSpikeEffectBehavior _spikeEffectBehavior;

    void Awake()
    {
        _spikeEffectBehavior = GetComponent<EllipseSpikeEffectBehavior>();
        // Subscribed once in Awake, so every hit reported by the behavior comes back through
        // OnHit.
        _spikeEffectBehavior.OnHitEvent += OnHit;
    }

    void Update()
    {
        if (CanActive() && CharactorUtil.IsValid(cha.currentTarget) && CharactorUtil.InAttackArea(cha, cha.currentTarget))
        {
            Active();
        }
    }

    protected override void OnSetCha()
    {
        base.OnSetCha();
        _spikeEffectBehavior.cha = cha;
        _spikeEffectBehavior.RegisterScript(id+"b");
    }

    void Active()
    {
        if (PlaySkill(OnFinishSkill))
        {
            RecordDirectParam("Active");
        }
    }

    private void OnFinishSkill(bool result)
    {
        if (result && GameVedioManager.instance.mode != GameVedioMode.rePlay)
        {
            // The int overload yields a seed from 0 to 999.
            DoActive(cha.transform.position, UnityEngine.Random.Range(0, 1000));
        }
    }

    private void DoActive(Vector2 pos,int seed)
    {
        RecordDirectParam("DoActive", pos, seed);
        _spikeEffectBehavior.camp = cha.camp;
        _spikeEffectBehavior.Active(cha.transform.position, seed);
    }

    private void OnHit(string targetId)
    {
        RecordDirectParam("OnHit", targetId);
        BaseCharactor target = GameScriptManager.instance.GetCha(targetId);
        Hurt(target, levelDatas[level - 1].power);

        // Without buffPre only damage is applied.
        if (buffPre != null)
        {
            BaseBuff buff = Instantiate(buffPre) as BaseBuff;
            buff.timeLength = levelDatas[level - 1].stunTime;
            target.buffManager.AddBuff(buff);
        }
    }

    public override BaseCDSkillLevelData[] GetCDSkillLevelDatas()
    {
        return levelDatas;
    }
}
