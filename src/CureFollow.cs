/*
 * Flies this object along a parabolic arc from fromP to toP plus toOffSet. StartMove, called
 * directly or triggered by setting enableMove, picks a peak height and flight time, solves a start
 * velocity and gravity that land the arc on the destination, and starts the DoMove coroutine,
 * which calls ContinueMove at each frame end. ContinueMove re-aims from the current position,
 * blends z by x progress, tilts and mirrors the object, and at the end fires
 * OnArriveDestinationEvent or a short straight drift through DirectMoveTo.
 */
using UnityEngine;
using System;
using System.Collections;

public class CureFollow : MonoBehaviour {

	public Vector3 fromP;
	public Vector3 toP;
	public Transform target;
    [Tooltip("重力加速度")]
    public float g = -10;
    [Tooltip("高度峰值与X轴差值成正比，该值为比值")]
    public float hFactor = 1;
    [Tooltip("高度峰值最大值")]
    public float maxH;
    [Tooltip("高度峰值最小值")]
    public float minH;
    [Tooltip("每单位长度飞行的时间")]
    public float tFactor = 1;
    [Tooltip("最小飞行距离,如果计算出来的x轴差值小于该值，则以该值模拟飞行")]
    public float minDis;
    [Tooltip("最小飞行时间,如果计算出来的模拟时间小于该值，则以该值模拟飞行")]
    public float minT;
    public bool enableMove;

    public Action OnArriveDestinationEvent;

    public Action OnFinishDirectMoveEvent;

    Vector2 startSpeed;
    float speedY = 1;

    Vector3 tempV;
    Vector3 tempAngle;
    Vector3 tempScale = new Vector3(1, 1, 1);
    Vector2 velocity;
    float startTime;
    float t;


    Vector3 _toOffSet;
    public Vector3 toOffSet
    {
        get { return _toOffSet; }
        set { _toOffSet = value; }
    }

    /// <summary>
    /// Reading this has side effects: when target lies within about 0.32 units of toP in x and y,
    /// toP snaps to it; otherwise _targetTrans is set, and since this class never clears that flag,
    /// every later arrival goes to DirectMoveTo instead of OnArriveDestinationEvent.
    /// </summary>
    Vector3 realToPoint
    {
        get
        {
            if (target != null)
            {
                if (Vector2.SqrMagnitude(toP - target.position) < 0.1f)
                {
                    toP = target.position;
                }
                else
                {
                    _targetTrans = true;
                }
            }
            return toP + toOffSet;
        }
    }

    bool _targetTrans;

    void Update()
    {
        if (enableMove)
        {
            StartMove();
            enableMove = false;
        }
    }

    public void StartMove()
    {
        startTime = Time.time;
        float d = Vector2.SqrMagnitude(fromP - realToPoint);
        // On a near-zero distance the branch below is skipped, so the previous t (raised to at
        // least minT) and the previous speedY are reused.
        t = Mathf.Max(minT, t);
        if (d < 0.001f)
        {
        }
        else
        {
            // Example: dx 6, dy 2, minDis 2, hFactor 1, minH 1, maxH 3, tFactor 0.5 gives h = 4
            // clamped to 3, plus the 2-unit climb makes 5, then t = (6 + 2 + 5) * 0.5 = 6.5 and
            // speedY = 10 / 6.5 ≈ 1.54.
            float h = minH;
            float dx = Mathf.Abs(fromP.x - realToPoint.x);
            if (dx > minDis)
            {
                h = (dx - minDis) * hFactor;
                h = Mathf.Max(h, minH);
                h = Mathf.Min(h, maxH);
            }
            if (realToPoint.y > fromP.y)
                h = realToPoint.y - fromP.y + h;
            t = (Mathf.Abs(realToPoint.x - fromP.x) + Mathf.Abs(realToPoint.y - fromP.y) + h) * tFactor;
            t = Mathf.Max(minT, t);
            speedY = 2 * h / t;
        }
        startSpeed.x = (realToPoint.x - fromP.x) / t;
        startSpeed.y = speedY;
        // Replaces the inspector value of g with the one solving dy = vy*t + g*t²/2; in the
        // example g = (2 - 10) * 2 / 42.25 ≈ -0.38.
        g = (realToPoint.y - fromP.y - speedY * t) * 2 / (t * t);
        tempV = fromP;
        StopMove();
        transform.position = fromP;
        velocity = startSpeed;
            
        // The string overload is needed so that StopCoroutine("DoMove") can stop this run when
        // StartMove is called again.
        if (ContinueMove())
            StartCoroutine("DoMove");
    }

