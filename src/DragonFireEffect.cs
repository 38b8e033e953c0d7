/*
 * Moves a fire effect across the top of the screen from right to left on a dipping path, then
 * destroys it on arrival. Start and end are fixed screen positions converted to world space
 * through the main camera. moveTime computes the same duration DoMove uses, so callers can time
 * other effects to it. OnArriveEvent fires just before the object is destroyed.
 */
using UnityEngine;
using System.Collections;
using System;

public class DragonFireEffect : RectSize
{
    [Tooltip("离地面的高度")]
    public float xSpeed;
    public float downSpeed;

    public Action OnArriveEvent;
	
    public void Move()
	{
        this.StartCoroutine(this.DoMove());
	}

    IEnumerator DoMove()
    {
        float startTime = Time.time;
        Vector3 startPos = this.GetStartPos();
        Vector3 endPos = this.GetEndPos();
        Vector3 pos = startPos;
        this.transform.position = pos;
        float totalTime = (startPos.x - endPos.x) / this.xSpeed;
        // aY makes the vertical path return to the start height at totalTime. With downSpeed 2 and
        // totalTime 4, aY is 1. The lowest point then comes at t = 2, 2 below the start, and y is
        // back at the start at t = 4.
        float aY = 2 * this.downSpeed / totalTime;

        yield return new WaitForEndOfFrame();
        while (pos.x > endPos.x)
        {
            float delTime = Time.time - startTime;
            pos.x = -delTime * this.xSpeed + startPos.x;
            pos.y = -this.downSpeed * delTime + 0.5f * aY * delTime * delTime + startPos.y;
            // z tracks y plus offset.y, matching how GetStartPos and GetEndPos set z.
            pos.z = pos.y + this.offset.y;

            this.transform.position = pos;

            yield return new WaitForEndOfFrame();
        }
        if (this.OnArriveEvent != null)
        {
            this.OnArriveEvent();
        }
        Destroy(this.gameObject);
    }

    Vector3 GetStartPos()
    {
        Vector2 startPos = new Vector2(Screen.width + 600f, Screen.height + 400f);
        Vector3 convertStartPoint = Camera.main.ScreenToWorldPoint(startPos);
        convertStartPoint.z = convertStartPoint.y + this.offset.y;

        return convertStartPoint;
    }

    Vector3 GetEndPos()
    {
        Vector2 endPos = new Vector2(0, Screen.height + 400f);
        Vector3 convertEndPoint = Camera.main.ScreenToWorldPoint(endPos);
        convertEndPoint.z = convertEndPoint.y + this.offset.y;

        return convertEndPoint;
    }

    public float moveTime
    {
        get
        {
            Vector3 startPos = this.GetStartPos();
            Vector3 endPos = this.GetEndPos();
            float totalTime = (startPos.x - endPos.x) / this.xSpeed;

            return totalTime;
        }
    }
}
