/*
 * Pans the main camera from startPoint to endPoint over time seconds when the scene starts,
 * keeping the camera's own z. The latest instance is exposed through a static property so other
 * code can check running. Move eases out along a quarter sine wave. DoMove travels at constant
 * speed and then slows down linearly, tuned by slowFactor. Both end by snapping exactly onto
 * endPoint and clearing running.
 */
using UnityEngine;
using System.Collections;

public class MainCameraMove : MonoBehaviour {
    public Transform startPoint;
    public Transform endPoint;
    public float time = 1f;
    [Range(0.01f, 0.5f)]
    public float slowFactor = 0.1f;
    bool _running;
    static MainCameraMove _instance;
    public bool running
    {
        get
        {
            return _running;
        }
    }

    void Awake()
    {
        _instance = this;
    }
	// Use this for initialization
	void Start () {
        StartCoroutine("Move");
	}
    
    IEnumerator Move(){
        _running = true;
        var beginTime = Time.time;
        // Scales elapsed time so the sine argument reaches π/2 at t = time. With time 1 and t 0.5,
        // d = sin(π/4) ≈ 0.71, so the camera has covered about 71 percent of the path halfway
        // through.
        var xMul = Mathf.PI / 2 / time;
        var t = 0f;
        Vector3 direction = endPoint.position - startPoint.position;
        var z = Camera.main.transform.position.z;
        Vector3 pos = Vector3.zero;
        while (beginTime + time > Time.time)
        {
            t = Time.time - beginTime;
            float d = Mathf.Sin(t * xMul);
            pos = startPoint.position + direction * d;
            pos.z = z;
            Camera.main.transform.position = pos;
            yield return new WaitForEndOfFrame();
        }
        // The loop exits before d reaches 1, so the final position is set explicitly.
        pos = endPoint.position;
        pos.z = Camera.main.transform.position.z; ;
        Camera.main.transform.position = pos;
        _running = false;
    }


    IEnumerator DoMove()
    {
        _running = true;
        Vector3 pos = startPoint.position;
        pos.z = Camera.main.transform.position.z; ;
        Camera.main.transform.position = pos;
            yield return new WaitForEndOfFrame();
        // As a Vector2 the direction ignores z, so distances are measured in the plane.
        Vector2 direction = endPoint.position - startPoint.position;
        float maxDis = direction.magnitude;
        // Example with time 1, slowFactor 0.1 and a distance of 9: slowTime 0.1, maxspeed 9 / 0.9
        // = 10, deceleration a = 100, braking distance 0.5 · 100 · 0.01 = 0.5.
        float slowTime = time * slowFactor; 
        float maxspeed = maxDis / (time - slowTime);
        float a = maxspeed/ slowTime;
        float slowDis = 0.5f * a * slowTime * slowTime;
        Vector2 moveDirection = direction.normalized; 
        // Squared lengths avoid a square root; cruising ends once the remaining distance is within
        // the braking distance.
        while (direction.sqrMagnitude > slowDis * slowDis)
        {
            pos = moveDirection * maxspeed * Time.deltaTime;
            pos.z = 0f;
            Camera.main.transform.position = Camera.main.transform.position + pos;
            direction = endPoint.position - Camera.main.transform.position;
            yield return new WaitForEndOfFrame();
        }

        float slowBeginTime = Time.time;
        float speed = maxspeed;
        // The camera slows down until the remaining distance is no more than one frame's step,
        // then snaps onto the end point.
        while (direction.sqrMagnitude > Mathf.Pow(speed * Time.deltaTime,2f))
        {
            speed = maxspeed - a * (Time.time - slowBeginTime);
            pos = moveDirection * speed * Time.deltaTime;
            pos.z = 0f;
            Camera.main.transform.position = Camera.main.transform.position + pos;
            direction = endPoint.position - Camera.main.transform.position;
            yield return new WaitForEndOfFrame();
        }

        pos = endPoint.position;
        pos.z = Camera.main.transform.position.z;
        Camera.main.transform.position = pos;
        _running = false;
    }
    public static MainCameraMove instance
    { 
        get
        {
            return _instance;
        }
    }

}
