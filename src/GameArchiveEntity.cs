/*
 * Whole save archive: currencies, heroes, player skills, map progress, bag, store and other data.
 * Create decodes the string with SecurityUtil, deserializes it and calls Init, which copies gold,
 * diamond, physical power and power bean into private encoded shadow fields. The Add* methods for
 * gold, diamond and power bean compare each public field with its shadow and flag otherData.cheat
 * on a mismatch. The Get* methods read only the shadows, and Validate writes the shadows back over
 * the public fields. The map helpers find or create MapLevelEntity records by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GameArchiveEntity : BaseEntity
{
    /// <summary>
    /// Static hook raised by AddGold, AddDiamond and AddPowerBean when a mismatch is found.
    /// Validate sets the cheat flag without raising it.
    /// </summary>
    public static Action OnCheatEvent;
    public long totalBuyDiamond;
    public string deviceId;

    public int runTime;
    public int level;
    public BagEntity bag = new BagEntity();
    public StoreEntity store = new StoreEntity();
    public List<HeroEntity> heros = new List<HeroEntity>();
    public List<PlayerSkillEntity> playerSkills = new List<PlayerSkillEntity>();
    public List<MapLevelEntity> maps = new List<MapLevelEntity>();
    public bool defendTip;
    public List<string> lastHeros = new List<string>();
    public List<string> lastPSkills = new List<string>();
    public long gold;
    public long diamond;
    public int phyPower;
    public int score;
    public TipEntity tip = new TipEntity();
    public float goldPA;
    public float diamondPA;
    public float expPA;
    public float scorePA;
    public float dropPA;
    public CJArchive cj = new CJArchive();
    public List<string> pets = new List<string>();
    public ArchiveOtherDataEntity otherData = new ArchiveOtherDataEntity();

    #region 作弊检测

    /// <summary>
    /// Shadow of diamond, stored in rD as the SecurityUtil encoding of value*3+3245. For example,
    /// 10 is stored as the encoding of "3275" and read back as (3275-3245)/3 = 10. A null rD or any
    /// decode or parse exception reads as 0.
    /// </summary>
    private long oldDiamond
    {
        get
        {
            if (rD != null)
            {
                try
                {
                    long value = long.Parse(SecurityUtil.DecodeConst(rD));
                    value = (value - 3245) / 3;
                    return value;
                }
                catch
                {
                    return 0;
                }
            }
            return 0;
        }
        set
        {
            long v = value * 3 + 3245;
            rD = SecurityUtil.EncodeConst(v + string.Empty);
        }
    }
    private string rD;

    /// <summary>
    /// Shadow of gold, using the same scheme with offset 146782 and storage in rG.
    /// </summary>
    private long oldGold
    {
        get
        {
            if (rG != null)
            {
                try
                {
                    long value = long.Parse(SecurityUtil.DecodeConst(rG));
                    value = (value - 146782) / 3;
                    return value;
                }
                catch
                {
                    return 0;
                }
            }
            return 0;
        }
        set
        {
            long v = value * 3 + 146782;
            rG = SecurityUtil.EncodeConst(v + string.Empty);
        }
    }
    private string rG;

    /// <summary>
    /// Shadow of otherData.powerBean, using the same scheme with int arithmetic, offset 342 and
    /// storage in rMB.
    /// </summary>
    private int oldPowerBean
    {
        get
        {
            if (rMB != null)
            {
                try
                {
                    int value = int.Parse(SecurityUtil.DecodeConst(rMB));
                    value = (value - 342) / 3;
                    return value;
                }
                catch
                {
                    return 0;
                }
            }
            return 0;
        }
        set
        {
            int v = value * 3 + 342;
            rMB = SecurityUtil.EncodeConst(v + string.Empty);
        }
    }
    private string rMB;

    /// <summary>
    /// Shadow of phyPower, using the same scheme with offset 2134 in rPP. Here a decode or parse
    /// failure is logged before 0 is returned.
    /// </summary>
    private int oldPhyPower
    {
        get
        {
            if (rPP != null)
            {
                try
                {
                    int value = int.Parse(SecurityUtil.DecodeConst(rPP));
                    value = (value - 2134) / 3;
                    return value;
                }
                catch (Exception e)
                {
                    Debug.Log(e);
                    return 0;
                }
            }
            return 0;
        }
        set
        {
            int v = value * 3 + 2134;
            rPP = SecurityUtil.EncodeConst(v + string.Empty);
        }
    }
    private string rPP;

    #endregion

    /// <summary>
    /// Init has to run right after deserialization so that the shadows agree with the loaded public
    /// values before any Add* call compares them.
    /// </summary>
    public static GameArchiveEntity Create(string encodeStr)
    {
        string decodeStr = SecurityUtil.DecodeConst(encodeStr);
        GameArchiveEntity archive = JsonUtil.DeserializeObject<GameArchiveEntity>(decodeStr);
        archive.Init();
        return archive;
    }

    /// <summary>
    /// Finds the map entry by name or appends a new one. Only Normal mode writes the finish flag,
    /// so for other modes the call just makes sure the entry exists.
    /// </summary>
    public void SetLevel(string mapName, MapMode mode, bool finish)
    {
        MapLevelEntity mapLevel = null;
        for (int i = 0; i < maps.Count; i++)
        {
            if (maps[i].mapName == mapName)
            {
                mapLevel = maps[i];
                break;
            }
        }
        if (mapLevel == null)
        {
            mapLevel = new MapLevelEntity(mapName);
            maps.Add(mapLevel);
        }
        if (mode == MapMode.Normal)
        {
            mapLevel.normal = finish;
        }
    }
    /// <summary>
    /// Finds or creates the entry, clears its new-map flag and adds one to its entry count.
    /// </summary>
    public void EnterLevel(string mapName)
    {
        MapLevelEntity mapLevel = null;
        for (int i = 0; i < maps.Count; i++)
        {
            if (maps[i].mapName == mapName)
            {
                mapLevel = maps[i];
                break;
            }
        }
        if (mapLevel == null)
        {
            mapLevel = new MapLevelEntity(mapName);
            maps.Add(mapLevel);
        }
        mapLevel.newMap = false;
        mapLevel.enterCount++;
    }

    /// <summary>
    /// Linear search by name that returns the first match, or null if there is none.
    /// </summary>
    public HeroEntity GetHero(string heroName)
    {
        HeroEntity entity = null;
        for (int i = 0; i < heros.Count; i++)
        {
            if (heros[i].heroName == heroName)
            {
                entity = heros[i];
                break;
            }
        }
        return entity;
    }
    public void LockHero(string heroName, bool locked)
    {
        HeroEntity hero = GetHero(heroName);
        if (hero != null)
        {
            hero.locked = locked;
        }
    }
    /// <summary>
    /// A hero whose name is already stored is ignored, so the instance stored first is the one
    /// kept.
    /// </summary>
    public void AddHero(HeroEntity hero)
    {
        if (GetHero(hero.heroName) == null)
        {
            heros.Add(hero);
        }
    }
    /// <summary>
    /// Same rule as AddHero, keyed on skill name.
    /// </summary>
    public void AddPSkill(PlayerSkillEntity pSkill)
    {
        if (GetPskill(pSkill.skillName) == null)
        {
            playerSkills.Add(pSkill);
        }
    }

    public PlayerSkillEntity GetPskill(string skillName)
    {
        PlayerSkillEntity entity = null;
        for (int i = 0; i < playerSkills.Count; i++)
        {
            if (playerSkills[i].skillName == skillName)
            {
                entity = playerSkills[i];
                break;
            }
        }
        return entity;
    }

    public MapLevelEntity GetLevel(string levelName)
    {
        MapLevelEntity entity = null;
        for (int i = 0; i < maps.Count; i++)
        {
            if (maps[i].mapName == levelName)
            {
                entity = maps[i];
                break;
            }
        }
        return entity;
    }

    /// <summary>
    /// 地图完成过
    /// </summary>
    public void FinishMap(string levelName, MapMode mode)
    {
        // Creates the entry if missing. finishCount rises on every call whatever the mode, while
        // the normal flag is set only for Normal.
        MapLevelEntity entity = GetLevel(levelName);
        if (entity == null)
        {
            entity = new MapLevelEntity(levelName);
            maps.Add(entity);
        }
        if (mode == MapMode.Normal)
        {
            entity.normal = true;
        }

        entity.finishCount++;
    }

    /// <summary>
    /// A missing map, or any mode other than Normal, gives false.
    /// </summary>
    public bool HasFinishedMap(string levelName, MapMode mode)
    {
        MapLevelEntity entity = GetLevel(levelName);
        if (entity == null)
        {
            return false;
        }
        if (mode == MapMode.Normal)
        {
            return entity.normal;
        }
        return false;
    }

    /// <summary>
    /// Reads only the Normal flag, which gives the same result as the overload called with
    /// MapMode.Normal.
    /// </summary>
    public bool HasFinishedMap(string levelName)
    {
        MapLevelEntity entity = GetLevel(levelName);
        if (entity == null)
        {
            return false;
        }
        return entity.normal;
    }
    /// <summary>
    /// 完成csv内除去灵魂绽放的所有主线+支线的地图
    /// </summary>
    public int GetCosFinishedMapCount()
    {
        // Counts maps with the normal flag set whose MapsInfoConfig tip exists and is not marked
        // isFB. Finished maps with no tip entry are not counted.
        int count = 0;
        for (int i = 0; i < maps.Count; i++)
        {
            if (maps[i].normal)
            {
                MapTipEntity mt = MapsInfoConfig.GetMapTipEntity(maps[i].mapName);
                if (mt != null && !mt.isFB) { count++; }
            }
        }
        return count;
    }

    /// <summary>
    /// Replaces the first entry with the same mapName by the given object, or appends the object
    /// when no entry matches.
    /// </summary>
    public void SaveLevel(MapLevelEntity mapLevel)
    {
        for (int i = 0; i < maps.Count; i++)
        {
            if (maps[i].mapName == mapLevel.mapName)
            {
                maps[i] = mapLevel;
                return;
            }
        }
        maps.Add(mapLevel);
    }

    /// <summary>
    /// The Set* methods write the public field and its shadow together, so changing a value this
    /// way never causes a mismatch on the next Add* call.
    /// </summary>
    public void SetDiamond(long value)
    {
        diamond = value;
        oldDiamond = value;
    }
    public void SetGold(long value)
    {
        gold = value;
        oldGold = value;
    }
    public void SetPowerBean(int value)
    {
        otherData.powerBean = value;
        oldPowerBean = value;
    }
    public void SetPhyPower(int value)
    {
        phyPower = value;
        oldPhyPower = value;
    }

    /// <summary>
    /// On a mismatch between shadow and public gold, this flags otherData.cheat, raises
    /// OnCheatEvent and logs, and the addition still goes ahead from the shadow. For example, with
    /// a shadow of 100 and gold edited to 999, AddGold(5) flags the mismatch and sets both to 105.
    /// </summary>
    public void AddGold(int value)
    {
        long oldV = oldGold;
        if (oldV != gold)
        {
            otherData.cheat = true;
            if (OnCheatEvent != null)
            {
                OnCheatEvent();
            }
            Debug.Log("作弊");
        }
        oldV += value;

        oldGold = oldV;
        gold = oldV;
    }
    /// <summary>
    /// Returns the shadow, not the public gold field.
    /// </summary>
    public long GetGold()
    {
        return oldGold;
    }

    /// <summary>
    /// Uses the same check-then-add flow as AddGold, applied to diamond.
    /// </summary>
    public void AddDiamond(int value)
    {
        long oldV = oldDiamond;
        if (oldV != diamond)
        {
            otherData.cheat = true;
            if (OnCheatEvent != null)
            {
                OnCheatEvent();
            }
            Debug.Log("作弊");
        }
        oldV += value;
        oldDiamond = oldV;
        diamond = oldV;
        // A negative value adds its size to record.ud and any other value adds to record.gd. For
        // example, AddDiamond(-30) raises ud by 30, and AddDiamond(20) raises gd by 20.
        if (value < 0)
        {
            otherData.record.ud -= value;
        }
        else
        {
            otherData.record.gd += value;
        }
    }
    public long GetDiamond()
    {
        return oldDiamond;
    }
    /// <summary>
    /// Uses the same check-then-add flow as AddGold, applied to otherData.powerBean.
    /// </summary>
    public void AddPowerBean(int value)
    {
        int oldV = oldPowerBean;
        if (oldV != otherData.powerBean)
        {
            otherData.cheat = true;
            if (OnCheatEvent != null)
            {
                OnCheatEvent();
            }
            Debug.Log("作弊");
        }
        oldV += value;
        oldPowerBean = oldV;
        otherData.powerBean = oldV;
    }
    public int GetPhowerBean()
    {
        return oldPowerBean;
    }
    /// <summary>
    /// 增加体力
    /// </summary>
    public void AddPhyPower(int value)
    {
        // No mismatch check is made here. Only the upper bound is clamped: with a maximum of 100,
        // a shadow of 95 and a value of 10, the result is 100.
        int oldV = oldPhyPower + value;
        if (oldV > GameInitConfigUtil.config.maxPhyPower)
        {
            oldV = GameInitConfigUtil.config.maxPhyPower;
        }

        oldPhyPower = oldV;
        phyPower = oldPhyPower;
    }

    /// <summary>
    /// 获取体力值
    /// </summary>
    public int GetPhyPower()
    {
        return oldPhyPower;
    }

    /// <summary>
    /// Copies the current public values into the four shadows. Create calls it after loading.
    /// </summary>
    public void Init()
    {
        oldDiamond = diamond;
        oldGold = gold;
        oldPhyPower = phyPower;
        oldPowerBean = otherData.powerBean;
    }

    /// <summary>
    /// Only diamond is compared, and a mismatch sets the cheat flag and logs without raising
    /// OnCheatEvent. All four public fields are then overwritten from their shadows, which undoes
    /// any direct edits to them.
    /// </summary>
    public void Validate()
    {
        long oldV = oldDiamond;
        if (oldV != diamond)
        {
            otherData.cheat = true;
            Debug.Log("作弊");
        }
        diamond = oldV;
        gold = oldGold;
        phyPower = oldPhyPower;
        otherData.powerBean = oldPowerBean;
    }
}
