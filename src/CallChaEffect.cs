/*
 * On a character that is not a mirror copy, this listens for after-attack events. On a non-missed
 * skill hit that passes the chancePercent roll, it picks one entry from addWaveDataList by weight
 * and adds its wave data to the current map wave.
 */
using System.Collections.Generic;
using UnityEngine;

public class CallChaEffect : AEffect
{
    [Range(0, 100)]
    public float chancePercent;
    [System.Serializable]
    public class WeightAddWaveData
    {
        public AddWaveData waveData;
        public float weight = 1f;
    }
    public List<WeightAddWaveData> addWaveDataList = new List<WeightAddWaveData>();


    private float totalWeight;

    protected override void OnSetCha(BaseCharactor charactor)
    {
        base.OnSetCha(charactor);
        if (!cha.iSMirroring)
        {
            charactor.AddOnAfterAttackEvent(OnAfterAttack);
            for (int i = 0; i < addWaveDataList.Count; i++)
            {
                // The weights are summed once at setup for use in the weighted pick.
                totalWeight += addWaveDataList[i].weight;
            }
        }
    }

    private void OnAfterAttack(HurtData hd)
    {
        if (FBattleManager.instance != null && !hd.miss && hd.fromType == HurtFromType.ChaSkill && Random.Range(0f, 100f) < this.chancePercent)
        {
            AddWaveData wd = null;
            float temp = 0f;
            // Weighted pick: with weights 1 and 3 the total is 4, so a roll of 2.5 passes the
            // first entry (running sum 1) and selects the second (running sum 4).
            float random = Random.Range(0, totalWeight);
            for (int i = 0; i < addWaveDataList.Count; i++)
            {
                temp += addWaveDataList[i].weight;
                if (random < temp)
                {
                    wd = addWaveDataList[i].waveData;
                    break;
                }
            }

            FBattleManager.instance.waveManager.currentMapWave.AddNewWaveData(wd);
        }
    }

    protected override void OnDestroy()
    {
        if (cha != null)
        {
            cha.RemoveOnAfterAttackEvent(OnAfterAttack);
        }
        base.OnDestroy();
    }
}
