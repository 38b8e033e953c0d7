/*
 * Marks the owning character as the hurt source, then runs the base effect hurt pipeline.
 */
using UnityEngine;

public abstract class AbstractChaEffectBehavior : AbstractEffectBehavior{
	public BaseCharactor cha { get; set;}
	protected override HurtData DoHurtData (HurtData hd)
	{
		hd.from = this.cha;
		return base.DoHurtData (hd);
	}
}
