/*
 * Shortens both IceFrozenBuff and IceSlowDownBuff durations on the wearer by decreasePercent as
 * each buff is added; 50 turns 4 s into 2 s.
 */
using UnityEngine;

public class IceResistanceEffect : AEffect 
{
    [Range(0, 100)]
    public float decreasePercent = 50;
	protected override void OnSetCha (BaseCharactor charactor)
	{
		base.OnSetCha (charactor);
		cha.AddOnAddBuffEvent (OnAddBuff);
	}

    private void OnAddBuff(BaseBuff buff)
    {
        if(buff is IceFrozenBuff || buff is IceSlowDownBuff)
        {
            buff.timeLength *= (1f - decreasePercent / 100f);
        }
    }
}
