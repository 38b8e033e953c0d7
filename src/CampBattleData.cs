/*
 * Keeps one damage and healing record per character name for a camp, created on first use by any
 * of the four event methods.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class CampBattleData
{

    public List<ChaBattleData> chaDataList = new List<ChaBattleData>();
    public Dictionary<string, ChaBattleData> chaDataMap = new Dictionary<string, ChaBattleData>();

    private ChaBattleData GetChaBattleData(string chaName)
    {
        // A new record is put in both the map, for lookup, and the list, so the list holds records
        // in the order names first appeared.
        if (chaDataMap.ContainsKey(chaName))
        {
            return chaDataMap[chaName];
        }
        ChaBattleData battleData = new ChaBattleData();
        battleData.chaName = chaName;
        chaDataMap.Add(chaName, battleData);
        chaDataList.Add(battleData);
        return battleData;
    }

    public void OnGetHurt(string chaName, int point)
    {
        GetChaBattleData(chaName).getHurtValue += point;
    }

    public void OnOutHurt(string chaName, int point)
    {
        GetChaBattleData(chaName).outHurtValue += point;
    }

    public void OnOutCure(string chaName, int point)
    {
        GetChaBattleData(chaName).outCureValue += point;
    }

    public void OnGetCure(string chaName, int point)
    {
        GetChaBattleData(chaName).getCureValue += point;
    }

}
