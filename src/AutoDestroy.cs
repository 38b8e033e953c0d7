/*
 * Removes its GameObject a set time after Start, on a timer scheduled with Invoke. When the timer
 * fires it plays a fade-out sound and then takes one of three paths. With playDieAni set and a
 * BaseCharactor present, it hands death to the character's controller; with no fade-out effect
 * prefab, it destroys the object at once; otherwise it spawns the effect and destroys the object
 * only when that effect reports it has finished. The dValue flag, set in OnDestroy, keeps that
 * late callback from destroying an object that is already gone.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour {
    public float time;
    bool dValue;
    //销毁挂上的淡入特效
    public NormalEffect fadeoutEffectPre;
    public SoundData fadeOutSound;
    [HideInInspector]
    public bool playDieAni;//销毁时是否播放死亡动画
    float _startTime;
    public void Start()
    {
        Invoke("RemoveSelf", time);
        _startTime = Time.time;
    }

    public float LeftTime {
        get
        {
            // Seconds left until removal; this goes negative once the time has passed, e.g. time 5
            // with 6 seconds elapsed gives -1.
            return time - (Time.time - _startTime);
        }
    }

    void RemoveSelf()
    {
        GlobalSoundManager.instance.PlaySound(fadeOutSound);
        if (playDieAni)
        {
            BaseCharactor bc = GetComponent<BaseCharactor>();
            if (bc != null)
            {            
                // On this path the object is not destroyed here: the controller's Die takes over,
                // and notDrop is set before it runs.
                bc.notDrop = true;
                bc.controller.Die();
                return;
            }
        }

        if (fadeoutEffectPre == null)
        {
            CancelInvoke();
            Destroy(this.gameObject);
        }
        else
        {
            NormalEffect ne = Instantiate(fadeoutEffectPre);
            Vector3 position = transform.position;
            //如果是角色上挂的特效，把播放的特效放到角色的指定位置上
            BaseCharactor bc = GetComponent<BaseCharactor>();
            if (bc != null)
            {
                // The effect is raised by the local height of the character's middle or head
                // anchor; any other position type keeps the object's own position.
                if (fadeoutEffectPre.posType == EffectPosType.Middle)
                {
                    position +=  new Vector3(0, bc.middlePoint.transform.localPosition.y);
                }
                else if (fadeoutEffectPre.posType == EffectPosType.Top)
                {
                    position += new Vector3(0, bc.headPoint.transform.localPosition.y);
                }
            }
            ne.transform.position = position;
            // Destruction waits for this callback, so the object outlives its timer while the
            // effect plays.
            ne.SetOnFinishEvent(OnFinishEffect);
            if (ne.aniEvent != null)
            {
                ne.aniEvent.autoDestrory = true;
            }
            ne.Active();
        }
    }

    void OnFinishEffect(NormalEffect effect)
    {
        if (!dValue)
        {
            Destroy(this.gameObject);
        }
    }
    
    void OnDestroy()
    {
        dValue = true;
    }
}
