/*
 * On right click, moves the object to the clicked world point along two straight legs: first up to
 * a peak 5 units above the midpoint, then down to the target. After arriving, it passes the
 * current positions of leftBottom and rightTop to MapGridFactory.instance.PartUpdateMap, and one
 * frame later passes their earlier positions.
 */
using System.Collections;

using UnityEngine;
using System.Collections.Generic;

using Syrivel.plugins;
public class MountainCureMove : MonoBehaviour
{
    public Transform leftBottom;
    public Transform rightTop;
    public Vector2 to;

    public bool enable;

    public float speed = 10;

    void Update()
    {
        if (Input.GetMouseButtonDown(1))
        {
            to = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            StartMove();
        }
    }

    public void StartMove()
    {
        StopCoroutine("DoMove");
        StartCoroutine("DoMove");
    }

    IEnumerator DoMove()
    {
        // Captured before moving, so that the region the object left can be passed after the new
        // one.
        Vector2 oldlb = leftBottom.position;
        Vector2 oldrt = rightTop.position;

        yield return new WaitForEndOfFrame();
     
        Vector2 from = transform.position;
        Vector2 highPoint = (from + to) * 0.5f;
        highPoint.y += 5;

        Vector2 direction = highPoint - from;
        // The step length uses a single frame's deltaTime for the whole leg, and each leg ends
        // within one step of its point rather than exactly on it. Example: speed 10 at 0.02 s
        // moves 0.2 per frame.
        float moveDis = speed * Time.deltaTime;
        while (direction.sqrMagnitude > moveDis * moveDis)
        {
            Vector3 pos = transform.position + (Vector3)direction.normalized * moveDis;
            direction = highPoint - (Vector2)transform.position;
            pos.z = from.y;
            transform.position = pos;
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForEndOfFrame();

        //下坡

        direction = to - highPoint;
        moveDis = speed * Time.deltaTime;
        while (direction.sqrMagnitude > moveDis * moveDis)
        {
            Vector3 pos = transform.position + (Vector3)direction.normalized * moveDis;
            direction = to - (Vector2)transform.position;
            pos.z = from.y;
            transform.position = pos;
            yield return new WaitForEndOfFrame();
        }



       MapGridFactory.instance.PartUpdateMap(leftBottom.position, rightTop.position);

        yield return new WaitForEndOfFrame();

        MapGridFactory.instance.PartUpdateMap(oldlb,oldrt);

    }
}
