/*
 * Steers the object toward a clicked world point. Each left click restarts DoMove, which each
 * frame adds a steering force to velocity, clamps it to maxSpeed, moves by it and faces along it.
 */
using UnityEngine;
using System.Collections;

public class SimpleCurePath : MonoBehaviour {
    public Vector2 velocity;
    public Vector2 targetPos;
    public float maxSpeed=2;
    public float maxForce=2;
    //转向影响远近
    public float forwardForce=1;
    public float minTime=2;

    private void Update() {
        if (Input.GetMouseButtonDown(0)) {
            BeginMove((Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition));
        }
    }

    private void BeginMove(Vector2 pos) {
        StopCoroutine("DoMove");
        targetPos = pos;
        StartCoroutine("DoMove");
    }

    IEnumerator DoMove() {
        yield return new WaitForEndOfFrame() ;
        float startTime = Time.time;
        while (true) {
            Vector2 direction = targetPos - (Vector2)transform.position;

            float disSqr = direction.sqrMagnitude;
            // Both must hold: within 0.1 units of the target and at least minTime since the start,
            // so an early arrival keeps circling.
            if (disSqr <= 0.01f && startTime + minTime <= Time.time) {
                break;
            }
            Vector2 force = CalculateForce();
            velocity += force * Time.deltaTime;
            velocity = Vector2.ClampMagnitude(velocity, maxSpeed);
            transform.position = (Vector2)transform.position + velocity * Time.deltaTime;
            //朝向面对速度
            Quaternion head = Quaternion.FromToRotation(Vector2.right, velocity);
            transform.eulerAngles = head.eulerAngles;
            yield return new WaitForEndOfFrame();
        }
    }

    public Vector2 CalculateForce() {
        Vector2 turn = TurnForce() ;
        //增加方向感随机度
        turn *= UnityEngine.Random.Range(0.8f,1.2f);
        // A straight pull toward the target, scaled by forwardForce, is added on top of the turn.
        Vector2 wander = (targetPos-(Vector2)transform.position).normalized*forwardForce;
        return turn + wander;
    }
    public  Vector2 TurnForce() {
        Vector2 direction = targetPos-(Vector2)transform.position;
        
        Vector2 desired = direction.normalized*maxSpeed;
        // The change needed to head at full speed straight at the target; at the target itself,
        // normalized gives zero, so this only cancels velocity.
        return desired -  velocity ;
    }
    
}
