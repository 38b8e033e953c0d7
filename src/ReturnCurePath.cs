/*
 * Flies the object out from a return point toward a given point and back along a boomerang-like
 * curve, then calls OnFinishEvent. Fly stores the return Transform and its y-minus-z height, then
 * starts MoveIEnumerator. Each frame, MoveIEnumerator places the object at the return point and
 * translates it along the throw direction: forward by a distance that grows and shrinks back to
 * zero over totalT, and sideways by a wave. If the return point moves during flight, the curve is
 * cut short and the object homes straight in on it.
 */
using UnityEngine;
using System.Collections;
using System;

public class ReturnCurePath : MonoBehaviour {
    public float minYForce;
    public float maxYForce;
    public float minXForce;
    public float maxXForce;
    public float minStartSpeedX;
    public float maxStartSpeedX;
    public Action OnFinishEvent;

    private float _heightFromBg;

    public float heightFromBg {
        get {
            return _heightFromBg;
        }
    }

    //反弹用力往上，一般用力往下还回点会有点怪
    public bool upThrow = true;

    public bool flyToLeft {
        get {
            return _flyToLeft;
        }
    }

    private Transform _returnTarget;
    private Vector2 _fromPos;
    public void Fly(Transform returnTrans, Vector2 to) {
        _returnTarget = returnTrans;
        _heightFromBg = returnTrans.position.y - returnTrans.position.z;
        StartCoroutine(MoveIEnumerator(to));
    }

    private bool _flyToLeft;

    /// <summary>
    /// Reads the live target position while it exists; once the target is gone, the last read
    /// position is kept.
    /// </summary>
    private Vector2 returnPoint {
        get {
            if (_returnTarget != null) {
                _fromPos = _returnTarget.position;
            }
            return _fromPos;
        }
    }



    private Vector2 _lastTarget;

    private bool _jump;

    private IEnumerator MoveIEnumerator(Vector2 to) {
        if (_returnTarget != null) {
            _fromPos = _returnTarget.position;
        } else {
            _fromPos = transform.position;
        }
        Vector2 direction = to - returnPoint;

        Vector2 realDirection = GlobalUtil.GetRealVDirection(direction);
        float realDisMul = realDirection.magnitude;

        Quaternion head = Quaternion.FromToRotation(Vector2.right, direction);

        transform.eulerAngles = head.eulerAngles;

        float xDis = 0, yDis = 0;
        float startTime = Time.time;

        float xForce = UnityEngine.Random.Range(minXForce, maxXForce);
        float yForce = UnityEngine.Random.Range(minYForce, maxYForce);
        float startSpeedX = UnityEngine.Random.Range(minStartSpeedX, maxStartSpeedX);

        // Forward distance t*v - 0.5*a*t*t is back at zero at t = 2v/a: with startSpeedX 4 and
        // xForce 2, totalT is 4 and the farthest point, 4, comes at t 2.
        float totalT = 2 * startSpeedX / xForce;
        float t = Time.time - startTime;

        // This speed returns the sideways offset to zero at totalT/2, so the negated second half
        // mirrors the first on the other side.
        float startSpeedY = 0.5f * yForce * totalT * 0.5f;

        bool toLeft = false;
        if (to.x < returnPoint.x) {
            toLeft = true;
        }
        _lastTarget = returnPoint;
        while (totalT >= t) {
            t = Time.time - startTime;
            xDis = (t * startSpeedX - 0.5f * xForce * t * t) * realDisMul;
            if (t <= totalT * 0.5f) {
                yDis = startSpeedY * t - 0.5f * yForce * t * t;
            } else {
                float yt = t - totalT * 0.5f;
                yDis = startSpeedY * yt - 0.5f * yForce * yt * yt;
                yDis *= -1;
            }
            if (toLeft) {
                yDis *= -1;
                if (t <= totalT * 0.5f) {
                    _flyToLeft = true;
                } else {
                    _flyToLeft = false;
                }
            } else {
                if (t <= totalT * 0.5f) {
                    _flyToLeft = false;
                } else {
                    _flyToLeft = true;
                }
            }
            if (!upThrow) {
                yDis *= -1;
            }
            // Once the return point has shifted more than about 0.32 units (0.1 squared distance),
            // _lastTarget stops following it, and the arc is cut off at three quarters of totalT.
            if ((_lastTarget - returnPoint).sqrMagnitude > 0.1f) {
                _jump = true;
            } else {
                if (!_jump) {
                    _lastTarget = returnPoint;
                }
            }
            if (_jump && t >= totalT * 0.75f) {
                break;
            }
            transform.position = _lastTarget;
            transform.eulerAngles = head.eulerAngles;
            // Offsets are applied in the rotated frame so x runs along the throw direction, then
            // the rotation is cleared so the object is not left turned.
            transform.Translate(xDis, yDis, 0, Space.Self);
            transform.eulerAngles = Vector3.zero;
            {
                Vector3 temPos = transform.position;
                temPos.z = temPos.y - _heightFromBg;
                transform.position = temPos;
            }
            yield return new WaitForEndOfFrame();
        }
        if (_jump) {
            //速度方向,当前速度水平方向
            float speedX = 0;
            //目标距离
            float dis = 0;
            
            // Moves in a straight line at speed |startSpeedX - t*xForce|, which keeps growing past
            // the turnaround; the loop ends once the object passes the point and direction points
            // against startDirection.
            direction = returnPoint - (Vector2)transform.position;
            Vector2 startDirection = direction;
            dis = direction.magnitude;
            while (Vector2.Dot(direction, startDirection) > 0) {
                t = Time.time - startTime;
                speedX = startSpeedX - t * xForce;
                Vector3 pos = (Vector2)transform.position + direction / dis * Mathf.Abs(speedX) * Time.deltaTime;
                pos.z = pos.y - _heightFromBg;

                transform.position = pos;
                yield return new WaitForEndOfFrame();
                direction = returnPoint - (Vector2)transform.position;
                dis = direction.magnitude;
            }
        }
        if (OnFinishEvent != null) {
            OnFinishEvent();
        }
    }
}
