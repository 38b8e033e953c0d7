/*
 * Sits on the character and holds the two directional flame animators and their hit boxes. It
 * picks the left or right set from the character's facing when starting the flame and when testing
 * hits. Stopping sends the stop trigger to both sides.
 */
using UnityEngine;

public class PaxFireSkillExtention : MonoBehaviour
{
    public Animator leftFireAni;
    public Animator rightFireAni;

    public string leftAniParam;
    public string rightAniParam;
    public string stopAniParam = "stop";

    public PaxFirePoint[] leftPoints;
    public PaxFirePoint[] rightPoints;

    private BaseCharactor _cha;

    private void Awake()
    {
        // Needs a BaseCharactor on the same object; Fire and IsInCollision read its facing.
        _cha = GetComponent<BaseCharactor>();
    }

    public void Fire()
    {
        if (_cha.faceDirection == DirectionType.Left)
        {
            leftFireAni.SetTrigger(leftAniParam);
        }
        else
        {
            rightFireAni.SetTrigger(rightAniParam);
        }
    }

    public void StopFire()
    {
        leftFireAni.SetTrigger(stopAniParam);
        rightFireAni.SetTrigger(stopAniParam);
    }

    public bool IsInCollision(Vector2 target)
    {
        bool result = false;
        // Any facing other than left uses the right-side points, and the first point that overlaps
        // ends the search.
        if (_cha.faceDirection == DirectionType.Left)
        {
            for (int i = 0; i < leftPoints.Length; i++)
            {
                if (leftPoints[i].IsInCollision(target))
                {
                    result = true;
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < rightPoints.Length; i++)
            {
                if (rightPoints[i].IsInCollision(target))
                {
                    result = true;
                    break;
                }
            }
        }

        return result;
    }
}
