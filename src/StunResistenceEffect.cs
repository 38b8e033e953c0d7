/*
 * Shortens every stun applied to the character by decreasePercent; at 50 a 4-second stun lasts 2,
 * and at 100 it lasts 0.
 */
using UnityEngine;

public class StunResistenceEffect : AEffect
{

    [Range(0, 100)]
    public float decreasePercent = 50;

    protected override void OnSetCha(BaseCharactor charactor)
    {
        base.OnSetCha(charactor);
        cha.AddOnAddBuffEvent(OnAddBuff);
    }

    private void OnAddBuff(BaseBuff buff)
    {
        if(buff is StunBuff)
        {
            buff.timeLength *= (1 - decreasePercent / 100);
        }
    }
}
