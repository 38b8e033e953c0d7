/*
 * Sends a bullet along the path of its CureFollow component, from the owner's shoot point to a
 * point on the target chosen by hitPosition. Awake wires CureFollow's arrival callbacks to
 * OnArrive and OnFinishDirectMove, so Fire must come after Awake, with owner and target set. If
 * the target is still alive on arrival, the bullet snaps to the hit point, hits, and is removed
 * after stayTime. Otherwise CureFollow is told to DirectMoveTo. When that move finishes, the
 * bullet lands, plays its ground sound and is destroyed after triggerTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SimpleBullet : BaseBullet
{

    public Animator ani;
    public string triggerName;

    [Tooltip("当击中时是否触发动画")]
    public bool triggerOnHit = false;

    [Tooltip("当未击中到达地面时是否随机角度")]
    public bool randAngleOnArrive = false;
    public float triggerTime = 0.2f;

    [Tooltip("最大随机角度")]
    public float maxRandAngle = 12.0f;

    private CureFollow cureMove;
    void Awake()
    {
        cureMove = GetComponent<CureFollow>();
        cureMove.OnArriveDestinationEvent = OnArrive;
        cureMove.OnFinishDirectMoveEvent = OnFinishDirectMove;
    }



    public override void Fire()
    {
        base.Fire();
        if (ani != null)
        {
            ani.SetBool(triggerName, false);
        }
        cureMove.fromP = owner.bodyRoot.shootPoint.transform.position;
        cureMove.toOffSet = attackPointOffSet;
        if (hitPosition == PositionType.Top)
        {
            cureMove.toP = target.headPoint.position;
            cureMove.target = target.headPoint;
        }
        else if (hitPosition == PositionType.Middle)
        {
            cureMove.toP = target.middlePoint.position;
            cureMove.target = target.middlePoint;
        }
        else
        {
            cureMove.toP = target.transform.position;
            cureMove.target = target.transform;
        }
        cureMove.StartMove();


        if (GlobalSoundManager.instance != null)
        {
            SoundData sd = null;
            if (beginSounds.Length > 0)
            {
                // One begin sound is picked at random; with none set, PlaySound gets null.
                sd = beginSounds[Random.Range(0, beginSounds.Length)];
            }
            GlobalSoundManager.instance.PlaySound(sd);
        }
    }

    public void OnFinishDirectMove()
    {
        if (ani != null)
        {
            ani.SetBool(triggerName, true);
        }

        if (randAngleOnArrive)
        {
            Vector3 euler = transform.eulerAngles;
            // With maxRandAngle 12, the z rotation changes by up to 12 degrees either way, and the
            // position shifts by up to 0.1 in x and 0.07 in y.
            euler.z = euler.z + Random.Range(-maxRandAngle, maxRandAngle);
            transform.eulerAngles = euler;
            Vector3 pos = transform.position;
            pos += new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(-0.07f, 0.07f), 0);
            pos.z = pos.y;
            transform.position = pos;
        }

        if (GlobalSoundManager.instance != null)
        {
            SoundData sd = null;
            if (hitBgSounds.Length > 0)
            {
                sd = hitBgSounds[Random.Range(0, hitBgSounds.Length)];
            }
            GlobalSoundManager.instance.PlaySound(sd);
        }
        // This path ends with Destroy rather than RemoveSelf, so OnRemoveEventProxy is not
        // consulted for a bullet that missed.
        StartCoroutine(AfterTrigger());
    }

    public void OnArrive()
    {
        if (owner != null && target != null && !target.dead)
        {
            if (hitPosition == PositionType.Top)
            {
                // Snaps onto the chosen point on the target before OnHit runs.
                transform.position = target.headPoint.position;
            }
            else if (hitPosition == PositionType.Middle)
            {
                transform.position = target.middlePoint.position;
            }
            else
            {
                transform.position = target.transform.position;
            }

            if (triggerOnHit && ani != null)
            {
                ani.SetBool(triggerName, true);
            }
            OnHit();
            RemoveSelf();
        }
        else
        {
            // A dead or missing target turns the arrival into a miss: CureFollow carries on with
            // its direct move, whose finish callback was wired to OnFinishDirectMove in Awake.
            cureMove.DirectMoveTo();
        }
    }

    IEnumerator AfterTrigger()
    {
        yield return new WaitForSeconds(triggerTime);
        Destroy(gameObject);
    }
}
