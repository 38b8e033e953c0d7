using UnityEngine;
using System.Collections;

/// <summary>
/// A temporary mirror copy of a character. Birth slides it to a target point with its BaseCharactor
/// disabled, shakes it, then enables it. Start schedules Die after lifeTime seconds; Die shakes it,
/// plays the fade-out sound, and removes it either at once or when the fade-out effect finishes.
/// </summary>
public class Mirror : MonoBehaviour {
    public float lifeTime;

    private BaseCharactor _cha;

    private float _startTime;

    private float _speed = 4;

    private float _shakeTime = 0.2f;

    public NormalEffect fadeoutEffectPre;

    public SoundData fadeOutSound;

    public void Start()
    {
        // Die is queued with Invoke, so RemoveSelf must cancel it if the mirror is removed early.
        Invoke("Die", lifeTime);
        _startTime = Time.time;
    }

    /// <summary>
    /// Seconds left before Die is invoked; it goes negative after lifeTime has passed.
    /// </summary>
    public float LeftTime { get { return lifeTime - (Time.time - _startTime); } }

    public void Birth(Vector2 to)
    {
        // _cha is assigned only here, so Die relies on Birth having run first.
        _cha = GetComponent<BaseCharactor>();
        _cha.enableCharactor = false;
        StartCoroutine(DoBirth(to));
    }

    IEnumerator DoBirth(Vector2 to)
    {
        Vector2 direction = to - (Vector2)transform.position;
        float dis = direction.magnitude;
        // Moves at _speed units per second: with deltaTime 0.02 each step is 0.08.
        float moveDis = _speed * Time.deltaTime;
        // Stops once the remaining distance is within one step, without snapping exactly onto the
        // target.
        while ( dis > moveDis)
        {
            Vector3 pos = (Vector2)transform.position + direction / dis * moveDis;
            // Copies y into z, which keeps lower positions in front.
            pos.z = pos.y;
            transform.position = pos;
            direction = to - (Vector2)transform.position;
            dis = direction.magnitude;
            moveDis = _speed * Time.deltaTime;            
            yield return new WaitForEndOfFrame();
        }
        _cha.Shake(_shakeTime) ;
        yield return new WaitForSeconds(_shakeTime);
        _cha.enableCharactor = true;
    }

    void OnFinishOutEffect(NormalEffect effect)
    {
        RemoveSelf();
    }

    void Die()
    {
        // A mirror that has already died is left alone.
        if (!_cha.dead)
        {
            StartCoroutine(DoDie());
        }
    }

    IEnumerator DoDie()
    {
        _cha.Shake(_shakeTime);
        GlobalSoundManager.instance.PlaySound(fadeOutSound);
        yield return new WaitForSeconds(_shakeTime);
        if(fadeoutEffectPre == null){
            RemoveSelf();
        }
        else
        {
            NormalEffect effect = GameObject.Instantiate<NormalEffect>(fadeoutEffectPre);
            Vector3 effectPos = transform.position;
            BaseCharactor cha = GetComponent<BaseCharactor>();
            if (cha != null)
            {
                if (fadeoutEffectPre.posType == EffectPosType.Middle)
                {
                    // Lifts the effect to the middle point's local height when the prefab asks for
                    // the middle position, or to the head point's height for the top position.
                    effectPos += new Vector3(0, cha.middlePoint.transform.localPosition.y);
                }
                else if (fadeoutEffectPre.posType == EffectPosType.Top)
                {
                    effectPos += new Vector3(0, cha.headPoint.transform.localPosition.y);
                }
            }
            effect.transform.position = effectPos;
            // The mirror is destroyed only after the effect reports it has finished.
            effect.SetOnFinishEvent(OnFinishOutEffect);
            if (effect.aniEvent != null)
            {
                effect.aniEvent.autoDestrory = true;
            }
            effect.Active();
          
        }
    }

    /// <summary>
    /// CancelInvoke stops a still-pending Die call before the object is destroyed.
    /// </summary>
    void RemoveSelf()
    {
        CancelInvoke();
        GameObject.Destroy(gameObject);
    }
}
