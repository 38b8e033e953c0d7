/*
 * Arrow rain skill: a successful cast sets the cooldown and starts a coroutine that drops a random
 * number of arrows around skillPoint, spaced by random delays. Each arrow instance gets a
 * back-reference to this skill. Execute applies a material flash and damage to the single
 * character whose id it is handed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Syrivel.plugins;

/// <summary>
/// 箭雨技能
/// </summary>
public class ArrowRain : ABasePlayerSkill
{
    #region 变量
    /// <summary>
    /// 箭的预制
    /// </summary>
    public ArrowRainAnimation arrowPre;
    /// <summary>
    /// 最小间隔
    /// </summary>
    public float minInterval = 0.1f;
    /// <summary>
    /// 最大间隔
    /// </summary>
    public float maxInterval = 0.2f;
    public Material effectMaterial;
    public float materialTime = 0.3f;
    public Vector2 range = new Vector2(2, 1);
    public List<ArrowRainLevelData> levelDatas = new List<ArrowRainLevelData>();
    #endregion

    public override bool Active()
    {
        if (base.Active())
        {
            lastExecuteTime = Time.time;
            // Stopping the running coroutine first means a new cast replaces an unfinished rain
            // rather than running two at once.
            StopCoroutine("DoActive");
            StartCoroutine("DoActive");
            return true;
        }
        return false;
    }

    private IEnumerator DoActive()
    {
        // The +1 is needed because integer Random.Range excludes its upper bound. With minCount 3
        // and maxCount 5, the rain has 3, 4 or 5 arrows.
        int count = UnityEngine.Random.Range(levelDatas[level - 1].minCount, levelDatas[level - 1].maxCount + 1);
        yield return new WaitForEndOfFrame();
        while (count > 0)
        {
            count--;
            // skillPoint is read on every iteration, so a change to it during the rain moves the
            // remaining arrows.
            Vector2 point = new Vector2(skillPoint.x + UnityEngine.Random.Range(-range.x, range.x), skillPoint.y + UnityEngine.Random.Range(-range.y, range.y));
            if (MapGridFactory.instance != null)
            {
                GridNode node = MapGridFactory.instance.GetNode(point);
                // count was already decremented, so a point off the walkable grid drops that arrow
                // and moves on without waiting.
                if (node == null || !node.walkable)
                    continue;
            }
            ArrowRainAnimation arrow = GameObject.Instantiate(arrowPre);
            arrow.arrowRainSkill = this;
            arrow.MoveTo(point);
            yield return new WaitForSeconds(UnityEngine.Random.Range(minInterval, maxInterval));
        }
    }

    /// <summary>
    /// 执行
    /// </summary>
    public void Execute(PlayerSkillExecuteData data)
    {
        RecordDirectParam("Execute", data);

        // Only the first id is used, and the caller must supply at least one.
        BaseCharactor target = (BaseCharactor)GameScriptManager.instance.GetScript(data.ids[0]);

        if (effectMaterial != null)
        {
            EFXManager.instance.SwithMaterial(target, effectMaterial, materialTime);
        }

        HurtData hurtData = CreateHurtData();
        if (hurtData != null)
        {
            hurtData.to = target;
            CharactorUtil.CalculateHurtData(hurtData);
            DoHurtValueTip(hurtData);
            CharactorUtil.Hurt(hurtData);
        }
    }

    public override int GetMaxLevel()
    {
        return levelDatas.Count;
    }

    public override object GetLevelData(int level)
    {
        if (level < 1)
            return null;
        // Levels are 1-based: level 1 reads index 0.
        return levelDatas[level - 1];
    }

    public override bool needPoint
    {
        get
        {
            return true;
        }
    }
}

/// <summary>
/// 箭雨等级
/// </summary>
[System.Serializable]
public class ArrowRainLevelData : ABasePSkillData
{
    /// <summary>
    /// 最小数量
    /// </summary>
    public int minCount;
    /// <summary>
    /// 最大数量
    /// </summary>
    public int maxCount;
}
