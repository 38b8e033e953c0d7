/*
 * Drifts a sprite cloud sideways at constant velocity until it has fully left the screen, then
 * raises the arrival callback or, if none is set, destroys itself. With autoMove set, it first
 * places itself at a random screen point zDistance beyond the main camera. Otherwise an owner
 * calls Move and may use SetZDistance, color and width to set it up. The sprite renderer is
 * fetched on first use and cached.
 */
using UnityEngine;
using System.Collections;

public class Cloud : MonoBehaviour {
    public bool autoMove = false;
    public Vector3 velocity;
    public int zDistance = 25;//从相机开始计算的z距离，大于0，所以该数值越大越远
    void Start()
    {
        if (autoMove)
        {
            InitPos();
            Move();
        }
    }

    void InitPos()
    {
        // Random.Range with int arguments excludes the upper bound, so x lies between 0 and
        // Screen.width - 1.
        Vector3 pos =new Vector3(Random.Range(0,Screen.width),Random.Range(0, Screen.height),0);
        pos = Camera.main.ScreenToWorldPoint(pos);
        // Depth is overwritten so the cloud sits zDistance units beyond the camera along z.
        pos.z = Camera.main.transform.position.z + zDistance;
        transform.position = pos;
    }

    SpriteRenderer _spriteRender;

    System.Action<Cloud> OnArriveEvent;
    public void SetOnArriveEvent(System.Action<Cloud> OnArrive)
    {
        OnArriveEvent = OnArrive;
    }

    public Color color
    {
        get{
            return spriteRender.color;
        }
        set{
            spriteRender.color = value;
        }
    }

    public void Move()
    {
        // A zero horizontal speed is refused, because the exit test compares x only and could
        // never be met.
        if (velocity.x == 0f)
        {
            Debug.Log("云层的横向速度不能为0");
            return;
        }
        // Stopping first keeps a second call from running two movement loops at once.
        StopCoroutine("DoMove");
        StartCoroutine("DoMove");
    }

    public SpriteRenderer spriteRender
    {
        get{
            if(_spriteRender == null){
                _spriteRender = GetComponent<SpriteRenderer>();
            }
            return _spriteRender;
        }
    }

    public void SetZDistance(int z){
        zDistance = z;
        Vector3 pos = transform.position;
        pos.z = Camera.main.transform.position.z + zDistance;
        transform.position = pos;
    }

    public float width
    {
        get{
            return spriteRender.bounds.size.x;
        }
    }

    IEnumerator DoMove()
    {
        yield return new WaitForEndOfFrame();   
        Vector3 pos = Vector3.zero;
        // The exit line is one cloud width past the right screen edge when moving right, or past
        // the left edge when moving left. For example, with the right edge at x 10 and width 3,
        // the cloud stops once x exceeds 13.
        if (velocity.x > 0)
        {
            pos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0));
            pos.x += width;
        }
        else
        {
            pos = Camera.main.ScreenToWorldPoint(Vector3.zero);
            pos.x -= width;
        }
        while (true)
        {
            transform.position = transform.position + velocity * Time.deltaTime;
            if (velocity.x > 0)
            {
                if (transform.position.x > pos.x)
                {
                    break;
                }
            }
            else
            {
                if (transform.position.x < pos.x)
                {
                    break;
                }
            }
            yield return new WaitForEndOfFrame();
        }
        // An arrival handler takes ownership of the cloud; without one, the cloud destroys itself.
        if (OnArriveEvent != null)
        {
            OnArriveEvent(this);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
}
