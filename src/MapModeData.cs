/*
 * Serializable per-difficulty map settings: hero and passive-skill limits, unlock targets, and the
 * characters listed for the map tip, with name lookups over that list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MapModeData {

    public bool noSkull;
    public MapMode mode;
    public int maxHeroCount;
    public int maxPSkillcount;
    public string unLockHero;
    public int unLockInitLevel;
    public string unlockPSkill;
    /// <summary>
    /// Not saved with the rest of the data.
    /// </summary>
    [NonSerialized] public bool firstFinish;

    public List<MapTipCharactorInfo> charactors = new List<MapTipCharactorInfo>();

    public MapModeData(MapMode mode) {
        this.mode = mode;
    }


    /// <summary>
    /// Linear scan by name; entries with a null name are skipped, and an empty list returns false.
    /// </summary>
    public bool Contains(string chaName) {
        bool res = false;
        for (int i = 0; i < charactors.Count; i++) {
            if (charactors[i].charactor != null && charactors[i].charactor == chaName) {
                res = true;
                break;
            }
        }
        return res;
    }

    /// <summary>
    /// Returns the first entry with a matching name, so later duplicates are never returned; null
    /// when none matches.
    /// </summary>
    public MapTipCharactorInfo GetCharactorInfo(string chaName) {
        MapTipCharactorInfo c = null;
        for (int i = 0; i < charactors.Count; i++) {
            if (charactors[i].charactor != null && charactors[i].charactor == chaName) {
                c = charactors[i];
                break;
            }
        }
        return c;
    }
}


[Serializable]
public class MapTipCharactorInfo {
    public string charactor;
    public int level;
    public bool show;
    public int count;

    public MapTipCharactorInfo(string cha, int level, bool show, int count) {
        charactor = cha;
        this.level = level;
        this.show = show;
        this.count = count;
    }
}
