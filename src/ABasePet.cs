/*
 * Walks its object toward a point given to RunTo at speed units per second and keeps the
 * animator's run flag on while it moves; on arrival Update snaps the object onto the point and
 * goes idle. Skill only fires the animator trigger.
 */
using UnityEngine;

public class ABasePet : MonoBehaviour
{
    public string petName;

    public Transform headPoint;

    public float speed = 2f;

    public Animator ani;

    public string aniRunParam = "isRunning";

    public string aniSkillParam = "skill";

    private bool _running;

    private Vector2 _targetPos;

    void Update()
    {
        if (_running)
        {
            Vector2 dis = _targetPos - (Vector2)transform.position;
            float moveValue = Time.deltaTime * speed;
            // Squared lengths are compared, so no square root is needed. At speed 2 and a 0.02 s
            // frame the step is 0.04, so once the object is within 0.04 of the target it snaps
            // there, keeping its z, instead of overshooting.
            if (dis.sqrMagnitude > moveValue * moveValue)
            {
                transform.Translate(dis.normalized * moveValue);
            }
            else
            {
                transform.position = new Vector3(_targetPos.x, _targetPos.y, transform.position.z);
                Idle();
            }
        }
    }

    public void RunTo(Vector3 pos)
    {
        _targetPos = pos;
        _running = true;
        PlayRun();
    }

    public void PlayRun()
    {
        ani.SetBool(aniRunParam, true);
    }

    public void Idle()
    {
        _running = false;
        ani.SetBool(aniRunParam, false);
    }

    public void Skill()
    {
        ani.SetTrigger(aniSkillParam);
    }
}
