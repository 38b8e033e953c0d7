/*
 * Saved achievement data. Gameplay listeners bump its running counters, it holds each
 * achievement's finish and reward state, and it keeps tallies of experience purchases per level
 * and online wins per hero count. Achievement state is serialized in cjList, while _cjMap is a
 * lookup over the same entries that is built lazily. GetCJ keeps the two in step by adding each
 * new entry to both. CheckHasNewCJ recomputes newCJ from cjList. Both nested tallies are found by
 * linear search on their key, and an entry is created the first time that key is written.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Pathfinding.Serialization.JsonFx;

[Serializable]
public class CJArchive
{
    public int gold;
    public int diamond;
    public int killCount;
    /// <summary>
    /// 融合篡改生命种子的次像
    /// </summary>
    public int fusionCount;
    /// <summary>
    /// 偷水晶
    /// </summary>
    public int starCount;
    /// <summary>
    /// 雷切传送门次数
    /// </summary>
    public int rachelTransCount;

    /// <summary>
    /// 阳浩闪避次数
    /// </summary>
    public int yanghaoNarrowCount;

    /// <summary>
    /// 阿瓦隆护盾吸收的伤害
    /// </summary>
    public int avalonShieldCount;
    /// <summary>
    /// 闪避乌鸦化身透明状态次数
    /// </summary>
    public int crowAvatarCount;
    /// <summary>
    /// 魔法飞弹杀敌个数
    /// </summary>
    public int deloraMagicArrowKillCount;
    /// <summary>
    /// 打掉敌人坐骑的次数
    /// </summary>
    public int eoghanDownHorseCount;
    /// <summary>
    /// 兰斯的伙伴
    /// </summary>
    public int lanceBrotherCount;
    /// <summary>
    /// 新成就完成但未领取奖励
    /// </summary>
    public bool newCJ;
    /// <summary>
    /// 当前库存的页数索引位置
    /// </summary>
    public int cjPageIndex;
    /// <summary>
    /// Excluded from both serializers, so after a load it is null and gets rebuilt from cjList on
    /// the next GetCJ.
    /// </summary>
    [NonSerialized, JsonIgnore]
    private Dictionary<string, BaseCJEntity> _cjMap;
    public List<ExpBuyCJArchive> expBuyCounts = new List<ExpBuyCJArchive>();
    public List<BattleNetHeroArchive> battleNetHeroArchive = new List<BattleNetHeroArchive>();
    public List<BaseCJEntity> cjList = new List<BaseCJEntity>();

    public void AddGold(int value)
    {
        gold += value;
    }

    public void AddDiamond(int value)
    {
        diamond += value;
    }

    public void AddKill()
    {
        killCount++;
    }

    /// <summary>
    /// Builds the lookup only once, on first use; Dictionary.Add throws if cjList holds two entries
    /// with the same cjName.
    /// </summary>
    private void CreatCjMap()
    {
        if (_cjMap == null)
        {
            _cjMap = new Dictionary<string, BaseCJEntity>();
            for (int i = 0; i < cjList.Count; i++)
            {
                _cjMap.Add(cjList[i].cjName, cjList[i]);
            }
        }
    }
    /// <summary>
    /// 根据名称获取成就，不在列表的则新建一个
    /// </summary>
    /// <param name="cjName"></param>
    /// <returns></returns>
    public BaseCJEntity GetCJ(string cjName)
    {
        CreatCjMap();
        // An unknown name gets a fresh unfinished, unreceived entry. It is added to both the map
        // and cjList, so it is saved with the archive.
        if (!_cjMap.ContainsKey(cjName))
        {
            BaseCJEntity cj = new BaseCJEntity();
            cj.cjName = cjName;
            _cjMap.Add(cjName, cj);
            cjList.Add(cj);
        }
        return _cjMap[cjName];
    }




    /// <summary>
    /// 检查是否有新完成的成就，并刷新标识
    /// </summary>
    public void CheckHasNewCJ()
    {
        // Reset first, so the flag turns false once every finished achievement has been received.
        newCJ = false;
        for (int i = 0; i < cjList.Count; i++)
        {
            if (cjList[i].finish && !cjList[i].receive)
            {
                newCJ = true;
                break;
            }
        }
    }

    /// <summary>
    /// Adds count to the tally for this level, creating a zero entry on the first purchase at that
    /// level. For example, BuyExp(3, 2) followed by BuyExp(3, 1) leaves level 3 at 3.
    /// </summary>
    public void BuyExp(int level, int count)
    {
        ExpBuyCJArchive entity = null;
        for (int i = 0; i < expBuyCounts.Count;i++)
        {
            if (expBuyCounts[i].level == level)
            {
                entity = expBuyCounts[i];
                break;
            }
        }
        if (entity == null)
        {
            entity = new ExpBuyCJArchive();
            entity.level = level;
            expBuyCounts.Add(entity);
        }
        entity.count += count;
    }

    /// <summary>
    /// Returns 0 for a level with no recorded purchases.
    /// </summary>
    public int GetBuyExpCount(int level)
    {
        ExpBuyCJArchive entity =null;
        for (int i = 0; i < expBuyCounts.Count;i++)
        {
            if (expBuyCounts[i].level == level)
            {
                entity = expBuyCounts[i];
                break;
            }
        }
        if (entity != null)
        {
            return entity.count;
        }
        return 0;
    }

    /// <summary>
    /// Adds one online win for teams of heroCount heroes, creating the entry on the first such win.
    /// </summary>
    public void WinBattleOnNet(int heroCount)
    {
        BattleNetHeroArchive entity = null;
        for (int i = 0; i < battleNetHeroArchive.Count; i++)
        {
            if (battleNetHeroArchive[i].heroCount == heroCount)
            {
                entity = battleNetHeroArchive[i];
                break;
            }
        }
        if (entity == null)
        {
            entity = new BattleNetHeroArchive();
            entity.heroCount = heroCount;
            battleNetHeroArchive.Add(entity);
        }
        entity.count++;
    }

    /// <summary>
    /// Returns 0 when no win has been recorded for that hero count.
    /// </summary>
    public int GetWinsOnNet(int heroCount)
    {
        BattleNetHeroArchive entity = null;
        for (int i = 0; i < battleNetHeroArchive.Count; i++)
        {
            if (battleNetHeroArchive[i].heroCount == heroCount)
            {
                entity = battleNetHeroArchive[i];
                break;
            }
        }
        if (entity != null)
        {
            return entity.count;
        }
        return 0;
    }

    /// <summary>
    /// One entry in expBuyCounts, holding the purchase tally for a single level.
    /// </summary>
    [Serializable]
    public class ExpBuyCJArchive
    {
        public int level;
        public int count;
    }
    [Serializable]
    public class BattleNetHeroArchive
    {
        public int heroCount;
        public int count;
    }
}
