/*
 * Covers saving and loading the local archive, and the guards on its currency values. The offline
 * archive is stored as JSON in PlayerPrefs under one key, which Saved reads back. The scene tests
 * drive the running game through GameRun and PlayerLoop, and each checks that no exception was
 * logged. The other tests build archives directly. They check that currency changes keep each
 * plain field and its hidden copy in step, that edits made behind them are caught and undone, and
 * that splitting an archive into share and sub parts and merging it back loses nothing.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Syrivel.Utils;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SaveTests
    {
        private const string standaloneKey = "standalone_archive_key";

        private static GameArchiveEntity Saved()
        {
            // Each call reads the key afresh, so a wait loop on it sees new saves.
            return JsonUtil.DeserializeObject<GameArchiveEntity>(PlayerPrefs.GetString(standaloneKey));
        }

        [Fact]
        public void OfflineSaveIsLoadedOnTheNextOfflineStart()
        {
            GameRun.EnterMain();
            GameManager.archive.AddGold(321);
            GameManager.archive.GetHero("Avalon").level = 4;
            long gold = GameManager.archive.GetGold();

            GameManager.instance.TurnToMainMenu();
            // Waits for the menu switch to write the new gold, then checks the hero level 300
            // frames later.
            GameRun.FramesUntil(() => Saved().gold == gold);
            PlayerLoop.Frames(300);
            Assert.Equal(4, Saved().GetHero("Avalon").level);
            // These 5 gold come after the last checked save. Finding gold + 5 after the relaunch
            // shows that quitting saved them too.
            GameManager.archive.AddGold(5);
            PlayerLoop.Quit();
            GameRun.Launch();
            GameRun.FramesUntil(() => Application.loadedLevelName == "login", 10);
            PlayerLoop.Frames(2);
            // Picks the offline archive on the login screen, as the player would.
            GameLogin.instance.StartGameWithStandaloneArchive();
            GameRun.FramesUntil(() => Application.loadedLevelName == "main");

            Assert.Equal(gold + 5, GameManager.archive.GetGold());
            Assert.Equal(4, GameManager.archive.GetHero("Avalon").level);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void PausingSavesTheArchiveButNotOnTheLoginScreen()
        {
            GameRun.EnterMain();
            GameManager.archive.AddDiamond(7);
            // Removing the key first proves that the save seen next came from the pause.
            PlayerPrefs.DeleteKey(standaloneKey);

            PlayerLoop.Pause(true);
            Assert.Equal(GameManager.archive.GetDiamond(), Saved().diamond);

            PlayerPrefs.DeleteKey(standaloneKey);
            // On the login screen, neither pausing nor quitting may write the key.
            GameManager.instance.Relogin(0);
            GameRun.FramesUntil(() => Application.loadedLevelName == "login");
            PlayerLoop.Pause(true);
            PlayerLoop.Quit();
            Assert.False(PlayerPrefs.HasKey(standaloneKey));
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void SaveButtonInBattleBacksUpTheBag()
        {
            GameRun.EnterMain();
            GameManager.allianceHeros = new List<HeroEntity> { GameManager.archive.GetHero("Avalon") };
            GameManager.instance.LoadLevelByName("level1");
            GameRun.FramesUntil(() => Application.loadedLevelName == "level1");
            PlayerLoop.Frames(30);

            GameRun.Click("SaveArchiveBtt");

            // The bag backup must list the same item names, in the same order, as the live bag.
            Assert.Equal(GameManager.archive.bag.items.ConvertAll(i => i.itemName), GameDataUtil.instance.GetBackItems().ConvertAll(i => i.itemName));
            Assert.Equal(LanguageUtil.GetUIValue("set.saveCurrentArchive.success"), FrameTip.instance.msg.text);
            Assert.False(FUIRoot.instance.loadingBar.activeSelf);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void ArchiveButtonOnAndroidSavesAndQuits()
        {
            Environment.SetEnvironmentVariable("GAME_PLATFORM", "Android");
            try
            {
                GameRun.EnterMain();
                GameManager.archive.AddGold(55);

                // On Android this button saves and asks the game to quit. Five frames give it time
                // to do both.
                GameRun.Click("ArchiveBtt");
                PlayerLoop.Frames(5);

                Assert.True(PlayerLoop.quitRequested);
                Assert.Equal(GameManager.archive.GetGold(), Saved().gold);
                Assert.Empty(PlayerLoop.exceptions);
            }
            finally
            {
                Environment.SetEnvironmentVariable("GAME_PLATFORM", null);
            }
        }

        [Fact]
        public void TamperedDiamondsLockTheGameOut()
        {
            GameRun.EnterMain();
            GameManager.archive.otherData.finishUIGuid = true;
            // With the UI guide marked done, the menu switch passes through mScene before main.
            // The 90 frames let the main menu settle.
            GameManager.instance.TurnToMainMenu();
            GameRun.FramesUntil(() => Application.loadedLevelName == "mScene");
            GameRun.FramesUntil(() => Application.loadedLevelName == "main");
            PlayerLoop.Frames(90);
            long diamonds = Saved().diamond;
            // Setting the field directly skips its hidden copy, so the next diamond spend, buying
            // stamina in the shop, finds the mismatch.
            GameManager.archive.diamond = 99999;

            GameRun.Click("ShopBtt");
            GameRun.Click("ResourceShopTabBtt");
            GameRun.Click("BuyPhyPowerBtt");
            GameRun.Click("ComfirmOK");

            Assert.True(GameManager.archive.otherData.cheat);
            // Auto-save is off after detection, which is why the saved archive below still holds
            // the old diamonds and no cheat flag.
            Assert.False(AutoSaveManager.autoSaveGame);
            Assert.True(PlayerPrefs.HasKey("cheat_client"));
            Assert.Equal(LanguageUtil.GetUIValue("error.cheatData"), FrameTip.instance.msg.text);
            PlayerLoop.Frames(90);
            Assert.True(PlayerLoop.quitRequested);
            Assert.Equal(diamonds, Saved().diamond);
            Assert.False(Saved().otherData.cheat);
            Assert.Empty(PlayerLoop.exceptions);

            // The cheat_client key outlives the session, so a fresh launch requests quit on its
            // first frame.
            GameRun.Launch();
            PlayerLoop.Frame();
            Assert.True(PlayerLoop.quitRequested);
        }

        [Fact]
        public void CurrenciesMoveWithTheirShadowsAndStaminaStopsAtTheMax()
        {
            GameArchiveEntity a = ArchiveTests.NewArchive();
            long gold = a.GetGold();
            long diamonds = a.GetDiamond();
            long gained = a.otherData.record.gd;
            int beans = a.GetPhowerBean();

            // Diamonds go +30 then -50, a net change of -20. record.gd grows by the 30 gained, and
            // record.ud reaches 50 from the amount spent on this new archive.
            a.AddGold(-500);
            a.AddDiamond(30);
            a.AddDiamond(-50);
            a.AddPowerBean(5);
            // Adding 1000 stamina is clamped to maxPhyPower, in both the getter and the plain
            // field.
            a.AddPhyPower(1000);

            Assert.Equal(gold - 500, a.GetGold());
            Assert.Equal(gold - 500, a.gold);
            Assert.Equal(diamonds - 20, a.GetDiamond());
            Assert.Equal(diamonds - 20, a.diamond);
            Assert.Equal(gained + 30, a.otherData.record.gd);
            Assert.Equal(50, a.otherData.record.ud);
            Assert.Equal(beans + 5, a.GetPhowerBean());
            Assert.Equal(beans + 5, a.otherData.powerBean);
            Assert.Equal(GameInitConfigUtil.config.maxPhyPower, a.GetPhyPower());
            Assert.Equal(GameInitConfigUtil.config.maxPhyPower, a.phyPower);
            Assert.False(a.otherData.cheat);
        }

        [Fact]
        public void ATamperedCurrencyIsCaughtAndRestored()
        {
            GameArchiveEntity a = ArchiveTests.NewArchive();
            long gold = a.GetGold();
            int beans = a.GetPhowerBean();
            int caught = 0;
            // OnCheatEvent is static, so the old handler is kept and put back in finally.
            Action handler = GameArchiveEntity.OnCheatEvent;
            GameArchiveEntity.OnCheatEvent = () => caught++;
            try
            {
                // The plain field is raised behind its hidden copy. AddGold restores it from that
                // copy before adding, so the result is gold + 10, not 1000009.
                a.gold = 999999;
                a.AddGold(10);
                Assert.Equal(gold + 10, a.gold);
                a.otherData.powerBean = 999;
                a.AddPowerBean(1);
                Assert.Equal(beans + 1, a.otherData.powerBean);
                // Each of the two caught edits fires the event once.
                Assert.Equal(2, caught);
                Assert.True(a.otherData.cheat);

                GameArchiveEntity b = ArchiveTests.NewArchive();
                long diamonds = b.GetDiamond();
                int stamina = b.GetPhyPower();
                // Validate undoes lowered gold and stamina without setting the cheat flag. The
                // raised diamonds below are undone and flagged.
                b.gold = 1;
                b.phyPower = 1;
                b.Validate();
                Assert.Equal(gold, b.gold);
                Assert.Equal(stamina, b.phyPower);
                Assert.False(b.otherData.cheat);
                b.diamond = 999999;
                b.Validate();
                Assert.Equal(diamonds, b.diamond);
                Assert.True(b.otherData.cheat);
            }
            finally
            {
                GameArchiveEntity.OnCheatEvent = handler;
            }
        }

        [Fact]
        public void MaskedIntsKeepTheirValueAndCatchAnEdit()
        {
            ScriptInt s = new ScriptInt();
            s.SetValue(1234);
            // ScriptInt keeps the number masked in value, and only GetValue returns 1234.
            Assert.NotEqual(1234, s.value);
            Assert.Equal(1234, s.GetValue());

            int caught = 0;
            Action handler = DInt.OnValueCheatEvent;
            DInt.OnValueCheatEvent = () => caught++;
            try
            {
                DInt count = 40;
                count++;
                Assert.Equal(41, (int)count);
                Assert.Equal(0, caught);
                // Reflection writes 999 into the private _showValue field, as an outside edit
                // would. The read still gives 41, and the event fires once.
                typeof(DInt).GetField("_showValue", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(count, 999);
                Assert.Equal(41, (int)count);
                Assert.Equal(1, caught);
            }
            finally
            {
                DInt.OnValueCheatEvent = handler;
            }
        }

        [Fact]
        public void SplitAndMergeKeepEveryField()
        {
            // Many fields are set away from their defaults, so any field dropped by the split or
            // merge changes the JSON compared at the end.
            GameArchiveEntity a = ArchiveTests.NewArchive();
            a.AddGold(11);
            a.AddDiamond(12);
            a.AddPowerBean(3);
            a.AddPhyPower(-4);
            a.totalBuyDiamond = 60;
            a.deviceId = "device";
            a.runTime = 77;
            a.level = 5;
            a.score = 9;
            a.defendTip = true;
            a.goldPA = 1;
            a.diamondPA = 2;
            a.expPA = 3;
            a.scorePA = 4;
            a.dropPA = 5;
            a.lastHeros.Add("Crow");
            a.lastPSkills.Add("Flash");
            a.pets.Add("Fox");
            a.tip.AddHero("Rachel");
            a.tip.AddPSkill("Heal");
            a.FinishMap("level1", MapMode.Normal);
            a.GetHero("Avalon").level = 3;
            a.store.AddItem(new ItemEntity(ItemResourceManager.GetItem("IronOre")));
            a.cj.killCount = 6;
            ArchiveOtherDataEntity o = a.otherData;
            o.guid.item = true;
            o.currentPet = "Fox";
            o.hasCommented = true;
            o.nextCommentTime = 8;
            o.bigSecneIndex = 1;
            o.bigMapIndex = 2;
            o.mapTypeIndex = 1;
            o.finishGuid = true;
            o.finishUIGuid = true;
            o.fbData.fbs.Add(new FBMapDataEntity { fbName = "fb1", count = 2 });
            o.signData.lastSignIndex = 3;
            o.record.buyGold = 4;
            o.fbMapScrollValues.Add(0.5f);
            o.lastSellSets.Add(RarityType.Epic);
            o.globalBgMusicMute = true;
            o.globalSoundMute = true;
            o.noNumbers = true;
            o.autoRestar = true;
            o.petStatus = 2;
            o.Buy(1);
            string json = JsonUtil.SerializeObject(a);

            ShareArchiveEntity share = new ShareArchiveEntity();
            SubArchiveEntity sub = new SubArchiveEntity();
            ArchiveUtil.ChangeOldToNew(a, ref share, ref sub);
            string shareStr = share.ToEncodeStr();
            string subStr = sub.ToEncodeStr();
            // Both encoded strings must be uppercase hexadecimal.
            Assert.Matches("^[0-9A-F]+$", shareStr + subStr);
            share = JsonUtil.DeserializeObject<ShareArchiveEntity>(SecurityUtil.DecodeConst(shareStr));
            sub = JsonUtil.DeserializeObject<SubArchiveEntity>(SecurityUtil.DecodeConst(subStr));
            GameArchiveEntity back = new GameArchiveEntity();
            // The sub part is initialised from the share part before the two are merged back, and
            // Init runs on the result before the comparison.
            sub.InitByShareArchive(share);
            ArchiveUtil.ChangeNewToOld(share, sub, ref back);
            back.Init();

            // Comparing the whole serialized archives catches any field lost or changed on the
            // way.
            Assert.Equal(json, JsonUtil.SerializeObject(back));
        }

        [Fact]
        public void AnArchiveOfAnotherUserIsNotLoaded()
        {
            GameManager.archive = ArchiveTests.NewArchive();
            PlayerLoop.Frames(2);
            // Logging in as ann makes SaveGameDirect store the archive under that user's keys.
            WWWNetwork.SetLoginUser("ann", "secret", "Ann");
            GameManager.SaveGameDirect();
            Assert.NotNull(GameManager.GetLocalArchive());

            // The share part saved for ann holds its username. Rewriting it to bob makes
            // GetLocalArchive refuse to load the archive.
            string shareKey = WWWUrlConst.SERVER_URL + "_ann__shareArchive_";
            PlayerPrefs.SetString(shareKey, PlayerPrefs.GetString(shareKey).Replace("\"username\":\"ann\"", "\"username\":\"bob\""));

            Assert.Null(GameManager.GetLocalArchive());
        }
    }
}
