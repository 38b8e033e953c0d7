/*
 * Holds reward formula coefficients and per-level map tips on a prefab loaded from Resources at
 * Init/MapInfos. The config property loads and caches it on first use, and Reload loads it again.
 * SetConfig swaps in a non-null replacement. GetMapTipEntity scans mapInfos for an exact levelName
 * match and returns null when none matches.
 */
using UnityEngine;
using System.Collections.Generic;
using Syrivel.Utils;

public class MapsInfoConfig : MonoBehaviour
{
    /// <summary>
    /// Example of the header's formula: A 1, B 2 and C 3 at level 4 give 16 + 8 + 3 = 27.
    /// </summary>
    [Header("关卡奖励计算公式(level为关卡等级)：A*level*level+B*level+C")]
    public float expA;
    public float expB;
    public float expC;
    public float goldA;
    public float goldB;
    public float goldC;
    public float diamondA;
    public float diamondB;
    public float diamondC;
    public List<MapTipEntity> mapInfos;
    private static MapsInfoConfig _config;

    public static MapsInfoConfig config
    {
        get
        {
            if(_config == null)
            {
                GameObject obj = Resources.Load("Init/MapInfos", typeof(GameObject)) as GameObject;

                if(obj != null)
                {
                    _config = obj.GetComponent<MapsInfoConfig>();
                }
            }

            return _config;
        }
    }

    public static void Reload()
    {
        GameObject obj = Resources.Load("Init/MapInfos", typeof(GameObject)) as GameObject;
        
        // A failed load keeps the previously cached config.
        if(obj != null)
        {
            _config = obj.GetComponent<MapsInfoConfig>();
        }
    }

    public static MapTipEntity GetMapTipEntity(string levelName)
    {
        if(_config == null)
        {
            _config = config;
        }

        for(int i = 0; i < _config.mapInfos.Count; i ++)
        {
            if(_config.mapInfos[i].levelName == levelName)
            {
                return _config.mapInfos[i];
            }
        }

        return null;
    }

    public static void SetConfig(MapsInfoConfig newConfig)
    {
        if(newConfig != null)
        {
            _config = newConfig;
        }
    }
}
