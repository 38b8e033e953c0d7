/*
 * Serializable looping-wave settings that pick a character by weighted random draw and give a
 * jittered spawn interval that shrinks as the wave index rises.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class LoopWaveData {
    public float spawnInterval;
    public float b;
    public int waveCount;
    public float waveTime;
    public float beginWaveDelay;
    public int beginMinCount;

    public int minSameBirthCount = 1;
    public int maxSameBirthCount = 1;
    public List<LoopChaWaveData> chas = new List<LoopChaWaveData>();

    public LoopChaWaveData GetCha(int waveIndex) {
        float sumWeight = 0;
        for (int i = 0; i < chas.Count; i++) {
            sumWeight = sumWeight + chas[i].GetWeight(waveIndex);
        }

        float curW = 0;
        float r = UnityEngine.Random.Range(0, sumWeight);
        for (int i = 0; i < chas.Count; i++) {
            curW += chas[i].GetWeight(waveIndex);
            if (r < curW) {
                return chas[i];
            }
        }
        // Reached when the draw lands exactly on the full sum, which the float Range can return.
        return chas[0];
    }

    public float getSpInterval(int waveIndex) {
        // With spawnInterval 2 and b 2, wave 0 gives 2, wave 1 gives 1 and wave 3 gives 0.5,
        // before the ±10% jitter below.
        float interval = spawnInterval * (1 - spawnInterval * waveIndex / (waveIndex * spawnInterval + b));
        interval *= UnityEngine.Random.Range(0.9f, 1.1f);
        return interval;
    }
}
