/*
 * Makes a character teleport away after repeated melee hits. OnGetHurt builds fear time from
 * closely spaced melee hits. Once fear exceeds fearTime and the cooldown has passed, Update calls
 * Flee, which picks a random walkable point in the main camera view near the character. DoActive
 * then plays a fade-out effect and waits transDelayTime. It then moves the character and plays a
 * fade-in effect, with fear and the cooldown already reset at its start.
 */
using Syrivel.plugins;
using UnityEngine;
using System.Collections;
//逃跑AI
public class FleeAI : GameVedioBehaviour {
    //半闪AI,逃跑的时候，随机传送回主角视口之内

    public bool drawGizmos;
    [Tooltip("传送随机位置离主身X与Y轴最小值")]
    public float minDis = 1.5f;
    [Tooltip("传送随机位置离主身X与Y轴最大值")]
    public float maxDis = 3f;
    [Tooltip("逃离时传送时间")]
    public float transDelayTime = 0.2f;

    public NormalEffect fadeOutEffect;
    public NormalEffect fadeInEffect;

    public float cd = 10;

    [Tooltip("恐惧时间，即挨打多少秒后会感恐惧然后逃离")]
    public float fearTime = 3;

    [Tooltip("放松时间，即多少秒没有挨打后，即重新计算恐惧时间")]
    public float releasTime = 2.5f;

    private float _lastSpellTime;//上次施法时间
    private float _totalFearTime;//总计恐惧时间
    private float _lastGetHurtTime;
    private BaseCharactor cha;
    private void Start()
    {
        cha = GetComponent<BaseCharactor>();
        cha.AddOnGetHurtEvent(OnGetHurt);
        // Backdates the last cast so the first flee can come 0.2 × cd after start, which is 2
        // seconds when cd is 10.
        _lastSpellTime = Time.time - cd * 0.8f;
    }

    private void Update()
    {
        if (_totalFearTime>fearTime&&_lastSpellTime + cd < Time.time)
        {
            // Invalid characters and characters under player control never flee.
            if (CharactorUtil.IsValid(cha)&&!cha.playerControl)
            {
                Flee();
            }
        }
    }

    //逃跑
    private void Flee()
    {
        //算得当前位置离主角X与Y轴的minDis与maxDis的随机传送点
        //若该点不可用，则依次尝试其对称点
   
        float x = Random.Range(minDis, maxDis);
        float y = Random.Range(minDis, maxDis);

        // Each axis offset has magnitude between minDis and maxDis and a random sign; the int
        // Random.Range(0, 2) returns 0 or 1.
        if(Random.Range(0,2)==0)
        {
            x = -1 * x;
        }

        if (Random.Range(0,2)==0)
        {
            y = -1 * y;
        }

        //测试点
        Vector2 checkPosition = new Vector2(x, y) + (Vector2)cha.transform.position;
        GridNode node=MapGridFactory.instance.GetNode(checkPosition);
        // A candidate fails when off screen or on a known unwalkable node, while a point with no
        // grid node passes. The fallbacks are the mirror across the x axis, then across the y
        // axis, then through the centre.
        if (!InMainCameraView(checkPosition)||(node!=null&&!node.walkable))
        {
            //关于x轴对称的点
            checkPosition = new Vector2(x, -y) + (Vector2)cha.transform.position;
            node = MapGridFactory.instance.GetNode(checkPosition);
            if (!InMainCameraView(checkPosition) || (node != null && !node.walkable))
            {
                //关于y轴对称的点
                checkPosition = new Vector2(-x, y) + (Vector2)cha.transform.position;
                node = MapGridFactory.instance.GetNode(checkPosition);
                if (!InMainCameraView(checkPosition) || (node != null && !node.walkable))
                {
                    //中心对称的点
                    checkPosition = new Vector2(-x, -y) + (Vector2)cha.transform.position;
                    node = MapGridFactory.instance.GetNode(checkPosition);
                }
            }
        }
        

        // This check also needs a grid node, so a candidate without one ends the attempt; fear and
        // cooldown are unchanged, so Update tries again next frame.
        if (node!=null&&node.walkable && InMainCameraView(checkPosition))
        {
            Active(checkPosition);
        }
    }

