/*
 * After each non-missed skill hit that passes the chancePercent roll, this spawns fireEffectPre on
 * the struck target and deals that target a fixed damage of hurtType.
 */
using UnityEngine;

public class FireItemEffect : AEffect
{
    public NormalEffect fireEffectPre;
    public HurtType hurtType;
    [Range(0,100)]
    public float chancePercent;
    public int damage;
    public bool showValueTip;

    protected override void OnSetCha(BaseCharactor charactor)
    {
        base.OnSetCha(charactor);
        charactor.AddOnAfterAttackEvent(OnAfterAttack);
    }

    private void OnAfterAttack(HurtData hd)
    {
        if(!hd.miss && hd.fromType == HurtFromType.ChaSkill && Random.Range(0f,100f) < chancePercent)
        {
            NormalEffect effect = GameObject.Instantiate(fireEffectPre);
            // The effect is placed at the target's head, middle or feet, according to its posType.
            if (effect.posType == EffectPosType.Top)
                effect.transform.position = hd.to.headPoint.transform.position;
            else if (effect.posType == EffectPosType.Middle)
                effect.transform.position = hd.to.middlePoint.transform.position;
            else
                effect.transform.position = hd.to.transform.position;
            effect.Active();
            HitTarget(hd.to);
        }
    }

    private void HitTarget(BaseCharactor target)
    {
        HurtData hd = new HurtData();
        hd.from = cha;
        hd.to = target;
        hd.hurtType = this.hurtType;
        // This hurt is tagged as coming from an Effect, so it would not pass the ChaSkill check in
        // OnAfterAttack if it raised that event.
        hd.fromType = HurtFromType.Effect;
        hd.effect = this;
        hd.point = damage;
        hd.showValueTip = showValueTip;
        CharactorUtil.CalculateHurtData(hd);
        CharactorUtil.Hurt(hd);
    }
}
