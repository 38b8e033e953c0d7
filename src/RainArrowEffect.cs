/*
 * An arrow that falls onto a ground point. DropTo restarts a coroutine that places the arrow at a
 * jittered offset from the target, aims it, and moves it there at constant speed. On landing it
 * plays the hit animation, spawns a ground effect, fires OnHitEvent for each live enemy inside an
 * ellipse around the point, plays a sound, and destroys itself after stayTime. The AudioSource is
 * registered with the global sound manager in Awake and unregistered before destruction.
 */
using Syrivel.plugins;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 箭尾起始点为原件传入点
/// </summary>
public class RainArrowEffect : AbstractArrow
{
    public Animator ani;
    public GameObject arrowObj;
    public Vector2 offset = new Vector2(-1, 2);//起始偏移
    public Vector2 offsetWave = new Vector2(0.2f, 0.2f);//偏移抖动
    public float speed = 2;
    public float stayTime = 1f;//停留时间
    public float effectHight = 0.5f;
    [Tooltip("击中地面的特效")]
    public SkillEffectAni hitGroundEffectAniPre;//地面击中特效

    public Vector2 checkTargetArea = new Vector2(0.5f, 0.3f);
    public string triggerName = "hit";
    public List<SoundData> startSounds = new List<SoundData>();
    public List<SoundData> arriveSounds = new List<SoundData>();//到达特效的声音
    private AudioSource _audio;

    [Header("显示设置")]
    public bool showSize;
    public Vector3 centerOffSet;//中心点偏移，
    public Color color = Color.red;
    public float drawXInterval = 0.01f;
    public float pointRadius = 0.005f;

    void Awake()
    {
        _audio = GetComponent<AudioSource>();
        if (GlobalSoundManager.instance != null)
        {
            GlobalSoundManager.instance.Register(_audio);
        }
    }

    public override void DropTo(Vector2 pos)
    {
        MoveTo(pos);
    }

    public void MoveTo(Vector2 to)
    {
        this.to = to;
        // The coroutine is started by name so that this StopCoroutine call can cancel a previous
        // flight when MoveTo is called again.
        StopCoroutine("DoMoveTo");
        StartCoroutine("DoMoveTo");
    }

    Vector3 from;
    Vector3 to;

    BaseCharactor temp;

    private IEnumerator DoMoveTo()
    {
        SoundData sd = null;
        if (startSounds.Count > 0)
        {
            sd = startSounds[UnityEngine.Random.Range(0, startSounds.Count)];
            if (sd.clip != null)
            {
                _audio.clip = sd.clip;
                _audio.Play();
            }
        }
        // z is set to the target's y, and from.z also ends up equal to to.y. Because dir is a
        // Vector2, the movement never changes z, so the flight loop can compare the arrow's y with
        // its z to tell when it has reached the target height.
        to = new Vector3(to.x, to.y, to.y);
        from = new Vector3(offset.x + UnityEngine.Random.Range(-offsetWave.x, offsetWave.x), offset.y + UnityEngine.Random.Range(-offsetWave.y, offsetWave.y), 0);
        if (direction == DirectionType.Right)
        {
            from.x *= -1;
        }
        // Example: offset (-1,2) with no jitter and target (3,1) starts the arrow at (2,3,1).
        // Facing right mirrors x first, giving (4,3,1).
        from = from + to;
        transform.position = from;//箭到出发点
        Vector2 dir = to - from;
        Quaternion rotation = Quaternion.FromToRotation(Vector2.right, dir);
        arrowObj.transform.rotation = rotation;
        yield return new WaitForEndOfFrame();
        // The flight continues while the arrow is at or above the target's y. Speed is in world
        // units per second through Time.deltaTime.
        while (transform.position.y >= transform.position.z)//是箭到达目标
        {
            //角度
            dir = to - transform.position;

            transform.Translate(dir.normalized * speed * Time.deltaTime, Space.World);
            yield return new WaitForEndOfFrame();
        }
        ani.SetTrigger(triggerName);
        IniiHitGroundEffect(to);//地面击中特效

        List<BaseCharactor> chas = new List<BaseCharactor>();

        for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
        {
            temp = GameScriptManager.instance.allChasList[i];
            if ((temp != null && (!temp.dead) && temp.gameObject.activeInHierarchy && (temp.camp != camp)))
            {
                // Candidates must be alive, active and not of the arrow's camp, and must lie
                // inside the ellipse with radii checkTargetArea around the landing point. In
                // replay mode no hit is reported.
                if (GlobalUtil.IsInEllipse(temp.transform.position, to, checkTargetArea.x, checkTargetArea.y))//在箭落地范围内
                {
                    chas.Add(temp);
                }
            }
        }
        if (chas.Count > 0)
        {
            if (transform.position.y - effectHight <= to.y)
            { 
                for (int i = 0; i < chas.Count; i++)
                {
                    if (GameVedioManager.instance.mode != GameVedioMode.rePlay)
                    {
                        TriggerHitEvent(chas[i]);
                    }
                }
            }
        }

        sd = null;
        if (arriveSounds.Count > 0)
        {
            sd = arriveSounds[UnityEngine.Random.Range(0, arriveSounds.Count)];
            if (sd.clip != null)
            {
                _audio.clip = sd.clip;
                _audio.Play();
            }
        }
        yield return new WaitForSeconds(stayTime);
        RemoveSelf();
    }

    private void IniiHitGroundEffect(Vector2 pos)
    {
        if (hitGroundEffectAniPre != null)
        {
            SkillEffectAni effect = Instantiate(hitGroundEffectAniPre) as SkillEffectAni;
            Vector3 dest = pos;
            dest.z = dest.y;
            effect.transform.position = dest;
            if (!effect.autoActive)
            {
                effect.Active();
            }
            // The ground effect destroys itself three seconds later. It is activated here only
            // when it would not already trigger itself in Start.
            effect.Remove(3);
        }
    }

    void TriggerHitEvent(BaseCharactor target)
    {
        if (OnHitEvent != null)
        {
            OnHitEvent(target);
        }
    }

    void RemoveSelf()
    {
        if (GlobalSoundManager.instance != null)
        {
            GlobalSoundManager.instance.UnRegister(_audio);
        }
        Destroy(gameObject);
    }

    void OnDrawGizmos()
    {
        if (showSize && drawXInterval > 0)
        {
            Gizmos.color = color;
            // Previews the hit ellipse in the editor around this object plus centerOffSet,
            // sampling x from 0 up to the horizontal radius in steps of drawXInterval.
            int step = (int)(checkTargetArea.x / drawXInterval);
            for (int i = 0; i < step; i++)
            {
                Draw(i * drawXInterval);
            }
        }
    }

    void Draw(float x)
    {
        // Ellipse height for a given x: with radii 0.5 and 0.3, x=0.3 gives 0.3*sqrt(1-0.36)=0.24.
        // The four spheres mirror that into all quadrants, using the same value for y and z.
        float z = (Mathf.Sqrt((1 - ((x * x) / (checkTargetArea.x *
            checkTargetArea.x))) * checkTargetArea.y * checkTargetArea.y));
        Gizmos.DrawSphere(new Vector3(x, z, z) + this.transform.position + centerOffSet, pointRadius);
        Gizmos.DrawSphere(new Vector3(-x, z, z) + this.transform.position + centerOffSet, pointRadius);
        Gizmos.DrawSphere(new Vector3(x, -z, -z) + this.transform.position + centerOffSet, pointRadius);
        Gizmos.DrawSphere(new Vector3(-x, -z, -z) + this.transform.position + centerOffSet, pointRadius);
    }
}