    /// <summary>
    /// 是否在主相机视口内
    /// </summary>
    private bool InMainCameraView(Vector2 pos)
    {
        Vector2 testPos = new Vector2(pos.x, pos.y);
        
        // Pushes the point away from the camera centre by the head height so the head must be on
        // screen too: with the head 1.2 above the feet, a point above the camera is tested 1.2
        // higher.
        if (testPos.y > Camera.main.transform.position.y)
        {
            testPos.y += cha.headPoint.position.y - cha.transform.position.y;
        }
        else
        {
            testPos.y -= cha.headPoint.position.y - cha.transform.position.y;
        }

        return GlobalUtil.InMainCameraView(testPos);
    }

    private void OnGetHurt(HurtData hd)
    {
        // Only melee hits count. A hit within releasTime of the last one adds the gap, and a
        // longer gap resets fear to 0: with releasTime 2.5 and hits at 10, 11 and 12.5, fear goes
        // 0, 1, 2.5.
        if (hd.from!=null&&hd.from.attackType==AttackType.Melee)
        {
            if (_lastGetHurtTime+releasTime<Time.time)
            {
                _totalFearTime = 0;
            }
            else
            {
                _totalFearTime += Time.time-_lastGetHurtTime;
            }
            _lastGetHurtTime = Time.time;
        }
        
    }


    private void Active(Vector2 targetPos)
    {
        RecordDirectParam("Active", new object[] { targetPos });
        StartCoroutine(DoActive(new Vector2(targetPos.x, targetPos.y)));
        
    }
    IEnumerator DoActive(Vector2 targetPos)
    {
        // Resetting fear and cooldown first keeps Update from starting a second flee during the
        // delay.
        _totalFearTime = 0;
        _lastGetHurtTime = 0;
        _lastSpellTime = Time.time;
        cha.controller.StopMove();
        //normal effect
        NormalEffect outE = GameObject.Instantiate(fadeOutEffect);
        outE.Active();
        outE.transform.SetParent(cha.transform);
        outE.transform.localScale = Vector3.one;
        Vector3 pos = cha.transform.position;
        if (fadeOutEffect.posType == EffectPosType.Middle)
        {
            pos = cha.middlePoint.position;
        }
        else if(fadeOutEffect.posType==EffectPosType.Top)
        {
            pos = cha.headPoint.position;
        }
        outE.transform.position =pos;

        NormalEffect inE = GameObject.Instantiate(fadeInEffect);
        inE.Active();
        // z copies y, as in the character position set below; both effects take their height
        // offset from fadeOutEffect's posType.
        pos = new Vector3(targetPos.x, targetPos.y, targetPos.y);
        if (fadeOutEffect.posType == EffectPosType.Middle)
        {
            pos.y += cha.middlePoint.position.y - cha.transform.position.y;
        }
        else if (fadeOutEffect.posType == EffectPosType.Top)
        {
            pos.y += cha.headPoint.position.y - cha.transform.position.y;
        }
        inE.transform.position = pos;
        yield return new WaitForSeconds(transDelayTime);
        cha.transform.position = new Vector3(targetPos.x, targetPos.y,targetPos.y);
        // The fade-out effect is detached and stays at the old spot, while the fade-in effect
        // follows the moved character.
        outE.transform.SetParent(null);
        inE.transform.SetParent(cha.transform);
        inE.transform.localScale = Vector3.one;
        cha.playerControl = false;
        if (EFXManager.instance!=null)
        {
            // Runs when there is no HeroController or this character is its currentMoveHero.
            if (HeroController.instance==null || HeroController.instance.currentMoveHero==cha)
            {
                EFXManager.instance.GoToOff();
            }
        }

        cha.controller.Idle();
        outE.SetDestroyDelay(2);
        inE.SetDestroyDelay(2);
    }

        
    //人物身边的随机传送范围
    private void OnDrawGizmos()
    {
        if (drawGizmos)
        {
            Gizmos.color = Color.blue;
            // Outer square marks maxDis and inner square minDis on each axis; teleport targets
            // fall between them.
            Gizmos.DrawWireCube(transform.position, new Vector3(maxDis * 2, maxDis * 2, 0));
            Gizmos.DrawWireCube(transform.position, new Vector3(minDis * 2, minDis * 2, 0));
        }
    }
}
