/*
 * Reborn fires the animator trigger. After rebornTime seconds it calls OnFinishRebornEvent, if one
 * is set, and destroys its own object.
 */
using UnityEngine;
using System;

public class RebornEFX : MonoBehaviour
{
    public Action OnFinishRebornEvent;

    public Animator ani;

    public string aniRebornParam = "reborn";

    public float rebornTime = 1f;

    public void Reborn()
    {
        ani.SetTrigger(aniRebornParam);
        // Invoke looks the method up by this name string, so renaming FinishReborn stops the
        // finish from running.
        Invoke("FinishReborn", rebornTime);
    }

    private void FinishReborn()
    {
        if (OnFinishRebornEvent != null)
        {
            OnFinishRebornEvent();
        }
        Destroy(gameObject);
    }
}
