/*
 * Casts a volley of falling arrows around a target point. Update picks the point, and Active
 * starts the cast animation and stores that point. When the animation finishes, a coroutine spawns
 * a random number of arrows scattered in a rectangle around the point. Each arrow reports its hit
 * to OnArrowHitTarget, which goes through EnterSkillHurt into SureHit for damage and then DoBuff
 * for the material swap and the buff.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IceRain : ACDChaSkill
{
    public bool showHurtValue;

    public IceRainArrow[] arrowPres;

    [Tooltip("每点智力增加的法术攻击力")]
    public float addPowerPerIQ;

    [Header("对短文英雄造成伤害的系数")]
    public float heroMul = 1f;

    public Material effectMaterial;

    public BaseBuff buffPre;

    [Tooltip("是否随机目标")]
    public bool randomTarget;

    public float minInterval = 0.1f;
    public float maxInterval = 0.2f;

    public Vector2 range = new Vector2(2, 1);

    public float materialTime = 0.3f;
    public float buffTime = 2f;

    /// <summary>
    /// Indexed by level - 1, so level 1 reads the first entry for arrow counts and base power.
    /// </summary>
    public IceRainLevelData[] levelDatas = null;
    private Vector2 _targetPos;

    private BaseCharactor temp;

    void Update()
    {
        if(CanActive() && CharactorUtil.IsValid(cha.currentTarget))
        {
            // In random mode the victim is any valid enemy in the character list, with no
            // attack-range check; the current target only has to be valid.
            if(randomTarget)
            {
                var target = GetTarget();
                if(target != null)
                {
                    Active(target.transform.position);
                }
            }
            else if (CharactorUtil.InAttackArea(cha, cha.currentTarget))
            {
                Active(cha.currentTarget.transform.position);
            }
        }
    }

    /// <summary>
    /// Reused across calls and cleared at the start of each GetTarget.
    /// </summary>
    private List<BaseCharactor> _tempList = new List<BaseCharactor>();
    private BaseCharactor GetTarget()
    {
        BaseCharactor result = null;
        _tempList.Clear();
        for(int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
        {
            temp = GameScriptManager.instance.allChasList[i];
            if(CharactorUtil.IsValid(temp) && temp.camp != cha.camp)
            {
                _tempList.Add(temp);
            }
        }

        if(_tempList.Count > 0)
        {
            result = _tempList[Random.Range(0, _tempList.Count)];
        }

        return result;
    }

    private DirectionType _direction;
    public DirectionType direction
    {
        get
        {
            return _direction;
        }
    }

    /// <summary>
    /// When PlaySkill refuses, nothing is recorded or stored. The direction set here is later
    /// copied onto every arrow as fromDirection.
    /// </summary>
    private void Active(Vector2 targetPos)
    {
        if (PlaySkill(OnFinishSkillAni))
        {
            if (targetPos.x < cha.transform.position.x)
            {
                _direction = DirectionType.Left;
            }
            else
            {
                _direction = DirectionType.Right;
            }
            cha.behaviour.SetSkillFaceTarget(targetPos);

            RecordDirectParam("Active", targetPos);

            // Stored because the finish callback only receives a bool, so DoActive reads the point
            // from here.
            _targetPos = targetPos;
        }
    }

    IEnumerator DoActive(Vector2 targetPos)
    {
        // The integer Random.Range excludes its upper bound, hence the + 1: minCount 3 and
        // maxCount 5 give 3, 4 or 5 arrows.
        int count = Random.Range(levelDatas[level - 1].minCount, levelDatas[level - 1].maxCount + 1);
        yield return new WaitForEndOfFrame();

        while(count > 0)
        {
            count--;
            // Each axis is offset on its own; with range (2, 1) and target (10, 4), x lands in
            // 8..12 and y in 3..5.
            Vector2 point = new Vector2(targetPos.x + Random.Range(-range.x, range.x),
                                                   targetPos.y + Random.Range(-range.y, range.y));


            IceRainArrow arrow = Object.Instantiate(arrowPres[Random.Range(0, arrowPres.Length)]) as IceRainArrow;
            arrow.OnHitEvent += OnArrowHitTarget;
            arrow.camp = cha.camp;
            arrow.fromDirection = _direction;
            arrow.MoveTo(point);

            yield return new WaitForSeconds(Random.Range(minInterval, maxInterval));
        }
    }

    private void OnFinishSkillAni(bool result)
    {
        if(result)
        {
            StartCoroutine(DoActive(_targetPos));
        }
    }

    public override BaseCDSkillLevelData[] GetCDSkillLevelDatas()
    {
        return levelDatas;
    }

    public void OnArrowHitTarget(BaseCharactor target)
    {
        // In replay mode arrow hits apply no damage.
        if(GameVedioManager.instance.mode != GameVedioMode.rePlay)
        {
            if (target != null)
            {
                EnterSkillHurt(target);
            }
        }
    }

    protected override void SureHit(BaseCharactor target)
    {
        // For example, power 50 with intelligence 20 and addPowerPerIQ 1.5 gives 80, which is then
        // multiplied by heroMul against heroes.
        float damage = levelDatas[level - 1].power + cha.property.intelligence * addPowerPerIQ;
        if (target.hero)
        {
            damage *= heroMul;
        }

        Hurt(target, damage);

        DoBuff(target);
    }

    private void DoBuff(BaseCharactor target)
    {
        if(effectMaterial != null)
        {
            EFXManager.instance.SwithMaterial(target, effectMaterial, materialTime);
        }

        if(buffPre != null)
        {
            // The prefab is cloned so each hit gets its own buff instance, lasting buffTime.
            var buff = Object.Instantiate(buffPre) as BaseBuff;
            buff.timeLength = buffTime;
            target.buffManager.AddBuff(buff);
        }
    }
}
