/*
 * Visual effect component that plays its sound, fires its animator trigger and can destroy itself
 * after a delay. Timed work uses Unity Invoke. SetCallBackFun cancels every pending Invoke,
 * including a scheduled RemoveSelf, so it must run before Active, as the pool's Show methods do.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NormalEffect : MonoBehaviour
{
    public SoundData sound;//音效

    public EffectAnimatorEvent aniEvent;

    public bool aniIsAutoPlay;
    public Animator ani;//特效动画
    public string triggerName;

    public EffectPosType posType;

    [Tooltip("是否在激活后在lifetime秒后自动删除")]
    public bool autoDestroy;
    public float lifeTime;

    private Action<NormalEffect> callBackFun;

    public Dictionary<String, object> properties = new Dictionary<string, object>();

    /// <summary>
    /// 激活特效
    /// </summary>
    public void Active()
    {
        GlobalSoundManager.instance.PlaySound(sound);
        if (ani != null && !aniIsAutoPlay)
        {
            // Resetting first clears a trigger still pending from an earlier activation, so the
            // animation starts once.
            ani.ResetTrigger(triggerName);
            ani.SetTrigger(triggerName);
        }

        if (autoDestroy)
        {
            SetDestroyDelay(lifeTime);
        }
    }

    public void SetOnFinishEvent(Action<NormalEffect> onFinish)
    {
        if (aniEvent != null)
        {
            aniEvent.SetOnFinishEvent(onFinish);
        }
    }

    public void SetCallBackFun(Action<NormalEffect> callBack, float time)
    {
        callBackFun = callBack;
        CancelInvoke();
        Invoke("DoCallBackFun", time);
    }

    private void DoCallBackFun()
    {
        callBackFun(this);
    }

    public void SetDestroyDelay(float time)
    {
        Invoke("RemoveSelf", time);
    }

    public void RemoveSelf()
    {
        GameObject.Destroy(gameObject);
    }

    private void OnDestroy()
    {
        // Cancels pending callbacks so none of them runs on a destroyed object.
        CancelInvoke();
    }

}
