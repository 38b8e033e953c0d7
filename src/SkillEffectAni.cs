/*
 * A one-shot effect. Active optionally shakes the main camera and fires the animator trigger,
 * called either from Start when autoActive is set or by a caller.
 */
using UnityEngine;

public class SkillEffectAni : MonoBehaviour
{

    public Animator ani;
    public string aniTriggerParam;//触发参数

    public bool autoActive;//自动触发
    public bool shakeMainCamera;//抖动主摄像机
    public CameraShakeType shakeType;

    void Start()
    {
        if (autoActive)
        {
            Active();
        }
    }

    public void Active()
    {
        if (shakeMainCamera && MainCameraUtil.instance != null)
        {
            MainCameraUtil.instance.Shake(shakeType);
        }
        ani.SetTrigger(aniTriggerParam);
    }

    public void Remove(float delayTime)
    {
        // Destruction is delayed by delayTime seconds through Invoke.
        Invoke("RemoveSelf", delayTime);
    }

    void RemoveSelf()
    {
        Destroy(gameObject);
    }
}
