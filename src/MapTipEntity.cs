/*
 * Serializable description of one map: type, entry requirements, names and icon, three difficulty
 * settings, and completion rewards computed from the map level with coefficients in the shared
 * MapsInfoConfig.config.
 */
using System;
using UnityEngine;

[Serializable]
public class MapTipEntity {
    [Header("建议英雄等级")]
    public int fitHeroLevel;

    public int finishExp {
        // Quadratic in level, truncated to int; with expA 1, expB 2, expC 3 at level 4 this is 16
        // + 8 + 3 = 27.
        get { return (int)(MapsInfoConfig.config.expA * level * level + MapsInfoConfig.config.expB * level + MapsInfoConfig.config.expC); }
    }
    public int finishGold {
        get { return (int)(MapsInfoConfig.config.goldA * level * level + MapsInfoConfig.config.goldB * level + MapsInfoConfig.config.goldC); }
    }

    public int finishDiamond {
        get { return (int)(MapsInfoConfig.config.diamondA * level * level + MapsInfoConfig.config.diamondB * level + MapsInfoConfig.config.diamondC); }
    }

    public MapType type;
    public BaseItem needItem;
    public float fbOpenMul;
    public float fbDropRateMul;
    public int phyPower;
    public string levelName;
    public string needLevelName;
    [Header("安卓，前置地图显示名")]
    public string androidNeeLevelShowName;
    public int level;
    public Sprite icon;
    public string description;

    [Header("冷却时间，目前只对FB有效")]
    public int cd = 3600 * 24;

    public MapModeData normal = new MapModeData(MapMode.Normal);

    public MapModeData hard = new MapModeData(MapMode.Hard);

    public MapModeData veteran = new MapModeData(MapMode.Veteran);



    /// <summary>
    /// Any mode other than Normal or Hard falls through to the veteran data.
    /// </summary>
    public MapModeData GetData(MapMode mode) {
        if (mode == MapMode.Normal) {
            return normal;
        } else if (mode == MapMode.Hard) {
            return hard;
        } else {
            return veteran;
        }
    }

    /// <summary>
    /// Both lookups build a localization key from levelName plus a suffix.
    /// </summary>
    public string GetShowName() {
        return LanguageUtil.GetLevelValue(levelName + ".alias");
    }
    public string GetDes() {
        return LanguageUtil.GetLevelValue(levelName + ".des");
    }

    public bool isFB {
        // Every map type except LevelMap counts as FB.
        get { return type != MapType.LevelMap; }
    }
}
