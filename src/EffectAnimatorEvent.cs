/*
 * Passes an animation's finish to a callback with the linked NormalEffect, then, when autoDestrory
 * is set, removes it after afterFinishStayTime seconds.
 */
using UnityEngine;
using System;

public class EffectAnimatorEvent : MonoBehaviour {
	public Action<NormalEffect> OnFinishEvent;
	public NormalEffect effect;//哪个动画信息
	public bool autoDestrory;
	public float afterFinishStayTime;
	public void OnFinish()
    {
		// The callback runs before the removal is scheduled, so it can still read the effect.
		if(this.OnFinishEvent!=null)
        {
			this.OnFinishEvent(this.effect);
        }
		if(this.autoDestrory)
        {
			Invoke("RemoveSelf",this.afterFinishStayTime);
        }
    }

	/// <summary>
	/// Replaces any earlier callback instead of adding to it.
	/// </summary>
	public void SetOnFinishEvent(Action<NormalEffect> OnFinish)
    {
		this.OnFinishEvent = OnFinish;
    }

	/// <summary>
	/// Destroys the linked effect's whole object when one is set, otherwise only this object.
	/// </summary>
	public void RemoveSelf()
    {
		if(this.effect!=null)
        {
			GameObject.Destroy(this.effect.gameObject);
        }
		else
        {
			GameObject.Destroy(this.gameObject);
		}
    }
}
