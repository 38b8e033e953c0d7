/*
 * Flies a projectile out from a followed target to a point on an ellipse, around that ellipse
 * roundCount times, then back, and finally destroys itself. Each frame Update also tests enemy
 * characters that can be hurt against an elliptical hit area and calls OnHitEvent, rate-limited
 * per character id through hitMap. The creator sets target, camp, angle and OnHitEvent before
 * calling BeginMove.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BullAxePath : MonoBehaviour
{
    [Tooltip("飞行声音")]
    public SoundData flySound;

    public int roundCount = 1;

    /// <summary>
    /// Seconds for both the outward and the return leg; at 0 both loops are skipped, so their
    /// division by t1 never runs.
    /// </summary>
    public float t1;

    /// <summary>
    /// 环绕一圈所需时间
    /// </summary>
    public float roundTime;

    /// <summary>
    /// 命中效果检查的时间间隔
    /// </summary>
    public float hitCheckInterval = 0.2f;

    /// <summary>
    /// 初始相位(弧度制)
    /// </summary>
    public float angle;
    
    /// <summary>
    /// XY轴半径
    /// </summary>
    public Vector2 moveRadius;

    public Vector2 hitRadius;

    public bool drawHitBox;

    [HideInInspector]
    public GameObject target;
    [HideInInspector]
    public CampType camp;

    public RoFlyAxeOnHitProxy OnHitEvent;

    /// <summary>
    /// Last hit time per character id; entries are never removed.
    /// </summary>
    Dictionary<string, float> hitMap = new Dictionary<string, float>();

    Vector3 orgPos = Vector3.zero;

    BaseCharactor temp;
	void Update () {
        for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
        {
            temp = GameScriptManager.instance.allChasList[i];
            if (CharactorUtil.IsCanGetHurt(temp) && temp.camp != camp && IsInHitRadius(temp.transform.position))
            {
                // With hitCheckInterval 0.2 and a stamp at 1.0, a check at 1.1 is skipped (1.2 >
                // 1.1), while one at 1.25 fires and restamps; a first contact fires at once.
                bool b = true;

                if (!hitMap.ContainsKey(temp.id))
                {
                    hitMap.Add(temp.id, Time.time);
                }
                else
                {
                    float lastTime = hitMap[temp.id];
                    if (lastTime + hitCheckInterval > Time.time)
                    {
                        b = false;
                    }
                    else
                    {
                        hitMap[temp.id] = Time.time;
                    }
                }

                if (b && OnHitEvent!=null )
                {
                    // Stays true unless the projectile is strictly left of the character.
                    bool fromLeft = true;
                    if (transform.position.x < temp.transform.position.x)
                    {
                        fromLeft = false;
                    }
                    OnHitEvent(temp, fromLeft);
                }
            }
        }
	}

    /// <summary>
    /// Normalised ellipse test: hitRadius (2, 1) and an offset of (1, 0.5) give 0.25 + 0.25 = 0.5,
    /// which is inside the area.
    /// </summary>
    bool IsInHitRadius(Vector2 pos)
    {
        float disX = (pos.x - transform.position.x) / hitRadius.x;
        float disY = (pos.y - transform.position.y) / hitRadius.y;
        if (disX * disX + disY * disY <= 1)
        {
            return true;
        }
        return false;
    }

    public void BeginMove()
    {
        // A repeated BeginMove restarts the path instead of running two paths at once.
        StopAllCoroutines();
        StartCoroutine("DoMove");
    }

    private IEnumerator DoMove()
    {
        GlobalSoundManager.instance.PlaySound(flySound);

        //第一步
        transform.position = targetPos;
        Vector3 direction = Vector3.zero;
        // The point at the starting phase, which is also where the lap leg begins at t = 0, so the
        // legs join without a jump.
        direction.x = moveRadius.x * Mathf.Cos(angle);
        direction.y = moveRadius.y * Mathf.Sin(angle);
        float startTime = Time.time;
        yield return new WaitForEndOfFrame();
        while (startTime + t1 > Time.time)
        {
            Vector3 newPos = targetPos + direction * (Time.time - startTime) / t1;
            newPos.z = newPos.y;
            transform.position = newPos;
            yield return new WaitForEndOfFrame();
        }

        //第二步
        startTime = Time.time;
        Vector3 pos = Vector3.zero;
        while (startTime + roundTime * roundCount > Time.time)
        {
            float t = Time.time - startTime;
            // Advances 2π per roundTime; with roundTime 2, t = 0.5 puts the projectile a quarter
            // lap past angle.
            float nowAngle = angle + Mathf.PI * 2 * t / roundTime;
            pos.x = moveRadius.x * Mathf.Cos(nowAngle);
            pos.y = moveRadius.y * Mathf.Sin(nowAngle);
            pos = targetPos + pos;
            pos.z = pos.y;
            transform.position = pos;
            yield return new WaitForEndOfFrame();
        }

        //第三步
        startTime = Time.time;
        while (startTime + t1 > Time.time)
        {
            float t = Time.time - startTime;
            Vector3 newPos = targetPos + direction * (t1-t) / t1;
            newPos.z = newPos.y;
            transform.position = newPos;
            yield return new WaitForEndOfFrame();
        }

        RemoveSelf();
    }

    private void RemoveSelf()
    {
        Destroy(this.gameObject);
    }

    Vector3 targetPos
    {
        get
        {
            // Unity's null check also catches a destroyed target; orgPos then keeps its last
            // value, and without any target it stays zero.
            if (target != null)
            {
                orgPos = target.transform.position;
            }
            return orgPos;
        }
    }

    void OnDrawGizmos()
    {
        if (drawHitBox)
        {
            Gizmos.color = Color.white;
            Gizmos.DrawWireCube(transform.position, hitRadius);
        }
    }
}
