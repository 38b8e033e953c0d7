/*
 * Accumulates the outcome of one battle: gold, diamonds, dropped items, and per-character damage
 * and healing totals. Each hurt or cure event goes to the alliance record when the character's
 * camp is Alliance, and to the tribe record for any other camp. Events are keyed by the name
 * GetChaName picks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class BattleResultData
{
    public bool errorEnd = false;

    public float beginTime = 0;

    public float endTime = 0;

    public int gold = 0;

    public int diamond = 0;

    public List<ItemEntity> dropItems = new List<ItemEntity>();

    public CampBattleData allianceBattleData = new CampBattleData();

    public CampBattleData tribeBattleData = new CampBattleData();

    public void AddDropItem(ItemEntity item)
    {
        this.dropItems.Add(item);
    }

    public void AddGold(int addGold)
    {
        this.gold += addGold;
    }

    public void AddDiamond(int addDiamond)
    {
        this.diamond += addDiamond;
    }

    public void OnGetHurt(BaseCharactor cha, int point)
    {
        if (cha.camp == CampType.Alliance)
        {
            this.allianceBattleData.OnGetHurt(GetChaName(cha),point);
        }
        else
        {
            this.tribeBattleData.OnGetHurt(GetChaName(cha), point);
        }
    }

    public void OnOutHurt(BaseCharactor cha, int point)
    {
        if (cha.camp == CampType.Alliance)
        {
            this.allianceBattleData.OnOutHurt(GetChaName(cha), point);
        }
        else
        {
            this.tribeBattleData.OnOutHurt(GetChaName(cha), point);
        }
    }

    public void OnGetCure(BaseCharactor cha, int point)
    {
        if (cha.camp == CampType.Alliance)
        {
            this.allianceBattleData.OnGetCure(GetChaName(cha), point);
        }
        else
        {
            this.tribeBattleData.OnGetCure(GetChaName(cha), point);
        }
    }

    public void OnOutCure(BaseCharactor cha, int point)
    {
        if (cha.camp == CampType.Alliance)
        {
            this.allianceBattleData.OnOutCure(GetChaName(cha), point);
        }
        else
        {
            this.tribeBattleData.OnOutCure(GetChaName(cha), point);
        }
    }

    private string GetChaName(BaseCharactor cha)
    {
        // The knight name wins first. A mirror copy with a known owner is recorded under its
        // owner's name, so its numbers add into the owner's entry; otherwise the character's own
        // name is used.
        if(cha.knightName != null)
        {
            return cha.knightName;
        }
        else if(cha.iSMirroring && cha.mirrorOwnerChaName != null)
        {
            return cha.mirrorOwnerChaName;
        }
        else
        {
            return cha.charactorName;
        }
       
    }
 


}
