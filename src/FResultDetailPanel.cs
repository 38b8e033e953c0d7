/*
 * Shows, on up to five rows, each allied character's damage dealt and taken in the last battle
 * result.
 */
using UnityEngine;
using System.Collections.Generic;

public class FResultDetailPanel : MonoBehaviour
{
    public FDetailHeroBtt[] heroBtts = new FDetailHeroBtt[5];

    public void Render()
    {
        BattleResultData battleData = GameManager.instance.battleData;
        List<ChaBattleData> chaDatas = new List<ChaBattleData>(battleData.allianceBattleData.chaDataList);
        // One maximum is taken over both dealt and taken values and passed to every row. For
        // example, 800 dealt by one hero and 1200 taken by another give 1200.
        long maxValue = 0;
        for(int i = 0; i < chaDatas.Count; i++)
        {
            maxValue = (long)Mathf.Max(chaDatas[i].getHurtValue, maxValue);
            maxValue = (long)Mathf.Max(chaDatas[i].outHurtValue, maxValue);
        }

        for(int i = 0; i < heroBtts.Length; i++)
        {
            if(i < chaDatas.Count)
            {
                heroBtts[i].gameObject.SetActive(true);
                heroBtts[i].Render(chaDatas[i].chaName, chaDatas[i].outHurtValue, chaDatas[i].getHurtValue, maxValue);
            }
            else
            {
                heroBtts[i].gameObject.SetActive(false);
            }
        }
    }
}
