/*
 * After each non-missed skill hit that passes the chancePercent roll, this instantiates
 * poisonBuffPre, sets it up as a continuous damage buff and adds it to the struck target.
 */
using UnityEngine;

public class PoisonItemEffect : AEffect
{
    [Range(0,100)]
    public float chancePercent;
    public BaseBuff poisonBuffPre;
    public PropertyEntity buffProperty;
    public HurtType hurtType;
    public float buffTime;
    public float buffDamageInterval;
    public int continueDamage;

    protected override void OnSetCha(BaseCharactor charactor)
    {
        base.OnSetCha(charactor);
        charactor.AddOnAfterAttackEvent(OnAfterAttack);
    }

    private void OnAfterAttack(HurtData hd)
    {
        if(!hd.miss && hd.fromType == HurtFromType.ChaSkill && Random.Range(0f,100f) < this.chancePercent)
        {
            AddBuff(hd.to);
        }
    }

    private bool IsKaitoMulAttackSkill(HurtData hd)
    {
        if(hd.properties.ContainsKey("skill") && hd.properties["skill"] is KaitoMulAttackSkill)
        {
            return true;
        }
        return false;
    }

    private void AddBuff(BaseCharactor target)
    {
        BaseBuff buffTemp = GameObject.Instantiate(poisonBuffPre);
        // A buffTime of 0 or less keeps the prefab's own duration.
        if(buffTime > 0) buffTemp.timeLength = buffTime;
        buffTemp.isContinue = true;
        // The buff is set up as continuous: continueDamage of hurtType every buffDamageInterval
        // seconds, carrying buffProperty, and flagged to destroy itself once finished.
        buffTemp.continueAmount = continueDamage;
        buffTemp.continueAmountType = hurtType;
        buffTemp.property = this.buffProperty;
        buffTemp.destrotyAfterFinished = true;
        buffTemp.interval = buffDamageInterval;
        target.buffManager.AddBuff(buffTemp);
    }
}
