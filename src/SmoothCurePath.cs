using UnityEngine;
using System.Collections;
using System;

///<summary>
///平滑路径
///</summary>
public class SmoothCurePath : MonoBehaviour {

    public Action OnArriveEvent;
    private Vector2 _velocity;
    private Vector2 _targetPos;
    public float maxSpeed = 2;
    public float maxForce = 2;
    public float minTime = 2;
    [Tooltip("完成移动的距离判断")]
    public float finishDis = 0.01f;
    [Tooltip("高于地面多少")]
    public float overBgHeight = 0.5f;
    private void Update() {
#if UNITY_EDITOR
        if (Input.GetMouseButtonDown(0)) {
            BeginMove((Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition));
        }
#endif
    }

    /// <summary>
    /// Sets the starting heading, which causes the path to bend from that direction toward the
    /// target.
    /// </summary>
    public void MoveWithDirection(Vector2 to,Vector2 direction){
        _velocity = direction.normalized * maxSpeed;
        BeginMove(to);
    }

    private void BeginMove(Vector2 pos) {
        StopCoroutine("DoMove");
        _targetPos = pos;
        StartCoroutine("DoMove");
    }

    IEnumerator DoMove() {
        yield return new WaitForEndOfFrame();
        float startTime = Time.time;
        // Compared squared so no square root is taken each frame.
        float finishDisSqr = finishDis * finishDis;
        while (true) {
            Vector2 direction = _targetPos - (Vector2)transform.position;

            float disSqr = direction.sqrMagnitude;
            if (disSqr <= finishDisSqr && startTime + minTime <= Time.time) {
                break;
            }
            Vector2 force = CalculateForce();

            // Caps how hard the heading can turn in each frame; a lower maxForce makes wider
            // curves.
            force = Vector2.ClampMagnitude(force, maxForce);
            _velocity += force * Time.deltaTime;
            // Only the direction of _velocity is used, so speed is always maxSpeed. A zero
            // _velocity normalizes to zero, and the object does not move.
            Vector3 pos = (Vector2)transform.position + _velocity.normalized*maxSpeed * Time.deltaTime;
            // Keeps the depth a fixed overBgHeight below y so sorting matches a flying height.
            pos.z = pos.y - overBgHeight;
            transform.position = pos;
            //朝向面对速度
            Quaternion head = Quaternion.FromToRotation(Vector2.right, _velocity);
            transform.eulerAngles = head.eulerAngles;
            yield return new WaitForEndOfFrame();
        }

        if (OnArriveEvent != null) {
            OnArriveEvent();
        }
    }

    private Vector2 CalculateForce() {
        Vector2 turn = TurnForce();
        //增加方向感随机度
        turn *= UnityEngine.Random.Range(0.8f, 1.2f);
        return turn;
    }

    private Vector2 TurnForce() {
        Vector2 direction = _targetPos - (Vector2)transform.position;
        
        Vector2 desired = direction.normalized * maxSpeed;
        return desired - _velocity;
    }
}
