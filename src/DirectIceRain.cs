/*
 * Casts a row of ice spears across the visible screen width at the caster's height. Update fires
 * the skill when it is ready and the current target is valid. Once the animation succeeds,
 * DoActive spawns one spear per level count, spaced evenly from one screen edge toward the other,
 * with random jitter and random delays. Each spear's hit goes through EnterSkillHurt into SureHit,
 * which deals the level's power and can attach a buff.
 */
using UnityEngine;
using System.Collections;
using System;
using Syrivel.plugins;

/// <summary>
/// 从场景一侧至另一侧连续飞来的若干冰矛
/// </summary>
public class DirectIceRain : ACDChaSkill
{
    public bool showHurtValue = false;//飞行过生效伤害后是否显示特效

    public IceRainArrow[] arrowPres;

    [Tooltip("每点智力增加的法术攻击力")]
    public float addPowerPerIQ;//每点智力增加的法术攻击力

    public Material effectMaterial;//击中后的材质
    public BaseBuff buffPre;//技能产生的buff
    public float minInterval = 0.1f;//箭雨之间的施放间隔最小值
    public float maxInterval = 0.2f;//箭雨之间的施放间隔最大值
    public Vector2 range = new Vector2(2f, 1f);
    public float materialTime = 0.3f;//转换材质时间
    public float buffTime = 2;//技能产生的buff持续时间

    public DirectIceRainLevelData[] levelDatas;//冰矛雨配置数据

    void Update()
    {
        if (CanActive() && CharactorUtil.IsValid(cha.currentTarget))
        {
            Active();
        }
    }

    void Active()
    {
        PlaySkill(OnFinishSkill);

    }

    void OnFinishSkill(bool result)
    {
        if (result)
        {
            StartCoroutine(DoActive());
        }
    }

    IEnumerator DoActive()
    {
        // The screen corners are converted to world space and pinned to the caster's y, so the
        // spears form a horizontal line through the caster.
        Vector2 leftPos = Camera.main.ScreenToWorldPoint(new Vector2(0, 0));
        leftPos.y = this.transform.position.y;
        Vector2 rightPos = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, 0));
        rightPos.y = this.transform.position.y;

        int count = levelDatas[level-1].count;
        Vector2 startPos = rightPos;
        // Example: with the left edge at x=-8, the right edge at 8 and count 4, addx is -4, so
        // spears land near x 8, 4, 0 and -4. Facing right flips this to -8, -4, 0 and 4.
        float addx = (leftPos.x - rightPos.x) / count;
        if (cha.faceDirection == DirectionType.Right)
        {
            startPos = leftPos;
            addx *= -1;
        }
        // The facing is captured before the first yield, so every spear keeps the direction from
        // cast time even if the caster turns.
        DirectionType faceDirection = cha.faceDirection;
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < count; i++)
        {
            Vector2 point = new Vector2(startPos.x + i * addx + UnityEngine.Random.Range(-range.x, range.x), startPos.y + UnityEngine.Random.Range(-range.y, range.y));
            // Integer Random.Range excludes its upper bound, so any prefab index from 0 to
            // Length-1 can be picked.
            IceRainArrow arrow = Instantiate(arrowPres[UnityEngine.Random.Range(0, arrowPres.Length)]) as IceRainArrow;
            arrow.OnHitEvent = OnHit;
            arrow.camp = cha.camp;
            arrow.fromDirection = faceDirection;
            arrow.MoveTo(point);
            yield return new WaitForSeconds(UnityEngine.Random.Range(minInterval, maxInterval));
        }
    }

    void OnHit(BaseCharactor target)
    {
        EnterSkillHurt(target);
    }

    protected override void SureHit(BaseCharactor target)
    {
        Hurt(target, levelDatas[level - 1].power);
        if (buffPre != null)
        {
            BaseBuff buff = Instantiate(buffPre) as BaseBuff;
            buff.timeLength = buffTime;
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
    public class DirectIceRainLevelData : BaseCDSkillLevelData
    {
        public int count;//施放总次数
        public int power;//中箭伤害

    }
    #endregion
}
