/*
 * Holds the configured starting state of a game and turns it into a fresh archive. The private
 * builder copies maps, optionally the currencies, bag items, heroes and player skills into a new
 * GameArchiveEntity, then stamps the device id. CreateArchive sets the coins but only levels
 * skills whose entries ask for it. CreateSubArchive skips the coins, forces every skill to level,
 * and passes the result to SubArchiveEntity.InitByOldArchive.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class InitGameEntity
{
    public long gold;
    public long diamond;
    public int powerBean;
    public int phyPower = 1200;
    public List<MapLevelEntity> maps = new List<MapLevelEntity>();
    public List<BaseItem> bagItems = new List<BaseItem>();
    public List<InitHero> heros = new List<InitHero>();
    public List<PlayerSkillInitEntity> pSkills = new List<PlayerSkillInitEntity>();

    public GameArchiveEntity CreateArchive()
    {
        return CreateArchive(false, true);
    }

    /// <summary>
    /// autoUp forces skill leveling for every hero and player skill; setCoin decides whether the
    /// currencies and physical power are applied at all.
    /// </summary>
    private GameArchiveEntity CreateArchive(bool autoUp, bool setCoin)
    {
        GameArchiveEntity entity = new GameArchiveEntity();
        entity.maps = this.maps;
        if (setCoin)
        {
            entity.SetGold(gold);
            entity.SetDiamond(diamond);
            // The starting diamonds are also added to the archive's gd record, on top of setting
            // the balance.
            entity.otherData.record.gd += diamond;
            entity.SetPowerBean(powerBean);
            entity.SetPhyPower(phyPower);
        }
 
        // Null entries in the configured lists are skipped here and in the hero and player-skill
        // loops below.
        for (int i = 0; i < bagItems.Count; i++)
        {
            if (bagItems[i] != null)
            {
                entity.bag.AddItem(new ItemEntity(bagItems[i]));
            }
        }

        for (int i = 0; i < heros.Count; i++)
        {
            if (heros[i] != null && heros[i].hero != null)
            {
                HeroEntity heroEntity = new HeroEntity(heros[i].hero);
                heroEntity.level = heros[i].level;
                // When leveling applies, only the skill at initSkillIndex is raised to level 1,
                // and only if that index is below the hero's skill count.
                if (heros[i].autoUpSkill || autoUp)
                {
                    if (heros[i].initSkillIndex < heroEntity.skills.Count)
                    {
                        SkillEntity skillEntity = heroEntity.skills[heros[i].initSkillIndex];
                        if (skillEntity != null)
                        {
                            skillEntity.level = 1;
                        }
                    }
                }
                heroEntity.locked = heros[i].locked;
                entity.heros.Add(heroEntity);
            }
        }

        for (int i = 0; i < pSkills.Count; i++)
        {
            if (pSkills[i] != null)
            {
                PlayerSkillEntity pse = new PlayerSkillEntity();
                pse.skillName = pSkills[i].pskill.skillName;
                // The configured level is copied only when leveling applies; otherwise the player
                // skill keeps whatever level PlayerSkillEntity starts with.
                if (pSkills[i].autoUp || autoUp)
                {
                    pse.level = pSkills[i].level;
                }
                pse.locked = pSkills[i].locked;
                entity.playerSkills.Add(pse);
            }
        }
        
        entity.deviceId = GlobalUtil.GetDeviceId();
        return entity;
    }
    
    /// <summary>
    /// Builds with autoUp true and setCoin false, so currencies come only from what
    /// InitByOldArchive does.
    /// </summary>
    public SubArchiveEntity CreateSubArchive()
    {
        SubArchiveEntity entity = new SubArchiveEntity();
        GameArchiveEntity oldArchive = CreateArchive(true, false);
        entity.InitByOldArchive(oldArchive);
        return entity;
    }
}

[Serializable]
public class PlayerSkillInitEntity
{
    public int level;
    public bool autoUp;
    public ABasePlayerSkill pskill;
    public bool locked;
}

[Serializable]
public class InitHero
{
    public int level;
    [Header("初始化的技能序号，即该技能一出来就已经升级到1级")]
    public int initSkillIndex;
    public BaseCharactor hero;
    public bool locked = false;
    public bool autoUpSkill = true;
}
