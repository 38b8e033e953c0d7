using UnityEngine;

/// <summary>
/// Per-spawn-point pacing and a cap on live monsters.
/// </summary>
public class MapWave : MonoBehaviour {
    /// <summary>
    /// 每个刷怪点刷怪间隔
    /// </summary>
    public float spawnInterval;

    /// <summary>
    /// 允许同时存在怪物的最大数量
    /// </summary>
    public int maxBattleCount;
}
