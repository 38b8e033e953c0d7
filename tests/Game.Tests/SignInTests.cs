/*
 * Drives the main menu's daily systems through clicks and scene reloads, setting up each case by
 * editing GameManager.archive.otherData.signData directly: streaks, sign and start dates, drop
 * lists and stamina timers. ReloadMain loads the main scene again so its start logic reruns
 * against the edited archive, then stops the map heroes from patrolling so that only the test's
 * taps and moves pick up drops. DaysAgo builds dates at midnight in the same format the game
 * saves, so day gaps are exact and can be compared with the saved strings. Tests that change
 * process-wide state, such as evbetoEntity or the language, restore it in finally.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Sign-in, the 7-day goals, the main map's daily pickups, settings, the language switch and the first-run guides.
    public class SignInTests
    {
        /// <summary>
        /// Read on each access, so it follows whichever archive GameManager holds after EnterMain
        /// or a reload.
        /// </summary>
        private static SignDataEntity signData
        {
            get { return GameManager.archive.otherData.signData; }
        }

        private static string DaysAgo(double days)
        {
            // Counts from today's midnight: DaysAgo(1) is yesterday at 00:00, and DaysAgo(0)
            // equals the refresh time the game writes today.
            return GlobalUtil.FormateDateTime(DateTime.Now.Date.AddDays(-days));
        }

        // the main menu built again, as on the next start, from the archive as it stands; the heroes on the map
        // are held still, so that only the test's own moves pick things up
        public static void ReloadMain()
        {
            Application.LoadLevel("main");
            // One frame lets the scene load; the next line then waits up to 30 frames for the map
            // characters.
            PlayerLoop.Frame();
            GameRun.FramesUntil(() => GameScriptManager.instance.allChasList.Count > 0, 30);
            foreach (BaseCharactor cha in GameScriptManager.instance.allChasList)
            {
                cha.ai.patrol = false;
            }
            // Thirty more frames give the start logic time to open pop-ups and place drops.
            PlayerLoop.Frames(30);
        }

        private static int Count(string itemName)
        {
            return GameManager.archive.bag.items.Where(i => i != null && i.itemName == itemName).Sum(i => i.GetCount());
        }

        // the main menu once the first-run UI guide is done
        public static void EnterMainAfterGuide()
        {
            GameRun.EnterMain(a => a.otherData.finishUIGuid = true);
        }

        private static void Tap(Vector3 worldPoint)
        {
            // The point is converted to screen space with the main camera, and two frames let the
            // tap be handled.
            Input.Tap(Camera.main.WorldToScreenPoint(worldPoint));
            PlayerLoop.Frames(2);
        }

        private static string Text(string name)
        {
            return GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text;
        }

        [Fact]
        public void SignInPaysTheDaysRewardOnce()
        {
            GameRun.EnterMain();
            long gold = GameManager.archive.GetGold();
            int beans = GameManager.archive.otherData.powerBean;

            GameRun.Click("SignBtt");
            GameRun.Click("SignOkBtt");
            // The second OK press pays nothing, which the totals below prove.
            GameRun.Click("SignOkBtt");

            // Day one pays 100000 gold and 2 beans and marks index 0 of the seven signs.
            Assert.Equal(gold + 100000, GameManager.archive.GetGold());
            Assert.Equal(beans + 2, GameManager.archive.otherData.powerBean);
            Assert.Equal(new[] { 1, 0, 0, 0, 0, 0, 0 }, signData.signs);
            Assert.Equal("签到成功！", FrameTip.instance.msg.text);
            Assert.Equal("已签到", UnityEngine.Object.FindObjectOfType<USignOKBtt>().label.text);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void SignButtonOpensOnePopUpAtStartByTheArchivesState()
        {
            GameRun.EnterMain(a =>
            {
                a.otherData.finishUIGuid = true;
                a.otherData.guid.fAGuid = true;
            });
            // With the guides done, the start opens the sign panel and lights the sign button.
            Assert.NotNull(GameObject.Find("SignPanel"));
            Assert.NotNull(GameObject.Find("SignBttLight"));
            GameRun.Click("SignOkBtt");
            GameRun.Click("SignCloseBtt");
            Assert.Null(GameObject.Find("SignBttLight"));
            // After signing, a reload opens no sign panel the same day.
            ReloadMain();
            Assert.Null(GameObject.Find("SignPanel"));
            // Moving the last sign to yesterday makes the panel open again at the next start.
            signData.lastSignTime = DaysAgo(1);
            ReloadMain();
            Assert.NotNull(GameObject.Find("SignPanel"));

            // Finishing level1 makes the start open the newcomer gift in place of the sign panel
            // and sets noobGift to 1.
            GameManager.archive.maps.Add(new MapLevelEntity("level1") { normal = true });
            ReloadMain();
            Assert.NotNull(GameObject.Find("XSGiftPanel"));
            Assert.Equal(1, signData.noobGift);
            // With failed set, the start opens CZGiftPanel instead and clears the flag.
            GameManager.failed = true;
            ReloadMain();
            Assert.Null(GameObject.Find("XSGiftPanel"));
            Assert.NotNull(GameObject.Find("CZGiftPanel"));
            Assert.False(GameManager.failed);
        }

        [Fact]
        public void StreakGoesOnNextDayWrapsAfterDaySevenAndRestartsAfterAMissedDay()
        {
            GameRun.EnterMain();
            int beans = GameManager.archive.otherData.powerBean;
            signData.signs = new[] { 1, 0, 0, 0, 0, 0, 0 };
            // lastSignIndex 0 with a sign yesterday makes today day two.
            signData.lastSignIndex = 0;
            signData.lastSignTime = DaysAgo(1);
            ReloadMain();
            GameRun.Click("SignBtt");
            Assert.Equal("第二天", UnityEngine.Object.FindObjectOfType<USignManager>().title.text);
            GameRun.Click("SignOkBtt");
            // Day two pays 5 beans.
            Assert.Equal(beans + 5, GameManager.archive.otherData.powerBean);
            Assert.Equal(new[] { 1, 1, 0, 0, 0, 0, 0 }, signData.signs);

            long gold = GameManager.archive.GetGold();
            signData.signs = new[] { 1, 1, 1, 1, 1, 1, 1 };
            // After day seven (index 6) the streak wraps: day one's 100000 gold again, and the
            // signs reset to index 0 only.
            signData.lastSignIndex = 6;
            signData.lastSignTime = DaysAgo(1);
            ReloadMain();
            GameRun.Click("SignBtt");
            GameRun.Click("SignOkBtt");
            Assert.Equal(gold + 100000, GameManager.archive.GetGold());
            Assert.Equal(new[] { 1, 0, 0, 0, 0, 0, 0 }, signData.signs);

            signData.signs = new[] { 1, 1, 1, 0, 0, 0, 0 };
            signData.lastSignIndex = 2;
            // A two-day gap breaks the streak, so the title is day one whatever had been signed
            // before.
            signData.lastSignTime = DaysAgo(2);
            ReloadMain();
            GameRun.Click("SignBtt");
            Assert.Equal("第一天", UnityEngine.Object.FindObjectOfType<USignManager>().title.text);
            GameRun.Click("SignOkBtt");
            Assert.Equal(gold + 200000, GameManager.archive.GetGold());
            Assert.Equal(new[] { 1, 0, 0, 0, 0, 0, 0 }, signData.signs);
            // The sign date is saved as today at midnight.
            Assert.Equal(GlobalUtil.FormateDateTime(DateTime.Now.Date), signData.lastSignTime);
        }

        [Fact]
        public void SevenDayGoalsMetAreClaimedOnce()
        {
            GameRun.EnterMain();
            GameRun.Click("SevenDayBtt");
            Assert.Equal("第1天", Text("SevenDayTitle"));
            Assert.Equal("未完成", Text("SevenDayCollectLabel"));

            // Hero levels, a pet, a Legend item, a gamble and a loss are set so that day one's
            // goals read as met.
            foreach (HeroEntity hero in GameManager.archive.heros)
            {
                hero.level = 8;
            }
            GameManager.archive.pets.Add("Fox");
            ItemEntity legend = new ItemEntity();
            legend.itemName = "IronSword";
            legend.SetRarity(RarityType.Legend);
            GameManager.archive.bag.AddItem(legend);
            GameManager.archive.otherData.record.gamble = 1;
            GameManager.evbetoEntity = new EvbetoEntity { loses = 1 };
            try
            {
                long diamonds = GameManager.archive.GetDiamond();
                int drugs = Count("ExpDrug");
                // Closing and reopening makes the panel read the new state, and the label turns to
                // collect.
                GameRun.Click("SevenDayCloseBtt");
                GameRun.Click("SevenDayBtt");
                Assert.Equal("领取", Text("SevenDayCollectLabel"));
                GameRun.Click("SevenDayCollectBtt");
                // The second collect pays nothing: the totals hold 100 diamonds and 5 potions
                // once, and status 2 marks the goal as claimed.
                GameRun.Click("SevenDayCollectBtt");

                Assert.Equal(diamonds + 100, GameManager.archive.GetDiamond());
                Assert.Equal(drugs + 5, Count("ExpDrug"));
                Assert.Equal(2, signData.sevenDayStatus[0]);
                Assert.Equal("已领取", Text("SevenDayCollectLabel"));
                Assert.Equal("领取成功！", FrameTip.instance.msg.text);
                Assert.Empty(PlayerLoop.exceptions);
            }
            finally
            {
                // evbetoEntity is global, so it is reset even when an assertion fails.
                GameManager.evbetoEntity = null;
            }
        }

        [Fact]
        public void SevenDayEventFollowsTheDaysSinceItBegan()
        {
            GameRun.EnterMain();
            // A start two days ago makes today day 3 and opens panel 3.
            signData.sevenDayBeginTime = DaysAgo(2);
            GameRun.Click("SevenDayBtt");
            Assert.Equal("第3天", Text("SevenDayTitle"));
            Assert.NotNull(GameObject.Find("SevenDayPanel3"));
            GameRun.Click("SevenDayBtt1");
            // Day 1's goals are unmet here, so that panel shows no collect button.
            Assert.Null(GameObject.Find("SevenDayCollectBtt"));

            // Eight days after the start the event is over and its button is gone.
            signData.sevenDayBeginTime = DaysAgo(8);
            ReloadMain();
            Assert.Null(GameObject.Find("SevenDayBtt"));
        }

        [Fact]
        public void MapPickupsPayWhenAHeroStepsOnThem()
        {
            EnterMainAfterGuide();
            signData.dropList.Clear();
            // An empty list with a refresh time of yesterday makes the start place a new day's
            // drops.
            signData.refreshTime = DaysAgo(1);
            long wealth = GameManager.archive.GetGold() + GameManager.archive.GetDiamond() + GameManager.archive.otherData.powerBean;
            int drugs = Count("ExpDrug");
            ReloadMain();
            GameRun.FramesUntil(() => signData.refreshTime == DaysAgo(0) && UnityEngine.Object.FindObjectOfType<ItemSignDrop>() != null);
            // One day places three coin-type drops.
            Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<BaseSignDrop>().Length);
            BaseCharactor hero = GameScriptManager.instance.allChasList[0];
            // Tapping just above the hero selects him, so later taps walk him to each drop.
            Tap(hero.transform.position + new Vector3(0f, 0.5f, 0f));
            Assert.Equal(hero, HeroController.instance.currentHero);
            foreach (RectSize drop in UnityEngine.Object.FindObjectsOfType<RectSize>().Where(d => d is BaseSignDrop || d is ItemSignDrop))
            {
                // A picked-up drop is destroyed, and Unity's destroyed objects compare equal to
                // null, so drops already taken are skipped.
                if (drop != null)
                {
                    Tap(drop.transform.position);
                    GameRun.FramesUntil(() => drop == null);
                }
            }

            Assert.Empty(UnityEngine.Object.FindObjectsOfType<BaseSignDrop>());
            Assert.Empty(signData.dropList);
            // Each of the three drops adds at least 1 to gold, diamonds or beans.
            Assert.True(GameManager.archive.GetGold() + GameManager.archive.GetDiamond() + GameManager.archive.otherData.powerBean >= wealth + 3);
            Assert.True(signData.pickUpItemSign);
            // The item drop grants two potions and sets pickUpItemSign.
            Assert.Equal(drugs + 2, Count("ExpDrug"));
            Assert.Equal("经验药水 +2", FrameTip.instance.msg.text);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void PickupsComeThreeADayUpToTheCapStaminaEvery720SecondsAndTheItemOnceADay()
        {
            GameRun.EnterMain();
            // Ten days missed would give 3 × 10 = 30 drops, but the count is capped at 15.
            signData.refreshTime = DaysAgo(10);
            ReloadMain();
            GameRun.FramesUntil(() => signData.refreshTime == DaysAgo(0));
            Assert.Equal(15, UnityEngine.Object.FindObjectsOfType<BaseSignDrop>().Length);
            Assert.Equal(15, signData.dropList.Count);
            // A reload on the same day places the saved list again without adding to it.
            ReloadMain();
            GameRun.FramesUntil(() => UnityEngine.Object.FindObjectsOfType<BaseSignDrop>().Length >= 15);
            PlayerLoop.Frames(30);
            Assert.Equal(15, UnityEngine.Object.FindObjectsOfType<BaseSignDrop>().Length);

            GameManager.archive.SetPhyPower(GameInitConfigUtil.config.maxPhyPower - 20);
            signData.phyPowerCount = 0;
            // 1500 seconds hold two whole 720-second periods, which makes a stamina drop of 10.
            signData.phyPowerLastUpdateTime = GlobalUtil.FormateDateTime(DateTime.Now.AddSeconds(-1500));
            ReloadMain();
            GameRun.FramesUntil(() => UnityEngine.Object.FindObjectOfType<PhyPowerSignDrop>() != null);
            Assert.Equal(10, UnityEngine.Object.FindObjectOfType<PhyPowerSignDrop>().count);
            signData.phyPowerCount = 0;
            // Two hours hold ten periods, but the drop is capped at the 20 stamina of room left
            // below the maximum.
            signData.phyPowerLastUpdateTime = GlobalUtil.FormateDateTime(DateTime.Now.AddHours(-2));
            ReloadMain();
            GameRun.FramesUntil(() => UnityEngine.Object.FindObjectOfType<PhyPowerSignDrop>() != null);
            PhyPowerSignDrop phyDrop = UnityEngine.Object.FindObjectOfType<PhyPowerSignDrop>();
            Assert.Equal(20, phyDrop.count);
            // Moving the hero onto the drop picks it up without any tap.
            GameScriptManager.instance.allChasList[0].transform.position = phyDrop.transform.position;
            PlayerLoop.Frames(2);
            Assert.Equal(GameInitConfigUtil.config.maxPhyPower, GameManager.archive.GetPhyPower());

            // Once the item drop has been taken today, a reload places no item drop.
            signData.pickUpItemSign = true;
            ReloadMain();
            Assert.Null(UnityEngine.Object.FindObjectOfType<ItemSignDrop>());
            // A new day brings the item drop back and clears pickUpItemSign.
            signData.refreshTime = DaysAgo(1);
            ReloadMain();
            GameRun.FramesUntil(() => UnityEngine.Object.FindObjectOfType<ItemSignDrop>() != null);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<ItemSignDrop>());
            Assert.False(signData.pickUpItemSign);
        }

        [Fact]
        public void MusicAndSoundButtonsMuteAndTheArchiveKeepsIt()
        {
            GameRun.EnterMain();
            GameRun.Click("MusicBtt");
            GameRun.Click("SoundBtt");

            Assert.True(GameManager.archive.otherData.globalBgMusicMute);
            Assert.True(GameManager.archive.otherData.globalSoundMute);
            Assert.True(GameObject.Find("MainBgMusic").GetComponent<AudioSource>().mute);
            Assert.True(GlobalSoundManager.instance.isMute);
            // After a reload both buttons show muted and the music stays muted, read back from the
            // archive.
            ReloadMain();
            Assert.False(UnityEngine.Object.FindObjectOfType<MainUIMusicBtt>().onTip.gameObject.activeSelf);
            Assert.False(UnityEngine.Object.FindObjectOfType<MainUISoundToggleBtt>().onTip.gameObject.activeSelf);
            Assert.True(GameObject.Find("MainBgMusic").GetComponent<AudioSource>().mute);

            // A second click on music turns it back on.
            GameRun.Click("MusicBtt");
            Assert.False(GameManager.archive.otherData.globalBgMusicMute);
            Assert.False(GameObject.Find("MainBgMusic").GetComponent<AudioSource>().mute);
        }

        [Fact]
        public void BattleSettingsSetNumbersMusicAndAutoRestartOnceUnlockedByPurchases()
        {
            GameRun.EnterMain();
            Application.LoadLevel("level1");
            PlayerLoop.Frames(30);
            GameRun.Click("SetBtt");
            GameRun.Click("StatsToggle");
            GameRun.Click("MusicToggle");
            GameRun.Click("AutoRestartToggle");

            Assert.True(GameManager.archive.otherData.noNumbers);
            Assert.True(GameManager.archive.otherData.globalBgMusicMute);
            // Auto restart stays off while locked, and the tip names the diamonds that must be
            // bought first.
            Assert.False(GameManager.archive.otherData.autoRestar);
            Assert.Equal(LanguageUtil.GetUIValue("battle.autoRestart.needDiamond"), Text("AutoRestartTipLabel"));

            // Reaching the configured total of bought diamonds removes the lock, and the toggle
            // then takes effect.
            GameManager.archive.totalBuyDiamond = GameInitConfigUtil.config.autoRestartNeedBuyDiamond;
            Application.LoadLevel("level1");
            PlayerLoop.Frames(30);
            GameRun.Click("SetBtt");
            Assert.Null(GameObject.Find("AutoRestartLock"));
            GameRun.Click("AutoRestartToggle");
            Assert.True(GameManager.archive.otherData.autoRestar);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void LanguageButtonSwitchesEveryLabel()
        {
            GameRun.ToLogin();
            try
            {
                GameRun.Click("LanguageEnBtt");

                Assert.Equal("Start Game", Text("StartGameLabel"));
                Assert.NotNull(GameObject.Find("LoginLogoEn"));
                Assert.Null(GameObject.Find("LoginLogoZh"));
                Assert.NotNull(GameObject.Find("LanguageEnLight"));
                // The choice is saved in PlayerPrefs under system_language_key as the enum's
                // number.
                Assert.Equal((int)LanguageType.English, PlayerPrefs.GetInt("system_language_key"));
                Assert.Equal("Your bag is full.", LanguageUtil.GetUIValue("bagIsFull"));
                Assert.Empty(PlayerLoop.exceptions);
            }
            finally
            {
                // Language is a process-wide setting, so it is reset to Chinese and reloaded even
                // when an assertion fails.
                GameInitConfigUtil.config.language = LanguageType.中文简体;
                LanguageUtil.ReloadAll();
            }
        }

        [Fact]
        public void GuidesPointTheWayAndEndOnceEachStepIsDone()
        {
            GameRun.EnterMain();
            // Without the guide flag, the start shows the hero arrow and no map button.
            Assert.NotNull(GameObject.Find("ZhBottomHeroBttArrow"));
            Assert.Null(GameObject.Find("MapBtt"));
            GameRun.Click("HeroBtt");
            PlayerLoop.Frames(2);
            Assert.NotNull(GameObject.Find("ZhItemArrowNote"));

            GameManager.archive.otherData.finishUIGuid = true;
            // With the UI guide done and level1 finished, a reload starts the chain of arrows:
            // pet, daily task, monthly sign, then newcomer gift.
            GameManager.archive.maps.Add(new MapLevelEntity("level1") { normal = true });
            ReloadMain();
            Assert.NotNull(GameObject.Find("PetGuidArrow"));
            GameRun.Click("PetArrow");
            Assert.True(MainUIPetPanel.instance.isShow);
            GameRun.Click("PetClose");
            // Closing the pet panel ends the pet guide.
            Assert.Null(GameObject.Find("PetGuidArrow"));
            GameRun.Click("DayTaskArrow");
            Assert.True(U7DayPanelRoot.instance.isShow);
            GameRun.Click("SevenDayCloseBtt");
            GameRun.Click("MonthSignArrow");
            Assert.NotNull(GameObject.Find("SignPanel"));
            GameRun.Click("SignCloseBtt");
            GameRun.Click("NoobGiftArrow");

            Assert.NotNull(GameObject.Find("BQPanel"));
            // The last arrow opens BQPanel and sets fAGuid, ending the chain.
            Assert.True(GameManager.archive.otherData.guid.fAGuid);
            Assert.Null(GameObject.Find("AndroidGuid"));
            Assert.Empty(PlayerLoop.exceptions);
        }
    }
}
