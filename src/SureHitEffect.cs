/*
 * Makes the character's normal attacks always hit by setting sureHit as each attack begins, and
 * removes that hook when destroyed.
 */
using UnityEngine;

public class SureHitEffect : AEffect
{

    protected override void OnSetCha(BaseCharactor charactor)
    {
        base.OnSetCha(charactor);
        charactor.AddOnBeginAttackEvent(OnBeginAttackEvent);
    }

    private void OnBeginAttackEvent(HurtData hd)
    {
        // Only normal attacks are marked; effect damage is left as it is.
        if(hd.fromType == HurtFromType.NormalAttack)
        {
            hd.sureHit = true;
        }
    }


    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (this.cha != null)
        {
            this.cha.RemoveOnBeginAttackEvent(this.OnBeginAttackEvent);
        }
    }


}
