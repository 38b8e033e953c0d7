/*
 * Runs a three-step mission setup: map info, then hero selection, then player skill selection.
 * NextBttClick and BackBttClick move between the steps according to which child panel is active.
 * The last step checks the entry cost: ForEverFB maps use up one required bag item, while other
 * maps need phyPower and gold, and any shortfall can be paid in diamonds through a confirmation
 * panel. GoBattle then copies the chosen heroes and skills into GameManager and loads the map's
 * scene.
 */
using UnityEngine;
using System.Collections.Generic;


public class MainUIMissionPanel : MainUIWorkPanel {

    #region 需要初始化的变量

    public GameObject nextBtt;
    public GameObject goBattleBtt;
    // 信息面板
    public MainUIMissionMapInfoPanel mapInfoPanel;
    // 选择英雄面板
    public MainUIMissionHeroPanel heroPanel;
    // 选择技能面板
    public MainUIMissionPSkillPanel pskillPanel;

    #endregion

    #region 多语言控制变量
    /// <summary>
    /// Language keys for the tips shown when entry is refused.
    /// </summary>
    public string noHeroTipKey = "enterLevel.noHero";
    public string noPhyPowerTipKey = "enterLevel.noPhyPower";
    public string noGoldTipKey = "enterLevel.noGold";
    public string noPhyPowerAndGoldTipKey = "enterLevel.noGoldAndPhyPower";
    public string noItemForEndlessFBTipKey = "endless.fb.label.noItem";
    #endregion


    #region 继承自父类的函数
    public override void Show()
    {
        gameObject.SetActive(true);
        // 显示的时候显示的是信息面板部分
        mapInfoPanel.Show();
        heroPanel.Hide();
        pskillPanel.Hide();
    }

    public override void Hide()
    {
        gameObject.SetActive(false);
    }

    public override void Init()
    { }

    #endregion

    /// <summary>
    /// Each time the panel is enabled it starts with Next visible and Go Battle hidden, which
    /// matches the info step that Show opens.
    /// </summary>
    void OnEnable()
    {
        nextBtt.SetActive(true);
        goBattleBtt.SetActive(false);
    }

    /// <summary>
    /// The step is read from whichever child panel is active, so exactly one of them must be
    /// active; from the info step, Back closes the whole panel.
    /// </summary>
    public void BackBttClick()
    {
        // 在信息界面，点击按钮会返回到隐藏自身
        if (mapInfoPanel.gameObject.activeSelf)
        {
            Hide();
        }
        else if(heroPanel.gameObject.activeSelf)
        {
            mapInfoPanel.Show();
            heroPanel.Hide();
        }
        else {

            // Any other state is the skill step: Back returns to the hero step and restores the
            // Next button.
            heroPanel.Show();
            pskillPanel.Hide();

            nextBtt.SetActive(true);
            goBattleBtt.SetActive(false);
        }
    }

    public bool isInSelectHeroPanel
    {
        get
        {
            return heroPanel.gameObject.activeSelf;
        }
    }

    public bool isInSelectPSkillPanel
    {
        get
        {
            return pskillPanel.gameObject.activeSelf;
        }
    }

