/*
 * Moves the object from fromP to toP along a parabola under vertical acceleration g. StartMove
 * derives the flight time and launch velocity, then restarts the DoMove coroutine. Each frame,
 * DoMove samples the curve from the time elapsed since startTime and turns the object to follow
 * it. Once toP is reached horizontally, OnArriveDestinationEvent fires and the coroutine stops.
 */
using System;
using System.Collections;
using UnityEngine;

[AddComponentMenu("Mini/Util/MiniCureMove")]
public class MiniCureMove : MonoBehaviour
{

    public Vector3 fromP;
    public Vector3 toP;
    public float speed = 10;
    public float g = -10;
    public bool enableMove;//用于inspector调试
    public Action OnArriveDestinationEvent;

    private Vector2 startSpee;
    private float journeyTime;
    private Vector3 tempV;
    private Vector3 tempAngle;
    private Vector3 tempScale = new Vector3(1, 1, 1);
    private float startTime;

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

        float length = Vector3.Distance(fromP, toP);
        if (length >= 0.01f)
        {
            journeyTime = length / speed;
        }

        startSpee.x = (toP.x - fromP.x) / journeyTime;
        // Chosen so that y(T) = toP.y for y(t) = fromP.y + vy*t + 0.5*g*t*t. Example: fromP (0,0),
        // toP (10,0), speed 10 and g -10 give T = 1, vx = 10 and vy = 5, with a peak of y = 1.25
        // at t = 0.5.
        startSpee.y = ((toP.y - fromP.y) - 0.5f * g * journeyTime * journeyTime) / journeyTime;

        tempV = fromP;

        StopMove();
        StartCoroutine("DoMove");
    }

    public void StopMove()
    {
        StopCoroutine("DoMove");
    }

    IEnumerator DoMove()
    {
        yield return new WaitForEndOfFrame();

        transform.position = fromP;

        while (true)
        {
            // True only while toP still lies ahead in the direction of horizontal travel; equal x
            // coordinates make vx zero, which ends the move on the first check.
            if ((toP.x - transform.position.x) * startSpee.x > 0)
            {
                transform.position = tempV;
                tempV.x = startSpee.x * (Time.time - startTime) + fromP.x;
                tempV.y = startSpee.y * (Time.time - startTime) + 0.5f * g * (Time.time - startTime) * (Time.time - startTime) + fromP.y;
                transform.LookAt(tempV);

                //rotate animation start
                tempAngle.y = 0;

                // LookAt's pitch becomes a z roll; when moving left, the sign flips and the x
                // scale is mirrored.
                if (startSpee.x < 0)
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
                //rotate animation end
                yield return new WaitForEndOfFrame();
            }
            else
            {
                if (OnArriveDestinationEvent != null)
                	OnArriveDestinationEvent();
                break;
            }
        }
    }
}
