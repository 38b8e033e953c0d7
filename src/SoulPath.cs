using UnityEngine;
using System.Collections;
using System;

public class SoulPath : MonoBehaviour {
    public float minG;
    public float maxG;
    public float minHeight;
    public float maxHeight;
    public Vector2 minOffset;
    public Vector2 maxOffset;
    [Tooltip("横向位移")]
    public float xWidth;
    //离起点最高位置保持时间
    [Tooltip("在最高点保持时间")]
    public float stayTime =1;
    public float directSpeed=2;
    public Action OnArriveEvent;
    private Transform _target;

    private Vector3 _to;

    public Vector3 to {
        get {
            if (_target != null) {
                _to = _target.position;
            }
            return _to;
        }
    }
    private void Update() {
#if UNITY_EDITOR
        if (Input.GetMouseButtonDown(1)) {
            MoveTo((Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition));
        }
#endif
    }

    /// <summary>
    /// With a fixed point, any earlier Transform target still overrides it through the to property.
    /// </summary>
    public void MoveTo(Vector2 to) {
        _to = to;
        StopCoroutine("DoMove");
        StartCoroutine("DoMove");
    }
    public void Move(Transform target) {
        _target = target;
        // Until the target is read, _to is the current position, which also decides the horizontal
        // direction of the rise.
        _to = transform.position;
        StopCoroutine("DoMove");
        StartCoroutine("DoMove");
    }

    private IEnumerator DoMove() {
        float g = UnityEngine.Random.Range(minG, maxG);
        float height = UnityEngine.Random.Range(minHeight, maxHeight);
        Vector3 offSet = new Vector3(UnityEngine.Random.Range(minOffset.x, maxOffset.x), UnityEngine.Random.Range(minOffset.y, maxOffset.y), 0);
        transform.position += offSet;
        // Time to reach the peak under g: with height 2 and g 4, upT is 1 and the launch speed is
        // 4. A g of zero gives an infinite upT.
        float upT = Mathf.Sqrt(2 * height / g);
        float yMaxSpeed = g * upT;
        // Spreads xWidth across the rise; it goes left when the destination is to the left.
        float xSpeed = xWidth / upT;

        if (_to.x < transform.position.x) {
            xSpeed *= -1;
        }

        float startTime = Time.time;
        Vector3 origalPo = transform.position;
        Vector3 pos = transform.position;
        while ( Time.time< startTime + upT) {
            float t = Time.time - startTime;
            pos.y = yMaxSpeed * t - 0.5f * g * t * t + origalPo.y;
            pos.x =  xSpeed * t + origalPo.x;
            // z is held fixed while rising so the object does not sort differently as it climbs.
            pos.z = origalPo.z;
            transform.position = pos;
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(stayTime);

        // Saves the z-y offset at the peak so the drift afterward keeps that same depth
        // relationship.
        float zyDis = pos.z - pos.y;
        Vector2 direction = to - transform.position;
        float dis = direction.magnitude;
        // Loops while more than one step away; the target can move, since direction is computed
        // again every frame.
        while (dis > directSpeed * Time.deltaTime) {
            direction/=dis;
            pos = (Vector2)transform.position + direction * directSpeed * Time.deltaTime;
            pos.z = pos.y +zyDis;
            transform.position = pos;
            yield return new WaitForEndOfFrame();
            direction = to - transform.position;
            dis = direction.magnitude;
        }
        
        if (OnArriveEvent != null) {
            OnArriveEvent();
        }
    }
}