    public void NextBttClick()
    {
        // 从信息界面进入英雄选择界面
        if (mapInfoPanel.gameObject.activeSelf)
        {
            heroPanel.Show();
            mapInfoPanel.Hide();
        }
        else if (heroPanel.gameObject.activeSelf)
        {
            // At least one hero must be in the team before skills can be chosen.
            if (GameManager.archive.lastHeros.Count > 0)
            {
                heroPanel.Hide();
                pskillPanel.Show();

                nextBtt.SetActive(false);
                goBattleBtt.SetActive(true);
            }
            else {
                FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noHeroTipKey), FrameTipIcon.Embarrassed);
            }
        }
        else {

            // This is the final step, reached from the Go Battle button.
            MapTipEntity mapTipEntity = MapsInfoConfig.GetMapTipEntity(GameManager.mapName);
            // 如果是无尽副本的话，那么消耗的是道具，而不是体力和金币
            if (mapTipEntity.type == MapType.ForEverFB)
            {
                // ForEverFB entry spends the first matching bag item: a single-instance item
                // leaves its slot empty, and a stack loses one and empties its slot at zero. No
                // phyPower is charged.
                List<ItemEntity> items = GameManager.archive.bag.items;
                bool hasItem = false;
                for (int i = 0; i < items.Count; i++)
                { 
                    if(items[i] != null && items[i].itemName == mapTipEntity.needItem.itemName) {
                        // 如果是独占的话，那么直接移除
                        if (items[i].itemPre.IsSingle)
                        {
                            items[i] = null;
                        } else 
                        { 
                            items[i].SetCount(items[i].GetCount() - 1);
                            if (items[i].GetCount() <= 0)
                            {
                                items[i] = null;
                            }
                        }

                        hasItem = true;
                        break;
                    }
                }

                if (hasItem )
                {
                    this.GoBattle(false);
                }
                else {
                    BaseItem item = mapTipEntity.needItem;

                    if (item != null)
                    {
                        string tip = LanguageUtil.GetUIValue(noItemForEndlessFBTipKey) + item.GetAlias();

                        FrameTip.instance.ShowMsg(tip, FrameTipIcon.Sad);
                    }
                }


                // ForEverFB handling ends here, so the phyPower and gold checks below never apply
                // to it.
                return;
            }
                //// 计算需要多少金币, 如果是副本的话，那么可以计算扫荡一次所需要的金币
                int needGold = 0;
            // Only FB maps cost gold, priced at the current FB open cost.
            if (mapTipEntity.isFB)
            {
                needGold = FBManager.GetCurrentFBOpenMoney();
            }


            if (GameManager.archive.GetPhyPower() >= GameManager.mapNeedPhyPower
                && GameManager.archive.GetGold() >= needGold)
            {
                GoBattle();
            }
            else
            {

                // The shortfall stays zero for any resource the player already has enough of.
                int phyPower = 0;
                if (GameManager.archive.GetPhyPower() < GameManager.mapNeedPhyPower)
                {
                    phyPower = GameManager.mapNeedPhyPower - GameManager.archive.GetPhyPower();
                }

                int gold = 0;

                if (needGold > GameManager.archive.GetGold())
                {
                    gold = (int)(needGold - GameManager.archive.GetGold());
                }

                // The shortfall is priced in diamonds and rounded up: 5 phyPower at 2 each costs
                // 10, and 250 gold at a ratio of 100 costs 2.5, so the total is 13 diamonds.
                int diamond = 
                    Mathf.CeilToInt(phyPower * GameInitConfigUtil.config.diamondCostPerPhyPower + (float)gold / (float)GameInitConfigUtil.config.goldDimaondRatio);

                // If diamonds cannot cover the shortfall either, the tip names the resource that
                // is short.
                if (diamond > GameManager.archive.GetDiamond())
                {
                    // 如果金币和体力均不满足的话
                    string tip = string.Empty;
                    if (GameManager.archive.GetPhyPower() < GameManager.mapNeedPhyPower
                        && needGold > GameManager.archive.GetGold())
                    {
                        tip = LanguageUtil.GetUIValue(noPhyPowerAndGoldTipKey); 
                    }
                    else if (GameManager.archive.GetPhyPower() < GameManager.mapNeedPhyPower)
                    {
                        tip = LanguageUtil.GetUIValue(noPhyPowerTipKey);
                    }
                    else {
                        tip = LanguageUtil.GetUIValue(noGoldTipKey);
                    }

                    FrameTip.instance.ShowMsg(tip);
                }
                else {

                    // The confirmation panel variant matches the short resource, and
                    // OnSureUseDiamond runs on the player's answer.
                    if (GameManager.archive.GetPhyPower() < GameManager.mapNeedPhyPower 
                        && needGold > GameManager.archive.GetGold())
                    {
                        // 如果金币和体力均不满足的话
                        UIUseDiamondPanel.instance.ShowForNoGoldAndPhyPower(diamond, OnSureUseDiamond);
                    }
                    else if (GameManager.archive.GetPhyPower() < GameManager.mapNeedPhyPower)
                    {
                        UIUseDiamondPanel.instance.ShowForNoPhyPower(diamond, OnSureUseDiamond);
                    }
                    else
                    {
                        UIUseDiamondPanel.instance.ShowForNoGold(diamond, OnSureUseDiamond);
                    }
                }

            }

        }
    }

    void OnSureUseDiamond(bool sure)
    {
        // Declining does nothing. The shortfalls are recomputed here rather than kept from
        // NextBttClick, so the charge matches the values at confirmation time.
        if (sure)
        {
            int phyPower = 0;
            if (GameManager.archive.GetPhyPower() < GameManager.mapNeedPhyPower)
            {
                phyPower = GameManager.mapNeedPhyPower - GameManager.archive.GetPhyPower();
            }

            int needGold = 0;
            MapTipEntity mapTipEntity = MapsInfoConfig.GetMapTipEntity(GameManager.mapName);
            if (mapTipEntity != null && mapTipEntity.isFB)
            {
                needGold = FBManager.GetCurrentFBOpenMoney();
            }

            int gold = 0;
            if (needGold > GameManager.archive.GetGold())
            {
                gold = (int)(needGold - GameManager.archive.GetGold());
            }

            int diamond = 
                Mathf.CeilToInt(phyPower * GameInitConfigUtil.config.diamondCostPerPhyPower + (float)gold / (float)GameInitConfigUtil.config.goldDimaondRatio);
            // Diamonds buy exactly the shortfall, so the player then holds the needed phyPower and
            // gold, and GoBattle deducts the phyPower.
            GameManager.archive.AddDiamond(-diamond);
            GameManager.archive.AddPhyPower(phyPower);
            GameManager.archive.AddGold(gold);

            GAUtil.EnterLevelUseDiamond(GameManager.mapName, diamond);

            GoBattle();
        }
    }

    void GoBattle()
    {
        GoBattle(true);
    } 

    /// <summary>
    /// Passing false skips the phyPower charge; item-based ForEverFB entry uses this.
    /// </summary>
    void GoBattle(bool needPhyPower)
    {
        if (needPhyPower)
        {
            GameManager.archive.AddPhyPower(-GameManager.mapNeedPhyPower);
        }

        // Fresh lists are built each time, so nothing from a previous battle carries over.
        GameManager.allianceHeros = new List<HeroEntity>();

        for (int i = 0; i < GameManager.archive.lastHeros.Count; i ++ )
        {
            GameManager.allianceHeros.Add(GameManager.archive.GetHero(GameManager.archive.lastHeros[i]));
            GAUtil.HeroGoBattle(GameManager.archive.lastHeros[i], GameManager.archive.GetHero(GameManager.archive.lastHeros[i]).level, GameManager.mapName);
        }

        GameManager.allianceSkills = new List<PlayerSkillEntity>();
        for (int i = 0; i < GameManager.archive.lastPSkills.Count; i++)
        {
            PlayerSkillEntity entity = GameManager.archive.GetPskill(GameManager.archive.lastPSkills[i]);

            // Skills at level 0 are dropped, and lastPSkills is rewritten below to keep only the
            // skills taken into battle.
            if(entity.level > 0) 
            {
                GameManager.allianceSkills.Add(GameManager.archive.GetPskill(GameManager.archive.lastPSkills[i]));
            }
        }

        GameManager.gameMode = GameMode.SingleBattle;

        GameManager.archive.lastPSkills.Clear();

        for (int i = 0; i < GameManager.allianceSkills.Count; i ++ )
        {
            GameManager.archive.lastPSkills.Add(GameManager.allianceSkills[i].skillName);
        }

        LoadLevel();
    }

    void LoadLevel()
    {

        // Sets the archive's finishUIGuid flag, then loads the scene named after the map.
        GameManager.archive.otherData.finishUIGuid = true;

        GameManager.instance.LoadLevelByName(GameManager.mapName);
    }

}
