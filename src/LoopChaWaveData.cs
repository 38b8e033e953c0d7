/*
 * Serializable spawn entry for one character in looping waves.
 */
using UnityEngine;
using System;

[Serializable]
public class LoopChaWaveData {
    public BaseCharactor charactor;
    public float baseWeight = 1;
    public float weightMul;
    public bool noReadyPoint;
    public bool inSceneBirth;
    public int birtDataIndex;
    public NormalEffect birthEffect;

    /// <summary>
    /// Linear weight: baseWeight 1 and weightMul 0.5 at wave 4 give 3.
    /// </summary>
    public float GetWeight(int waveIndex) {
        return baseWeight + weightMul * waveIndex;
    }


}