    public void DirectMoveTo()
    {
        StartCoroutine(DirectMoveToIEnumerator());
    }

    IEnumerator DirectMoveToIEnumerator()
    {
        yield return new WaitForEndOfFrame();
        float startTime = Time.time;
        float totalDis = 0;
        Vector3 tempPos;
        // Drifts along the last velocity for at most 0.1 s or until about 0.4 units are covered,
        // then copies y into z before firing OnFinishDirectMoveEvent.
        while (startTime + 0.1f >= Time.time && totalDis <= 0.4f)
        {
            tempPos = velocity * Time.deltaTime;
            totalDis += tempPos.magnitude;
            transform.position += tempPos;
            yield return new WaitForEndOfFrame();
        }
        tempPos = transform.position;
        tempPos.z = tempPos.y;
        transform.position = tempPos;
        if (OnFinishDirectMoveEvent != null)
            OnFinishDirectMoveEvent();
    }

    public void StopMove()
    {
        StopCoroutine("DoMove");
    }

    IEnumerator DoMove()
    {
        yield return new WaitForEndOfFrame();
        while (true)
        {
            if (ContinueMove())
                yield return new WaitForEndOfFrame();
            else
                break;
        }
    }

    bool ContinueMove()
    {
        float deltaZ = realToPoint.z - fromP.z;
        // z follows the fraction of the x span already covered; with almost no x span the whole z
        // difference is applied at once.
        if (Mathf.Abs(realToPoint.x - fromP.x) > 0.0001f)
            deltaZ *= (tempV.x - fromP.x) / (realToPoint.x - fromP.x);
        tempV.z = fromP.z + deltaZ;
        transform.position = tempV;
        float time = t - (Time.time - startTime);
        // Arrival is either running out of time, or having passed the destination in x while
        // falling and at or below its height.
        if (time <= 0 || ((realToPoint.x - transform.position.x) * velocity.x < 0 && velocity.y < 0 && transform.position.y <= realToPoint.y))
        {
            if (_targetTrans == false && OnArriveDestinationEvent != null)
            {
                OnArriveDestinationEvent();
            }
            else
            {
                DirectMoveTo();
            }
            return false;
        }

        if (time > 0.01f)
        {
            // Re-solves the velocity that reaches the destination in the remaining time under g,
            // absorbing drift from frame steps; in the last 0.01 s it falls back to the
            // closed-form start velocity so it never divides by a tiny time.
            velocity.y = ((realToPoint.y - transform.position.y) - 0.5f * g * time * time) / time;
            velocity.x = (realToPoint.x - transform.position.x) / time;
        }
        else
        {
            velocity.y = startSpeed.y + g * (Time.time - startTime);
            velocity.x = startSpeed.x;
        }
        tempV.x += velocity.x * Time.deltaTime;
        tempV.y += velocity.y * Time.deltaTime;
        // Points forward at the next position and reuses that pitch as a z roll; leftward flights
        // flip scale.x and the sign of the roll.
        transform.LookAt(tempV);
        tempAngle.y = 0;
        if (startSpeed.x < 0)
        {
            tempAngle.z = transform.eulerAngles.x;
            tempScale.x = -1;
        }
        else
        {
            tempAngle.z = -transform.eulerAngles.x;
            tempScale.x = 1;
        }
        transform.eulerAngles = tempAngle;
        transform.localScale = tempScale;
        return true;
    }
}
