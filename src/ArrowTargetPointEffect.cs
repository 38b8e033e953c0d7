/*
 * A target marker whose animation event calls OnFinish, which reports the marker's world position
 * to a listener and then destroys the object after removeDelay seconds.
 */
using UnityEngine;
using System;

public class ArrowTargetPointEffect : MonoBehaviour
{

    /// <summary>
    /// 在动画刻度回调事件中调用该函数
    /// </summary>
    public Action<Vector3> OnFinishEvent;

    /// <summary>
    /// 动画快慢程度
    /// </summary>
    public float aniSpeed = 1;
    public float removeDelay = 0.5f;//删除对象的延迟

    public Animator ani;

    /// <summary>
    /// The animator speed is applied once here, so changing aniSpeed later has no effect on a
    /// running marker.
    /// </summary>
    void Start()
    {
        if (ani != null)
        {
            ani.speed = aniSpeed;
        }
    }

    void OnFinish()
    {
        if (OnFinishEvent != null)
        {
            OnFinishEvent(transform.position);
        }
        Invoke("RemoveSelf", removeDelay);
    }

    void RemoveSelf()
    {
        Destroy(gameObject);
    }
}
