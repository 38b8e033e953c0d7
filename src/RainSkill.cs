/*
 * An area skill that rains arrows or stones on a set of points. Update runs only while the skill
 * is ready and the owner has a valid current target. It picks points by targetType: around the
 * current target, around a random enemy, or at random walkable screen positions found over several
 * frames. Spell plays the animation. When it finishes successfully outside replay mode, DoSkill
 * places a target marker at each point in turn, and each marker's finish spawns a falling stone or
 * a RainArrowEffect. Every enemy they hit goes through EnterSkillHurt into SureHit for damage, a
 * material swap and a buff.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Syrivel.plugins;

/// <summary>
/// 箭雨技能
/// </summary>
public class RainSkill : ACDChaSkill
{
    public enum RainSkillTargetType
    {
        RandomPoint,//在随机点放置箭雨
        RandomTarget,//随机目标
        CurrentTarget,//当前目标
    }

    /// <summary>
    /// 箭目标特效开始到箭落下的时间间隔
    /// </summary>
    [Tooltip("箭雨之间的施放间隔")]
    public float arrowInterval = 0.2f;

    [Tooltip("箭目标特效预制")]
    public ArrowTargetPointEffect arrowTargetEffectPre;
    public DropStone dropStonePre;

    [Tooltip("箭特效预制")]
    public AbstractArrow[] arrowEffectPres;

    [Tooltip("buff预制")]
    public BaseBuff buffPre;

    [Tooltip("击中后的材质")]
    public Material hitMaterial;

    [Tooltip("转换材质时间")]
    public float switchMaterialTime = 0.1f;

    [Tooltip("打击点周围的随机范围大小，作用于随机目标与当前目标")]
    public Vector2 range = new Vector2(2, 1f);

    [Tooltip("点与点之间的距离")]
    public float disBetweenPoints = 1;

    [Tooltip("计算可打击的点的最大时间,超过该时间，即使要打击的点个数不够，也不会再计算")]
    public float maxCalculateTime = 2;

    public RainSkillTargetType targetType = RainSkillTargetType.RandomPoint;//目标类型

    public RainSkillLevelData[] levelDatas;

    [Tooltip("技能动画触发参数")]
    public string aniSkillParam = "skill";//技能动画触发参数

    private bool _readyToActive;

    private Vector2[] _points;

    private DirectionType _arrowDirection;

    void Update()
    {
        if (CanActive() && CharactorUtil.IsValid(cha.currentTarget))
        {
            switch (targetType)
            {
                case RainSkillTargetType.CurrentTarget:
                    DoCurrentTargetType();
                    break;
                case RainSkillTargetType.RandomTarget:
                    DoRandomTargetType();
                    break;
                case RainSkillTargetType.RandomPoint:
                    DoRandomPointType();
                    break;
            }
        }
    }

    void DoCurrentTargetType()
    {
        // Casts only when the target is within 2 world units (squared distance under 4), and
        // _points is filled only once Spell has started the animation.
        if (CharactorUtil.IsValid(cha.currentTarget) && (Vector2.SqrMagnitude((cha.transform.position - cha.currentTarget.transform.position)) < 4) && Spell())
        {
            _points = GetRandomPointsOfTarget(cha.currentTarget.transform.position);
        }
    }

    BaseCharactor temp;

    /// <summary>
    /// Collects every valid character of another camp, then aims at one chosen uniformly at random.
    /// </summary>
    void DoRandomTargetType()
    {
        List<BaseCharactor> list = new List<BaseCharactor>();
        for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
        {
            temp = GameScriptManager.instance.allChasList[i];
            if (CharactorUtil.IsValid(temp) && (temp.camp != cha.camp))
            {
                list.Add(temp);
            }
        }
        if ((list.Count > 0) && Spell())
        {
            _points = GetRandomPointsOfTarget(list[UnityEngine.Random.Range(0, list.Count)].transform.position);
        }
    }

    void DoRandomPointType()
    {
        // _readyToActive keeps Update from starting a second search coroutine while one is still
        // sampling or waiting to cast.
        if (!_readyToActive)
        {
            StartCoroutine(DoRandomPointTypeIEnumerator());
        }
    }

    IEnumerator DoRandomPointTypeIEnumerator()
    {
        _readyToActive = true;

        float _startTime = Time.time;
        List<Vector2> points = new List<Vector2>();
        // Integer Random.Range excludes its upper bound, hence the +1: minCount 3 and maxCount 5
        // give 3, 4 or 5 points.
        int count = UnityEngine.Random.Range(levelDatas[level-1].minCount, levelDatas[level-1].maxCount + 1);
        while ((_startTime + maxCalculateTime) >= Time.time && points.Count < count)
        {
            // One candidate is tried per frame, from the screen inset 100 pixels on each side. It
            // is kept only if its grid node exists, is walkable and lies far enough from earlier
            // points. After maxCalculateTime seconds the search stops, even with fewer points than
            // wanted.
            Vector2 screenPoint = new Vector2(UnityEngine.Random.Range(100, Screen.width - 100), UnityEngine.Random.Range(100, Screen.height - 100));
            Vector2 worldPoint = Camera.main.ScreenToWorldPoint(screenPoint);
            GridNode node = MapGridFactory.instance.GetNode(worldPoint);
            if (node != null && node.walkable && FarAwayOtherPoints(points, worldPoint))
            {
                points.Add(worldPoint);
            }
            yield return new WaitForEndOfFrame();
        }
        _points = points.ToArray();
        // The points are stored first, then Spell is retried every frame until the animation
        // starts, after which a new search may begin.
        while (!Spell())
        {
            yield return new WaitForEndOfFrame();
        }
        _readyToActive = false;
    }

    Vector2[] GetRandomPointsOfTarget(Vector2 targetPos)
    {
        int count = UnityEngine.Random.Range(levelDatas[level - 1].minCount, levelDatas[level - 1].maxCount + 1);
        List<Vector2> points = new List<Vector2>();
        while (count > 0)
        {
            count--;
            Vector2 worldPoint = new Vector2(targetPos.x + UnityEngine.Random.Range(-range.x, range.x), targetPos.y + UnityEngine.Random.Range(-range.y, range.y));
            points.Add(worldPoint);
        }
        return points.ToArray();
    }

    bool FarAwayOtherPoints(List<Vector2> allPoints, Vector2 point)
    {
        bool result = true;
        for (int i = 0; i < allPoints.Count; i++)
        {
            // Squared distances avoid a square root: with disBetweenPoints 1, a point 0.8 away
            // gives 0.64 < 1 and is rejected.
            if (Vector2.SqrMagnitude(allPoints[i] - point) < disBetweenPoints * disBetweenPoints)
            {
                result = false;
                break;
            }
        }
        return result;
    }

    bool Spell()
    {
        if (PlayOtherSkill(aniSkillParam, OnFinishSpell))
        {
            RecordDirectParam("Spell");
            return true;
        }
        return false;
    }

    // 动作播放结束，开始作用
    void OnFinishSpell(bool result)
    {
        if (result && GameVedioManager.instance.mode != GameVedioMode.rePlay)
        {
            DoSkill(_points);
        }
    }

    void DoSkill(Vector2[] points)
    {
        // The points are recorded under "DoSkill" before launching. The facing is saved so that
        // arrows spawned later keep the direction from cast time.
        RecordArrayParam("DoSkill", points);
        _arrowDirection = cha.faceDirection;
        StartCoroutine(DoIEnumerator(points));

    }

    IEnumerator DoIEnumerator(Vector2[] points)
    {
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < points.Length; i++)
        {
            ArrowTargetPointEffect arrowTarget = Instantiate(arrowTargetEffectPre) as ArrowTargetPointEffect;
            // Markers use the point's y as z, the same depth rule the arrows and ground effects
            // follow, and appear arrowInterval seconds apart.
            arrowTarget.transform.position = new Vector3(points[i].x,points[i].y,points[i].y);
            arrowTarget.OnFinishEvent += OnFinishArrowTarget;
            yield return new WaitForSeconds(arrowInterval);
        }
    }

    //箭特效在目标点起始触发
    void OnFinishArrowTarget(Vector3 point)
    {
        // A stone prefab takes precedence. Without one, a random arrow prefab is used, tagged with
        // this caster's camp and the saved direction.
        if (dropStonePre != null)
        {
            DropStone stone = Instantiate(dropStonePre) as DropStone;
            stone.OnArriveEvent += OnArrive;
            stone.DropTo(point);
        }
        else {
            RainArrowEffect arrow = Instantiate(arrowEffectPres[UnityEngine.Random.Range(0, arrowEffectPres.Length)]) as RainArrowEffect;
            arrow.OnHitEvent += OnHitTarget;
            arrow.direction = _arrowDirection;
            arrow.camp = cha.camp;
            arrow.DropTo(point);
        }
    }

    void OnArrive(DropStone stone) 
    {
        if (GameVedioManager.instance.mode != GameVedioMode.rePlay)
        {
            // Outside replay mode, a stone hurts every valid enemy whose position lies inside the
            // stone's rectangle when it arrives.
            for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
            {
                temp = GameScriptManager.instance.allChasList[i];
                if (CharactorUtil.IsValid(temp) && (temp.camp != cha.camp))
                {
                    if (stone.InRectSize(temp.transform.position))
                    {
                        EnterSkillHurt(temp);
                    }
                }
            }
        }
    }

    void OnHitTarget(BaseCharactor target)
    {
        if (target != null)
        {
            EnterSkillHurt(target);
        }
    }

    protected override void SureHit(BaseCharactor target)
    {
        // Damage comes from the current level's data. The material swap and the buff are each
        // applied only when their asset is set.
        Hurt(target, levelDatas[level-1].damage);
        if (hitMaterial != null)
        {
            EFXManager.instance.SwithMaterial(target, hitMaterial, switchMaterialTime);
        }
        if (buffPre != null)
        {
            BaseBuff buff = Instantiate(buffPre) as BaseBuff;
            buff.timeLength = levelDatas[level - 1].buffTime;
            target.buffManager.AddBuff(buff);
        }

    }

    #region 数值读取接口
    public override BaseCDSkillLevelData[] GetCDSkillLevelDatas()
    {
        return levelDatas;
    }
    #endregion

    #region 数值结构
    [Serializable]
    public class RainSkillLevelData : BaseCDSkillLevelData
    {
        public int minCount;//在箭雨范围内的目标数个数，最小值
        public int maxCount;//在箭雨范围内的目标数个数，最大值
        public int damage;
        public float buffTime;//buff生效时间

    }
    #endregion
}
