/*
 * A timed hell-fire area that plays its animation, collects hits reported by its child probes,
 * forwards each new target to OnHitEvent, and destroys itself lifeTime seconds after Active.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewtonHellFireEffect : MonoBehaviour
{
    public Animator ani;

    public CampType camp;
    

    public float lifeTime;


    public bool superPosition;

    private List<BaseCharactor> targets = new List<BaseCharactor>();

    public Action<BaseCharactor> OnHitEvent;
    public void Active()
    {
        ani.SetTrigger("hell_fire");

        Invoke("RemoveSelf",lifeTime);
    }

    public void OnHit(BaseCharactor target)
    {
        if (superPosition || !targets.Contains(target))
        {
            // Whatever superPosition holds, this inner check lets each target through once, so
            // OnHitEvent fires at most once per target per effect.
            if (!targets.Contains(target))
            {
                targets.Add(target);
                if (OnHitEvent != null)
                {
                    OnHitEvent(target);
                }
            }    
        }
    }

    public void RemoveSelf()
    {
        Destroy(gameObject);
    }


}
