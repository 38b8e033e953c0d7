/*
 * AllFBDataEntity keeps a saved record for each dungeon: runs counted since the last reset, when
 * counting began, and a seed. FBConfig holds inspector values for opening cost, drop bonuses,
 * texts and the endless-dungeon refresh. GetEndlessDropRate turns a seed into a repeatable drop
 * bonus. It makes a weighted pick of a range, then a uniform draw inside that range.
 */
using Syrivel.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AllFBDataEntity
{
    /// <summary>
    /// Records are found by fbName with a linear scan, and the first match wins.
    /// </summary>
    public List<FBMapDataEntity> fbs = new List<FBMapDataEntity>();

    public int GetCount(string fbName)
    {
        int result = 0;
        for (int i = 0;i<fbs.Count; i++)
        {
            // An unknown dungeon counts as 0.
            if (fbs[i].fbName == fbName)
            {
                result = fbs[i].count;
                break;
            }
        }
        return result;
    }

    public void ResetAllFBsCount()
    {
        for (int i = 0; i < fbs.Count; i++)
        {
            fbs[i].count = 0;
        }
    }
    public void RestFBCount(string fbName)
    {
        for (int i = 0; i < fbs.Count; i++)
        {
            if (fbs[i].fbName == fbName)
            {
                fbs[i].count = 0;
                break;
            }
        }
    }
    public void AddFBCount(string fbName)
    {
        FBMapDataEntity de = null;
        for (int i = 0; i < fbs.Count; i++)
        {
            if (fbs[i].fbName == fbName)
            {
                de = fbs[i];
                break;
            }
        }
        if (de == null)
        {
            de = new FBMapDataEntity();
            de.fbName = fbName;
            fbs.Add(de);
        }
        // beginTime is stamped only on the first increment after creation or a reset, so it marks
        // when the current count started.
        if (de.count == 0)
        {
            de.beginTime = GlobalUtil.GetNowDateTime().ToString();    
        }
        de.count++;
    }
    /// <summary>
    /// Get-or-create: an unknown name adds a new record with count 0 to the saved list, so even a
    /// read changes the save data.
    /// </summary>
    public FBMapDataEntity GetFBMapDataEntity(string fbName)
    {
        for (int i = 0; i < fbs.Count; i++)
        {
            if (fbs[i].fbName == fbName)
            {
                return fbs[i];
            }
        }
        FBMapDataEntity de = new FBMapDataEntity();
        de.fbName = fbName;
        fbs.Add(de);
        return de;
    }
}
/// <summary>
/// 副本存档实体
/// </summary>
[Serializable]
public class FBMapDataEntity
{
    public string fbName;//副本名称
    public string beginTime;//副本开始时间
    public int count;
    public int seed;
}


public class FBConfig : MonoBehaviour
{
    [Header("开启副本所需金币公式，x为当天已经完成的次数:",order=1)]
    [Header("openA*Mathf.Pow(openB,x)",order=2)]
    [Space(30,order=3)]
    [Space(10,order=0)]
    public float openA;
    public float openB;

    [Space(10,order=0)]
    [Space(30,order=3)]
    [Header("副本掉率加成公式，x为当天已经完成的次数:", order = 1)]
    [Header("(x*dropRateB/(dropRateA+x*dropRateB))*dropRateMax", order = 3)]
    [Header("注意：掉落为倍数，不是百分比:",order=2)]
    public float dropRateA;
    public float dropRateB;
    [Header("无尽副本掉率加成")]
    /// <summary>
    /// 无尽副本掉率加权范围
    /// </summary>
    public RandomRateWeightArea[] endlessDropRateAdds;
    [Tooltip("最大加成倍数")]
    public float dropRateMax = 4;//最大加成倍数
    [Header("副本地图相关提示信息",order=1)]
    [Space(10,order=0)]
    public string dayTip="天";
    public string hourTip = "小时";
    public string minuteTip = "分钟";
    public string secondTip = "秒";
    public string noMoneyTip = "您身上的金币不足，无法开启该副本";

    [Space(10,order=0)]
    [Header("无尽副本掉率加成刷新间隔（小时）", order = 1)]
    public float endlessRefreshInterval = 6f;
    [Header("刷新无尽副本花费")]
    public int refreshEndlessFBCost = 500;

    public float GetEndlessDropRate(int seed)
    {
        float weightCount = 0;
        for (int i = 0; i < endlessDropRateAdds.Length; i++)
        {
            weightCount += endlessDropRateAdds[i].weight;
        }
        // The same seed always gives the same area and rate, because both draws come in order from
        // this one seeded generator.
        System.Random r = new System.Random(seed);
        //随机获得一个小数，放大到权重总和
        double d = r.NextDouble() * weightCount;
        double cur = 0;
        // At least one entry needs a positive weight; otherwise no area matches and area stays
        // null.
        RandomRateWeightArea area = null;
        for (int i = 0; i < endlessDropRateAdds.Length; i++)
        {
            cur += endlessDropRateAdds[i].weight;
            if (d < cur)
            {
                area = endlessDropRateAdds[i];
                break;
            }
        }
        //获得掉率
        double add = r.NextDouble() * (area.maxRateAddPercent - area.minRateAddPercent) + area.minRateAddPercent;
        // The bounds are percents. With min 10, max 30 and a draw of 0.25, the bonus is 15,
        // returned as 0.15.
        return (float)(add/100);
    }
}
