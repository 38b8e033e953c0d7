/*
 * Turns some of an Alliance character's skill hits into critical hits as the attack begins. It
 * rolls chancePercent on each non-missed hit and rewrites that HurtData in place.
 */
using UnityEngine;

public class CritEffect : AEffect 
{
	[Range(0,100)]
    public float chancePercent;

    public float critAttackPercent;
    public HurtType hurtType;
    public bool specifyTipColor;
    public Color valueTipColor;
	protected override void OnSetCha (BaseCharactor charactor)
	{
		base.OnSetCha (charactor);
		charactor.AddOnBeginAttackEvent (OnBeginAttack);
	}

    private void OnBeginAttack(HurtData hd)
    {
        if(!hd.miss && hd.from != null && hd.from.camp == CampType.Alliance && hd.fromType == HurtFromType.ChaSkill && Random.Range(0f,100f) < chancePercent)
        {
            // Damage is recomputed from attack power plus a random wave, floored at 1, then
            // scaled: power 100, wave 10 and critAttackPercent 200 give about 180 to 220.
            hd.point = hd.from.property.attackPower + Random.Range(-hd.from.property.attackPowerWave, hd.from.property.attackPowerWave);
            hd.point = hd.point < 1f ? 1f : hd.point;
            hd.point *= critAttackPercent / 100;
            hd.crit = true;
            hd.fromType = HurtFromType.Effect;
            hd.effect = this;
            hd.hurtType = hurtType;
            hd.showType = ShowValueTipType.From;
            hd.specifyShowColor = specifyTipColor;
            hd.color = valueTipColor;
            hd.showValueTip = true;
        }
    }
}
