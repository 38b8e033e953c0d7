/*
 * Serializable data for one scripted map wave: wave timing, the hero ready-point flag, spawned
 * monsters, cos characters and commands, and arena spawn entries, with a count of the arena
 * entries that name a character.
 */
using System;
using System.Collections.Generic;
using UnityEngine;




//场景通过配置文件应用行动的指令
[Serializable]
public class MapWaveData {
    public bool cosWave;

    public float spawnWait;
    [Tooltip("当上一波所剩于怪物数少于该值时，开始当前波")]
    public int beginMinCount;
    public float afterCosStayTime;
    /// <summary>
    /// 是否让英雄跑到准备点
    /// </summary>
    public bool herosMoveToReadyPoint;

    /// <summary>
    /// 出生的怪物列表
    /// </summary>
    public List<CharactorWaveData> charactors = new List<CharactorWaveData>();

    public List<BattleCosCharactor> cosCharactors = new List<BattleCosCharactor>();

    public List<BattleCosCommand> cosCommands = new List<BattleCosCommand>();

    /// <summary>
    /// 竞技场出生信息
    /// </summary>
    public List<CharactorWaveData> loopCharactors = new List<CharactorWaveData>();


    /// <summary>
    /// Counts only entries with a non-null character, so it can be lower than loopCharactors.Count.
    /// </summary>
    public int loopCharactorCount {
        get {
            int res = 0;
            for (int i = 0; i < loopCharactors.Count; i++) {
                if (loopCharactors[i].charactor != null) {
                    res = res + 1;
                }
            }
            return res;
        }
    }
}
