/*
 * Save-slot data for one playthrough, which converts to and from the older single
 * GameArchiveEntity format and serializes to an encoded JSON string. The Init methods copy field
 * by field, and SubArchiveOtherEntity handles the nested otherData part. InitByShareArchive merges
 * heroes and skills unlocked in a shared archive into this slot.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SubArchiveEntity : BaseEntity
{
    public string alias;
    public bool defendTip;
    public int runTime; //本周目已经游戏的秒数
    public string deviceId;

    public List<HeroEntity> heros = new List<HeroEntity>();
    public List<PlayerSkillEntity> playerSkills = new List<PlayerSkillEntity>();

    public List<MapLevelEntity> maps = new List<MapLevelEntity>(); //记录达到每关最高层数
    public List<string> lastHeros = new List<string>(); //上次选择的英雄
    public List<string> lastPSkills = new List<string>(); //上次选择的技能
    public TipEntity tip = new TipEntity();

    public SubArchiveOtherEntity otherData = new SubArchiveOtherEntity();


    /// <summary>
    /// The lists are assigned by reference, not copied. Afterwards this entity and the old archive
    /// share them, and an edit through either shows in both.
    /// </summary>
    public void InitByOldArchive(GameArchiveEntity oldArchive)
    {
        defendTip = oldArchive.defendTip;
        runTime = oldArchive.runTime;
        heros = oldArchive.heros;
        playerSkills = oldArchive.playerSkills;
        maps = oldArchive.maps;
        lastHeros = oldArchive.lastHeros;
        lastPSkills = oldArchive.lastPSkills;
        tip = oldArchive.tip;
        deviceId = oldArchive.deviceId;
        otherData.InitByOldArchive(oldArchive);
    }
    /// <summary>
    /// The reverse copy: the old archive's list fields end up pointing at this entity's lists.
    /// </summary>
    public void InitOldArchive(ref GameArchiveEntity oldArchive)
    {
        oldArchive.defendTip = defendTip;
        oldArchive.runTime = runTime;
        oldArchive.heros = heros;
        oldArchive.playerSkills = playerSkills;
        oldArchive.maps = maps;
        oldArchive.lastHeros = lastHeros;
        oldArchive.lastPSkills = lastPSkills;
        oldArchive.tip = tip;
        oldArchive.deviceId = deviceId;
        otherData.InitOldArchive(ref oldArchive);
    }
    public void InitByShareArchive(ShareArchiveEntity shareArchive)
    {
        // For each unlocked hero name, the matching hero is found by name or created at level 1,
        // then marked unlocked. Existing heroes keep their level.
        for (int i = 0; i < shareArchive.otherData.unLockedHeros.Count; i++)
        {//领地中解锁的英雄
            HeroEntity heroItem = null;
            for (int n = 0; n < heros.Count; n++)
            {//查找已有的英雄
                if (heros[n].heroName == shareArchive.otherData.unLockedHeros[i])
                {
                    heroItem = heros[n];
                    break;
                }
            }
            // A name listed twice finds the entry added the first time, so no duplicate hero is
            // created.
            if (heroItem == null)//还不存在，新增
            {
                heroItem = new HeroEntity();
                heroItem.heroName = shareArchive.otherData.unLockedHeros[i];
                heroItem.level = 1;
                heros.Add(heroItem);
            }
            heroItem.locked = false;//解锁英雄
        }
        // Skills follow the same find-or-create pattern, but a new skill starts at level 0.
        for (int i = 0; i < shareArchive.otherData.unLockedPSkills.Count; i++)
        {//领地中解锁的技能
            PlayerSkillEntity pSkillItem = null;
            for (int n = 0; n < playerSkills.Count; n++)
            {//查找已有的技能
                if (playerSkills[n].skillName == shareArchive.otherData.unLockedPSkills[i])
                {
                    pSkillItem = playerSkills[n];
                    break;
                }
            }
            if (pSkillItem == null)//还不存在，新增
            {
                pSkillItem = new PlayerSkillEntity();
                pSkillItem.skillName = shareArchive.otherData.unLockedPSkills[i];
                pSkillItem.level = 0;
                playerSkills.Add(pSkillItem);
            }
            pSkillItem.locked = false;//解锁技能
        }
    }

    /**
     * 获得json加密后的字符串
     */
    public string ToEncodeStr()
    {
        string jsonStr = JsonUtil.SerializeObject(this);
        return SecurityUtil.EncodeConst(jsonStr);
    }
}

[Serializable]
public class SubArchiveOtherEntity : BaseEntity
{
    public string username;
    public int bigSecneIndex; //大场景索引下标(第几个元素)
    public int bigMapIndex; //大地图索引下标(第几个元素)
    public int mapTypeIndex; //地图类型下标
    public List<float> fbMapScrollValues = new List<float>();
    public AllFBDataEntity fbData = new AllFBDataEntity();

    /// <summary>
    /// Copies the three map indices, the scroll values and the dungeon data from the old archive's
    /// otherData. fbMapScrollValues and fbData become shared references, and username is not
    /// touched.
    /// </summary>
    public void InitByOldArchive(GameArchiveEntity oldArchive)
    {
        bigSecneIndex = oldArchive.otherData.bigSecneIndex;
        bigMapIndex = oldArchive.otherData.bigMapIndex;
        mapTypeIndex = oldArchive.otherData.mapTypeIndex;
        fbMapScrollValues = oldArchive.otherData.fbMapScrollValues;
        fbData = oldArchive.otherData.fbData;
    }
    /// <summary>
    /// Writes the same five values back into the old archive's otherData, again sharing the list
    /// and the fbData object.
    /// </summary>
    public void InitOldArchive(ref GameArchiveEntity oldArchive)
    {
        oldArchive.otherData.bigSecneIndex = bigSecneIndex;
        oldArchive.otherData.bigMapIndex = bigMapIndex;
        oldArchive.otherData.mapTypeIndex = mapTypeIndex;
        oldArchive.otherData.fbMapScrollValues = fbMapScrollValues;
        oldArchive.otherData.fbData = fbData;
    }
}
