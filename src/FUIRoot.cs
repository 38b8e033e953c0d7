/*
 * Central battle-scene UI controller, reached by the other panels and buttons through the static
 * instance set in Awake. It shows and hides the main bottom panels, and pauses and resumes the
 * battle around the settings panel and the bag. A win runs through the unlock panels before
 * VictoryPanel, and a loss goes straight to FailedPanel. Restart checks the archive for physical
 * power, gold or an endless-dungeon key, and offers diamonds for any shortfall before reloading
 * the level. Manual saving uses _waitFinishArchive with a 30-second Invoke timeout, so the first
 * of the save callback or the timeout closes the loading bar.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class FUIRoot : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake; the result, unlock and button components reach this controller only
    /// through it, so it is null until this component has woken.
    /// </summary>
    public static FUIRoot instance;

    /* 场景内的画布：通过该值去激活与禁用画布，节省性能 */
    public Canvas noramlUI;

    /* 战斗过程中的一些UI提达 */
    public SFrontUI frontUI;
    public FHeroList heroList;
    public FPSkillList pSkillList;
    /* 底部功能按钮 */
    public FResourcePanel resourcePanel;

    public BottomPanel bottomHeroPanel;
    public BottomPanel bottomSkillPanel;

    public FBottomBtt setBtt;
    public SUIBagBtt bagBtt;


    public UIBagItemPanel bagPanel;

    public FSetPanel setPanel;

    public BHeroInfoPanel heroInfoPanel;

    public UnlockHeroPanel unlockHeroPanel;

    public UnlockPSkillPanel unlockPSkillPanel;

    public UnlockSkullPanel unlockSkullPanel;

    public GameObject loadingBar;

    /* Cache UI objects used to check IOpt */
    public List<GameObject> uiCheckObjects;

    /// <summary>
    /// These keys are passed to LanguageUtil.GetUIValue rather than shown directly; the first three
    /// choose Restart's alert according to which resource is short.
    /// </summary>
    public string noPhyPowerTipKey = "enterLevel.noPhyPower";

    public string noGoldTipKey = "enterLevel.noGold";

    public string noPhyPowerAndGoldTipKey = "enterLevel.noGoldAndPhyPower";

    public string noItemForEndlessFBTipKey = "endless.fb.label.noItem";

    public string saveCurrentArchiveSuccessTipKey = "set.saveCurrentArchive.success";

    public string saveCurrentArchiveErrorTipKey = "set.saveCurrentArchive.error";

    public string saveCurrentArchiveOutTimeTipKey = "set.saveCurrentArchive.outtime";

    /// <summary>
    /// True from the start of a manual save until its callback or the 30-second timeout; it blocks
    /// a second save meanwhile and turns a late callback into a no-op.
    /// </summary>
    private bool _waitFinishArchive = false;

    void Awake() {
        instance = this;

        // Done in Awake so the bag panel is initialised before any component's Start could open
        // it.
        bagPanel.Init();
    }

    #region UIInput
    /* 是否有UI点击操作 */
    public bool IsOptUI() {
        return UITools.IsPointOverGameObjects(uiCheckObjects, false);
    }

    #endregion

    /* 显示新解锁的英雄 */
    public void ShowUnLockHeroPanel() {
        unlockHeroPanel.Show();
    }

    public void ShowUnLockPSkillPanel() {
        unlockPSkillPanel.Show();
    }

    public void ShowUnLockSkullPanel() {
        unlockSkullPanel.Show();
    }

    public void Show() {
        resourcePanel.Show();
        UISaveArchiveBtt.instance.Show(true);
        bottomHeroPanel.Show();
        bottomSkillPanel.Show();
    }

    /// <summary>
    /// Reflects only bottomHeroPanel; HidePSkillPanel can hide the skill panel while this stays
    /// true.
    /// </summary>
    public bool isShow { get { return bottomHeroPanel.isShow; } }

    /* 隐藏主界面UI */
    public void Hide() {
        // An open bag is closed through bagBtt first, so it goes through the same path as the bag
        // button before the panels hide.
        if (bagPanel.gameObject.activeInHierarchy) {
            bagBtt.ShowBag(false);
        }

        resourcePanel.Hide();
        bottomHeroPanel.Hide();
        bottomSkillPanel.Hide();

        UISaveArchiveBtt.instance.Show(false);
    }

    public void HidePSkillPanel() {
        bottomSkillPanel.Hide();
    }

    public void ShowPSkillPanel() {
        bottomSkillPanel.Show();
    }

    /* 隐藏战斗中UI提示 */
    public void HideFrontUI() {
        frontUI.ClearShow();
    }

    /* 使用战斗数据来渲染界面 */
    public void Render() {
        heroList.Render(FBattleManager.instance.battleHeros);
        pSkillList.Render(FBattleManager.instance.pSkills);
    }

    /* 替换某个英雄 */
    public void ReplaceCha(BaseCharactor oldCha, BaseCharactor newCha) {
        heroList.ReplaceCha(oldCha, newCha);
    }

    /* 显示英雄详细面板 */
    public void ShowHeroInfo(BaseCharactor hero) {
        heroInfoPanel.SetHero(hero);
        heroInfoPanel.ShowHeroInfo();
    }

    public void HideHeroInfo() {
        heroInfoPanel.Hide();
    }

    /* 显示设置面板 */
    public void ToggleSetPanel() {
        // Cancels a Pause still pending from an earlier open, so closing within 0.2 seconds cannot
        // leave the game frozen after timeScale is reset to 1.
        CancelInvoke("Pause");
        bool active = setBtt.Toggle();
        if(active == false) {
            // Closing restores normal time, leaves the Pause battle state and allows conversations
            // again.
            Time.timeScale = 1;
            FBattleManager.instance.ReverseState();
            ConversationUtil.instance.forbird = false;
        } else {
            FrameTip.instance.HideDirect();
            FBattleManager.instance.EnterState(FBattleState.Pause);
            // Time stops 0.2 seconds later; Invoke counts scaled time, which is still running at
            // normal speed here.
            Invoke("Pause", 0.2f);
            HideFrontUI();
            ConversationUtil.instance.forbird = true;
        }
    }

    public void HideSetPanel() {
        // Acts only when the panel is open, because ToggleSetPanel would otherwise open it;
        // FailedPanel and VictoryPanel call this before appearing.
        if(setPanel.gameObject.activeSelf) {
            ToggleSetPanel();
        }
    }

    /* 显示背包界面 */
    public void ShowBagPanel(bool show) {
        // With no battle manager this does nothing. Opening hides the skill panel and save button
        // and enters OptBag. Closing restores those two only while the game is not over, but
        // ReverseState runs in either case.
        if (FBattleManager.instance != null) {

            if(show) {

                HidePSkillPanel();
                UISaveArchiveBtt.instance.Show(false);
                FBattleManager.instance.EnterState(FBattleState.OptBag);
            } else {

                if(FBattleManager.instance.gameIsOver == false) {
                    ShowPSkillPanel();
                    UISaveArchiveBtt.instance.Show(true);
                }

                FBattleManager.instance.ReverseState();
            }
        }
    }

    /* 胜利 */
    public void Win() {
        HidePSkillPanel();

        /* GA 过关统计 */
        GAUtil.FinishLevel(Application.loadedLevelName);

        /* 清理掉FrontUI中的只显示 */
        frontUI.ClearShow();

        /* 禁止对话 */
        ConversationUtil.instance.forbird = true;

        /* 清理掉显示的英雄详细信息 */
        if (UIItemManager.instance != null) {
            UIItemManager.instance.HideAllItemInfo();
        }

        // On a first clear the unlocked hero, then the unlocked player skill, then the skull wave
        // come first; the last one's AfterHide shows the victory panel.
        MapModeData mapData = FBattleManager.instance.mapData;
        // A missing mapData counts as a repeat clear and goes straight to VictoryPanel; each
        // unlock branch also needs its reward to exist in its resource manager.
        bool firstFinish = mapData != null && mapData.firstFinish;
        if(firstFinish && HeroResourceManager.GetHero(mapData.unLockHero) != null) {
            ShowUnLockHeroPanel();
        } else if(firstFinish && PlayerSkillResourceManager.GetSkill(mapData.unlockPSkill) != null) {
            ShowUnLockPSkillPanel();
        } else if(firstFinish && FBattleManager.instance.waveManager.normalMapWave.noSkull == false) {
            unlockSkullPanel.Show();
        } else {
            VictoryPanel.instance.Show();
        }
    }

    public void Fail() {

        /* GA Fail 统计 */
        GAUtil.FailLevel(Application.loadedLevelName);

        /* 清理掉FrontUI中的只显示 */
        frontUI.ClearShow();

        /* 禁止对话 */
        ConversationUtil.instance.forbird = true;

        /* 清理掉显示的英雄详细信息 */
        if (UIItemManager.instance != null) {
            UIItemManager.instance.HideAllItemInfo();
        }

        // Unlike Win, a loss has no unlock chain; the failure panel opens directly.
        FailedPanel.instance.Show();
    }

    public void HideResult() {
        // Allows conversations again, reverses the battle state and asks both result panels to
        // hide; each panel's Hide does nothing if that panel is inactive.
        ConversationUtil.instance.forbird = false;
        FBattleManager.instance.ReverseState();
        VictoryPanel.instance.Hide();
        FailedPanel.instance.Hide();

        if(BGMusic.instance != null) {
            BGMusic.instance.FadeIn();
        }
    }

    /* 暂停 */
    private void Pause() {
        Time.timeScale = 0;
    }

    public void TurnToMainMenu() {
        ToTurnToMainMenu();
    }

    private void ToTurnToMainMenu() {

        // The pending Pause is cancelled and time restored before leaving, so the next scene does
        // not start frozen; leaving an unfinished battle is reported to GA as a failure.
        CancelInvoke("Pause");
        Time.timeScale = 1;

        /* GA Fail 统计 */
        if(FBattleManager.instance.gameIsOver == false) {
            GAUtil.FailLevel(Application.loadedLevelName);
        }

        if(UIItemManager.instance != null) {
            UIItemManager.instance.HideAllItemInfo();
        }

        GameManager.instance.StopGame();
        GameManager.instance.TurnToMainMenu();
    }

    public void Restart() {
        /* 需要用掉的钱 */
        int needMoney = 0;

        /* 无限副本特殊判断是否有通天塔钥匙 */
        MapTipEntity tipEntity = MapsInfoConfig.GetMapTipEntity(GameManager.mapName);
        // Endless dungeon: one matching bag item is spent instead of power or gold. A single
        // item's slot is cleared, and a stack loses one count and is cleared at zero. Only the
        // first match is used, then the level reloads without deducting power.
        if(tipEntity != null && tipEntity.type == MapType.ForEverFB) {
            List<ItemEntity> items = GameManager.archive.bag.items;
            bool hasItem = false;
            for(int i=0; i<items.Count; i++) {
                if(items[i] != null && items[i].itemName == tipEntity.needItem.itemName) {
                    if(items[i].itemPre.IsSingle) {
                        items[i] = null;
                    } else {
                        items[i].SetCount(items[i].GetCount() - 1);
                        if(items[i].GetCount() <= 0) {
                            items[i] = null;
                        }
                    }
                    hasItem = true;
                    break;
                }
            }

            if(hasItem) {
                DoRestart(false);
            } else {
                BaseItem needItem = tipEntity.needItem;
                if(needItem != null) {
                    // Without the item only a tip naming it appears; if needItem is null, nothing
                    // is shown.
                    string tip = LanguageUtil.GetUIValue(noItemForEndlessFBTipKey) + needItem.GetAlias();
                    FrameTip.instance.ShowMsg(tip, FrameTipIcon.Sad);
                }
            }

            return;
        }

        // Dungeon maps also cost their open money in gold; other maps need only physical power.
        if(tipEntity != null && tipEntity.isFB) {
            needMoney = FBManager.GetCurrentFBOpenMoney();
        }

        if(GameManager.archive.GetPhyPower() >= GameManager.mapNeedPhyPower &&
                GameManager.archive.GetGold() >= needMoney) {
            DoRestart();
        } else {
#region 直接用钻石判断
            // Shortfalls convert to diamonds, rounded up. Example: needing 6 power with 4 held
            // gives 2, and 500 gold with 300 held gives 200; at 1.5 diamonds per power and a ratio
            // of 100, that is 2*1.5 + 200/100 = 5.
            int needPhyPower = 0;
            if(GameManager.archive.GetPhyPower() < GameManager.mapNeedPhyPower) {
                needPhyPower = GameManager.mapNeedPhyPower - GameManager.archive.GetPhyPower();
            }

            int needGold = 0;
            if(needMoney > GameManager.archive.GetGold()) {
                needGold = (int)(needMoney - GameManager.archive.GetGold());
            }

            int needDiamond = Mathf.CeilToInt(needPhyPower * GameInitConfigUtil.config.diamondCostPerPhyPower +
                                              (float)needGold / (float)GameInitConfigUtil.config.goldDimaondRatio);

            frontUI.EnableCanvas(true);

            // With too few diamonds only an alert appears, worded by which resource is short, and
            // nothing is spent.
            if(needDiamond > GameManager.archive.GetDiamond()) {
                string noTipKey = string.Empty;
                if(GameManager.archive.GetPhyPower() < GameManager.mapNeedPhyPower &&
                        needMoney > GameManager.archive.GetGold()) {
                    noTipKey = noPhyPowerAndGoldTipKey;
                } else if(GameManager.archive.GetPhyPower() < GameManager.mapNeedPhyPower) {
                    noTipKey = noPhyPowerTipKey;
                } else {
                    noTipKey = noGoldTipKey;
                }

                UIAlert.Alert(LanguageUtil.GetUIValue(noTipKey));
            } else {
                // Otherwise the diamond panel offers the trade and reports the player's answer to
                // OnSureUseDiamond.
                if(GameManager.archive.GetPhyPower() < GameManager.mapNeedPhyPower &&
                        needMoney > GameManager.archive.GetGold()) {
                    UIUseDiamondPanel.instance.ShowForNoGoldAndPhyPower(needDiamond,
                            new System.Action<bool>(OnSureUseDiamond));
                } else if(GameManager.archive.GetPhyPower() < GameManager.mapNeedPhyPower) {
                    UIUseDiamondPanel.instance.ShowForNoPhyPower(needDiamond,
                            new System.Action<bool>(OnSureUseDiamond));
                } else {
                    UIUseDiamondPanel.instance.ShowForNoGold(needDiamond,
                            new System.Action<bool>(OnSureUseDiamond));
                }
            }
#endregion
        }
    }

    /// <summary>
    /// The normal restart path, which deducts the map's physical power.
    /// </summary>
    private void DoRestart() {
        DoRestart(true);
    }

    /// <summary>
    /// Reports an unfinished battle as a failure, resets timeScale in case the settings pause set
    /// it to 0, clears GameManager.failed and reloads the current scene by name.
    /// </summary>
    private void DoRestart(bool needPhyPower) {
        /* GA Fail 统计 */
        if(FBattleManager.instance.gameIsOver == false) {
            GAUtil.FailLevel(Application.loadedLevelName);
        }
        Time.timeScale = 1; /* 结算时用来停止战斗的逻辑 */

        if(needPhyPower) {
            /* 扣除体力 */
            GameManager.archive.AddPhyPower(-GameManager.mapNeedPhyPower);
        }

        GameManager.failed = false;

        GameManager.instance.LoadLevelByName(Application.loadedLevelName);
    }

    /* 是否确定使用钻石 */
    private void OnSureUseDiamond(bool sure) {
        if(sure) {
            // Recomputes the shortfall from the current archive instead of reusing Restart's
            // figure, spends that many diamonds and adds exactly the missing power and gold.
            // DoRestart then deducts the full power cost. A false answer does nothing.
            int neePhyPower = 0;
            if(GameManager.archive.GetPhyPower() < GameManager.mapNeedPhyPower) {
                neePhyPower = GameManager.mapNeedPhyPower - GameManager.archive.GetPhyPower();
            }

            int needMoney = 0;
            MapTipEntity tipEntity = MapsInfoConfig.GetMapTipEntity(GameManager.mapName);
            if(tipEntity != null && tipEntity.isFB) {
                needMoney = FBManager.GetCurrentFBOpenMoney();
            }

            int needGold = 0;
            if(needMoney > GameManager.archive.GetGold()) {
                needGold = (int)(needMoney - GameManager.archive.GetGold());
            }

            int needDiamond = Mathf.CeilToInt(neePhyPower * GameInitConfigUtil.config.diamondCostPerPhyPower +
                                              (float)needGold / (float)GameInitConfigUtil.config.goldDimaondRatio);

            GameManager.archive.AddDiamond(-needDiamond);
            GameManager.archive.AddPhyPower(neePhyPower);
            GameManager.archive.AddGold(needGold);

            /* GA 钻石使用统计 */
            GAUtil.EnterLevelUseDiamond(Application.loadedLevelName, needDiamond);

            /* 扣除体力 */
            DoRestart();
        }
    }

    /* 手动保存进度 */
    public void SaveCurrentArchive() {
        // Returns early while a save is pending or when no archive is loaded.
        if(_waitFinishArchive) {
            return;
        }

        if(GameManager.archive == null) {
            return;
        }

        _waitFinishArchive = true;
        loadingBar.SetActive(true);

        /* 最长等待30秒 */
        Invoke("SaveOutTime", 30);

        // BackBag reports completion to OnFinishSaveArchive with a success flag.
        GameDataUtil.instance.BackBag(OnFinishSaveArchive);
    }

    private void OnFinishSaveArchive(bool value) {
        // After a timeout the flag is already false, so a late result is dropped and no second tip
        // appears.
        if(_waitFinishArchive == false) {
            return;
        }

        loadingBar.SetActive(false);
        _waitFinishArchive = false;
        CancelInvoke("SaveOutTime");

        if(value) {
            FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(saveCurrentArchiveSuccessTipKey), FrameTipIcon.Happy);
        } else {
            FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(saveCurrentArchiveErrorTipKey), FrameTipIcon.Sad);
        }
    }

    /// <summary>
    /// Runs only if the callback has not cancelled it within 30 seconds of scaled time; clearing
    /// the flag lets a new save start.
    /// </summary>
    private void SaveOutTime() {
        loadingBar.SetActive(false);
        _waitFinishArchive = false;
        FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(saveCurrentArchiveOutTimeTipKey), FrameTipIcon.Sad);
    }
}
