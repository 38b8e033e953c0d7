/*
 * Base for effect behaviours that fill a HurtData with this effect, its hurt type and an Effect
 * source. HurtDataWrapper may adjust the HurtData before it is calculated and applied.
 */
using UnityEngine;
using System;

public abstract class AbstractEffectBehavior : GameVedioBehaviour {
	private Effect _effect;
	public Effect effect
	{
		set{ _effect = value;}
		get{ return _effect;}
	}

	public Action<HurtData> HurtDataWrapper;

	protected virtual HurtData DoHurtData(HurtData hd)
	{
		hd.effect = this.effect;
		if(this.effect!=null)
		{
			hd.hurtType = this.effect.hurtType;
		}
		hd.fromType = HurtFromType.Effect;
		// The wrapper runs before CalculateHurtData, so its changes feed into the calculation.
		if(this.HurtDataWrapper!=null)
		{
			this.HurtDataWrapper(hd);
		}
		hd = CharactorUtil.CalculateHurtData(hd);
		CharactorUtil.Hurt(hd);
		return hd;
	}
}
