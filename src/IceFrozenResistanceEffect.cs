/*
 * Shortens each IceFrozenBuff added to the wearer by decreasePercent: at 50 percent, a 4 s freeze
 * lasts 2 s.
 */
using UnityEngine;

public class IceFrozenResistanceEffect : AEffect
{
    [Range(0,100)]
    public float decreasePercent = 50;
	protected override void OnSetCha (BaseCharactor charactor)
	{
		base.OnSetCha (charactor);
		cha.AddOnAddBuffEvent (OnAddBuff);
	}

    private void OnAddBuff(BaseBuff buff)
    {
        if(buff is IceFrozenBuff)
        {
            buff.timeLength *= (1f - decreasePercent / 100f);
        }
    }
}
