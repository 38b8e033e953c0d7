/*
 * For the hero named heroName, after a skill hit that passes the chancePercent roll, this fires an
 * IceRingEffect at the struck target. Each character the ring hits takes damage and, if the hit
 * lands, gets a slow buff lasting slowTime.
 */
using UnityEngine;

public class RachelIceRingEffect : AEffect 
{
    public string heroName = "Rachel";
    public HurtType hurtType;
    [Range(0,100)]
    public float chancePercent;
    public IceRingEffect ringPre;
    public float slowTime;
    public BaseBuff slowBuff;
    public int damage;
    protected override void OnSetCha(BaseCharactor charactor)
    {
        base.OnSetCha(charactor);
        // Only the matching hero registers the listener, so other wearers never trigger rings.
        if(charactor.charactorName == heroName)
            charactor.AddOnAfterAttackEvent(OnAfterAttack);
    }

    private void OnAfterAttack(HurtData hd)
    {
        if(hd.fromType == HurtFromType.ChaSkill && Random.Range(0f,100f) < this.chancePercent)
        {
            IceRingEffect ring = GameObject.Instantiate<IceRingEffect>(ringPre);
            ring.transform.position = hd.to.transform.position;
            // The ring takes the wearer's camp, and each hit it reports is routed to HitTarget.
            ring.camp = cha.camp;
            ring.OnHitEvent += HitTarget;
            ring.Fire();
        }
    }

    private void HitTarget(BaseCharactor target)
    {
        HurtData hd = new HurtData();
        hd.from = this.cha;
        hd.to = target;
        hd.hurtType = hurtType;
        hd.fromType = HurtFromType.Effect;
        hd.effect = this;
        hd.point = damage;
        // Calculating first shows whether the hit missed, so the slow is added only on a landed
        // hit, and before the damage is applied.
        CharactorUtil.CalculateHurtData(hd);
        if (!hd.miss)
        {
            AddBuff(target);
        }

        CharactorUtil.Hurt(hd);
    }

    private void AddBuff(BaseCharactor target)
    {
        BaseBuff buff = GameObject.Instantiate<BaseBuff>(slowBuff);
        buff.timeLength = slowTime;
        target.buffManager.AddBuff(buff);
    }

}
