/*
 * On left click, steers the object toward the clicked world point along a random curve. BeginMove
 * faces the object toward the target, adds a random z offset of up to 90 degrees either way, and
 * restarts DoMove. DoMove first turns toward the target while moving forward along the object's
 * right axis, for a time and at a turn rate set by the distance. It then snaps the heading onto
 * the target, pauses 0.3 seconds, and goes straight there at maxSpeed.
 */
using UnityEngine;
using System.Collections;

public class RandCurePath : MonoBehaviour
{

    public float maxSpeed = 2;
    public float angleSpeed = 3;
    public float maxTurnTime = 2;
    public float disTimeFactor = 1;
    public float disFactor = 1;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Begin();
        }
    }

    void Begin()
    {
        BeginMove((Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition));
    }

    void BeginMove(Vector2 targetPos)
    {
        StopCoroutine("DoMove");



        Vector2 relativePos = targetPos - (Vector2)transform.position;

        float angle = 0;

        Quaternion delta = Quaternion.FromToRotation(Vector2.right, relativePos); //计算夹角      
        Vector3 modleAngle = delta.eulerAngles;

        angle = Random.Range(-90f, 90f);

        transform.eulerAngles = modleAngle + new Vector3(0, 0, angle);

        StartCoroutine("DoMove", targetPos);
    }

    IEnumerator DoMove(Vector2 targetPos)
    {
        yield return new WaitForEndOfFrame();



        Vector2 direction = targetPos - (Vector2)transform.position;
        float startTime = Time.time;

        float turnSpeed = angleSpeed;

        float dis = direction.magnitude;

        dis = Mathf.Max(0.1f, dis);

        // Nearer targets turn faster, but never below angleSpeed degrees per second: angleSpeed 3
        // and disFactor 1 give 6 at distance 0.5, while distance 2 gives 1.5, which is raised to
        // 3.
        turnSpeed = angleSpeed / dis * disFactor;
        turnSpeed = Mathf.Max(turnSpeed, angleSpeed);

        float turnTime = dis * disTimeFactor;
        turnTime = Mathf.Min(turnTime, maxTurnTime);
        while ((startTime + turnTime) > Time.time)
        {
            direction = targetPos - (Vector2)transform.position;

            Quaternion q = Quaternion.FromToRotation(Vector2.right, direction);
            Vector3 directionAngle = q.eulerAngles;

            // Wraps the heading difference into 0 to 360 to pick the shorter turn: target 10 and
            // current 350 give 20, turning positive; target 350 and current 10 give 340, turning
            // negative.
            float z = ((directionAngle.z - transform.eulerAngles.z) + 360) % 360;

            int factor;
            if (z > 180)
            {
                factor = -1;
            }
            else
            {
                factor = 1;
            }

            float angleMove = turnSpeed * Time.deltaTime;

            if (Mathf.Abs(directionAngle.z - transform.eulerAngles.z) >= angleMove)
            {
                Vector3 angle = transform.eulerAngles;
                float addZ = angleMove * factor;
                angle.z += addZ;
                transform.eulerAngles = angle;
            }
            else
            {
                // Leaves the turn phase early once the remaining angle is within one frame's turn.
                break;
            }

            Vector3 moveDis = transform.right * maxSpeed * Time.deltaTime;

            transform.position = (transform.position + moveDis);

            yield return new WaitForEndOfFrame();
        }

        {
            //最后拉正
            Quaternion q = Quaternion.FromToRotation(Vector2.right, direction);
            Vector3 directionAngle = q.eulerAngles;

            Vector3 angle = transform.eulerAngles;
            angle.z = directionAngle.z;
            transform.eulerAngles = angle;

        }
        yield return new WaitForSeconds(0.3f);
        // Stops within one frame's step of the target rather than exactly on it.
        while (Vector2.SqrMagnitude(direction) > Mathf.Pow(maxSpeed * Time.deltaTime, 2))
        {
            transform.Translate(direction.normalized * maxSpeed * Time.deltaTime, Space.World);

            direction = targetPos - (Vector2)transform.position;
            yield return new WaitForEndOfFrame();
        }
    }

}
