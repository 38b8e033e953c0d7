/*
 * Flies the bullet in a straight line at constant speed toward the target's hit point, re-aiming
 * every frame while the target exists, then hits and removes itself. Travel is measured only in x
 * and y. The z value is blended from the starting depth to the target's depth over the time the
 * first distance would take.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DirectMoveBullet : BaseBullet
{

    public Animator ani;

    private Vector3 _targetPos;
    public float speed = 2;

    public string hitAniTriggerParam = "hit";


    public override void Fire()
    {
        base.Fire();
        if (ani != null)
        {
            // Cleared on each fire; OnArrive sets it when the hit lands.
            ani.SetBool(hitAniTriggerParam, false);
        }
        StartCoroutine(DoMove());
    }


    IEnumerator DoMove()
    {
        _targetPos = GetHitPoint(target);
        float originalZ = transform.position.z;
        float targetZ = target.transform.position.z;
        Vector2 direction = _targetPos - transform.position;
        float disSqr = direction.x * direction.x + direction.y * direction.y;
        float startTime = Time.time;
        float totalT = direction.magnitude / speed;
        // The floor keeps the z blend from dividing by zero when the bullet starts on the hit
        // point.
        if (totalT < 0.001f) totalT = 0.001f;
        Vector3 scale = Vector3.one;
        // Stops once the remaining 2D distance is within one frame's step; with speed 2 and
        // deltaTime 0.02 that step is 0.04 units.
        while (disSqr > speed * Time.deltaTime * (speed * Time.deltaTime))
        {

            if (direction.x < 0)
            {
                scale.x = -1;
            }
            else
            {
                scale.x = 1;
            }
            transform.localScale = scale;

            Vector3 pos = transform.position + (Vector3)direction.normalized * speed * Time.deltaTime;
            float t = Time.time - startTime;
            if (target != null)
            {
                targetZ = target.transform.position.z;
            }
            // Example: originalZ 0, targetZ 10, totalT 2 and one second elapsed give z = 5.
            pos.z = (targetZ - originalZ) * t / totalT + originalZ;
            transform.position = pos;
            yield return new WaitForEndOfFrame();
            if (target != null)
            {
                _targetPos = GetHitPoint(target);
            }
            direction = _targetPos - transform.position;
            disSqr = direction.x * direction.x + direction.y * direction.y;
        }
        OnArrive();
    }

    void OnArrive()
    {
        OnHit();
        if (ani != null)
        {
            ani.SetBool(hitAniTriggerParam, true);
        }
        RemoveSelf();
    }
}
