/*
 * Steers an object at constant speed toward a random target that is re-chosen every
 * randomTargetInterval seconds, and pushes it back when it nears the screen edge. Random values
 * are drawn only outside rePlay mode, and they reach the fields through InitVelocity and
 * DoRandomTargetPos, which pass them to RecordDirectParam first. Each frame, Move takes a force
 * from CalculateForce, adds it to the velocity and moves the transform.
 */
using UnityEngine;

public class WindRandomMove : GameVedioBehaviour
{
    public Animator ani;
    public bool autoActive = false;
    public string aniParam = "bool";
    public float randomTargetInterval = 4;
    public float maxSpeed = 2;
    public float maxForce = 5;

    //velocity
    Vector2 _velocity;
    Vector3 _pos;
    //RANDOM POS
    Vector2 _centerPos;
    float _lastRandomTime;


    void Start()
    {
        RegisterScript();
        if (autoActive)
        {
            StarMove();
        }
    }

    public void StarMove()
    {
        //PLAY
        Init();
        ani.SetBool(aniParam, true);
    }

    public void StopMove()
    {
        // Only the animator bool changes; Update keeps calling Move.
        ani.SetBool(aniParam, false);
    }

    void Init()
    {
        if (GameVedioManager.instance.mode != GameVedioMode.rePlay)
        {
            InitVelocity(new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f)));
            RandomTargetPos();
        }
    }

    void InitVelocity(Vector2 v)
    {
        RecordDirectParam("InitVelocity", v);
        _velocity = v;
    }

    void Update()
    {
        Move();
        // StarMove picks a first target through Init and stamps _lastRandomTime; otherwise the
        // first pick happens once Time.time passes the interval.
        if (_lastRandomTime + randomTargetInterval < Time.time)
        {
            RandomTargetPos();
        }
        if (Input.GetKeyDown(KeyCode.A))
        {
            StarMove();
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            StopMove();
        }

    }

    void RandomTargetPos()
    {
        if (GameVedioManager.instance.mode != GameVedioMode.rePlay)
        {
            _lastRandomTime = Time.time;
            // Picks a screen point within 300 pixels left or right and 100 pixels above or below
            // the screen centre, then converts it to world space.
            Vector2 position = Camera.main.ScreenToWorldPoint(new Vector2(Random.Range(Screen.width / 2 - 300, Screen.width / 2 + 300),
                                                                          Random.Range(Screen.height / 2 - 100, Screen.height / 2 + 100)));
            // The Vector2 becomes a SimpleVector2 through its implicit conversion, and it converts
            // back again when stored in _centerPos.
            DoRandomTargetPos(position);
        }
    }

    void DoRandomTargetPos(SimpleVector2 pos)
    {
        RecordDirectParam("DoRandomTargetPos", pos);
        _centerPos = pos;
    }

    void Move()
    {
        
        Vector2 force = CalculateForce();
        force = Vector2.ClampMagnitude(force, maxForce);
        _velocity += force * Time.deltaTime;
        // Rescaling to maxSpeed keeps the speed fixed, so the force only turns the direction.
        _velocity = _velocity.normalized * maxSpeed;
        _pos = transform.position;
        _pos = (Vector2)transform.position + _velocity * Time.deltaTime;
        // z follows y, so objects lower on screen get a smaller z.
        _pos.z = _pos.y;
        transform.position = _pos;
    }

    Vector2 CalculateForce()
    {
        Vector2 force = InCameraForce();
        if (force == Vector2.zero)
        {
            force = TurnForce();
        }
        return force;
    }

    Vector2 TurnForce()
    {
        Vector2 d = _centerPos - (Vector2)transform.position;
        Vector2 targetV = d.normalized * maxSpeed;
        return targetV - _velocity;
    }

    Vector2 InCameraForce()
    {
        Vector2 force = Vector2.zero;
        // Reuses _pos for the screen position; Move overwrites _pos after CalculateForce returns,
        // so that order must hold.
        _pos = Camera.main.WorldToScreenPoint(transform.position);
        if (_pos.x > Screen.width - 100)
        {
            float x = Screen.width - _pos.x;
            if (x < 0)
            {
                force.x = -maxForce;
            }
            else
            {
                force.x = -x / 100 * maxForce;
            }
        }
        else if (_pos.x < 100)
        {
            float x = _pos.x;
            if (x < 0)
            {
                force.x = maxForce;
            }
            else
            {
                // Within 100 pixels of the left edge, for example at x 20 with maxForce 5, the
                // push is 80/100*5 = 4 to the right; past the edge it is the full maxForce.
                force.x = (100 - x) / 100 * maxForce;
            }
        }
        if (_pos.y > Screen.height - 100)
        {
            float y = Screen.height - _pos.y;
            if (y < 0)
            {
                force.y = -maxForce;
            }
            else
            {
                force.y = -y / 100 * maxForce;
            }
        }
        else if (_pos.y < 100)
        {
            float y = _pos.y;
            if (y < 0)
            {
                force.y = maxForce;
            }
            else
            {
                force.y = (100 - y) / 100 * maxForce;
            }
        }
        return force;
    }

}
