/*
 * Shortens each IceSlowDownBuff added to the wearer by decreasePercent; at 100, the slow's
 * timeLength becomes 0.
 */
using UnityEngine;

public class IceSlowResistanceEffect : AEffect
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
        if (buff is IceSlowDownBuff)
        {
            buff.timeLength *= (1f - decreasePercent / 100f);
        }
    }
}
