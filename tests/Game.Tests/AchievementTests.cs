/*
 * Drives the main menu's achievement and encyclopedia panels end to end. Each test enters the main
 * menu past the guide through SignInTests, changes the archive or its counters directly, and steps
 * the player loop with PlayerLoop.Frames so the game can react. It then clicks buttons by name
 * through GameRun and reads the shown texts. The achievement tests cover the announcement tip, the
 * red dot on BaikeBtt, the diamond reward, paging through every row, and that finishing and
 * claiming each count once. The encyclopedia test marks a map cleared and reloads the main menu so
 * that its monsters count as seen. Tests that end by asserting PlayerLoop.exceptions is empty fail
 * on any error reported to the loop.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Achievements and the encyclopedia: the two halves of the main menu's BaikeBtt panel.
    public class AchievementTests
    {
        /// <summary>
        /// Finds the shown achievement row by achievement name. First throws when no row on the
        /// open page has that name.
        /// </summary>
        private static CJUIItem Row(string cjName)
        {
            return Object.FindObjectsOfType<CJUIItem>().First(r => r.cjEntity.cjName == cjName);
        }

        [Fact]
        public void FinishedAchievementIsAnnouncedListedFirstAndClaimedForDiamonds()
        {
            SignInTests.EnterMainAfterGuide();
            CJTip redDot = GameObject.Find("BaikeBtt").GetComponent<CJTip>();
            Assert.False(redDot.icon.gameObject.activeSelf);

            // Level 10 on the first hero is what finishes heroLevel10, as the later assertions
            // show; two frames let the game notice it and show the tip.
            GameManager.archive.heros[0].level = 10;
            PlayerLoop.Frames(2);
            Assert.Equal("达成成就：小有所成", FrameTip.instance.msg.text);
            Assert.True(redDot.icon.gameObject.activeSelf);

            GameRun.Click("BaikeBtt");
            GameRun.Click("CJTabBtt");
            // Rows are placed by anchoredPosition, where a larger y is higher on screen, so the
            // row with the largest y is the top one; a finished achievement is expected there.
            CJUIItem first = Object.FindObjectsOfType<CJUIItem>().OrderByDescending(r => r.GetComponent<RectTransform>().anchoredPosition.y).First();
            Assert.Equal("小有所成", first.cjName.text);
            long diamonds = GameManager.archive.GetDiamond();
            // Claiming must add 50 diamonds, mark the archive entry received, clear the red dot
            // and remove or hide the claim button; GameObject.Find sees only active objects.
            GameRun.Click("CJReceiveBtt");

            Assert.Equal(diamonds + 50, GameManager.archive.GetDiamond());
            Assert.Equal("获得钻石 +50", FrameTip.instance.msg.text);
            Assert.True(GameManager.archive.cj.GetCJ("heroLevel10").receive);
            Assert.False(redDot.icon.gameObject.activeSelf);
            Assert.Null(GameObject.Find("CJReceiveBtt"));
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void AnAchievementFinishesOnceAndIsClaimedOnce()
        {
            SignInTests.EnterMainAfterGuide();
            GameManager.archive.cj.killCount = 100;
            PlayerLoop.Frames(2);
            // The tip is blanked after the first announcement so that two more frames show whether
            // it comes again. It must stay empty, and the manager's kill100 entry must be disabled
            // once finished.
            FrameTip.instance.msg.text = string.Empty;
            PlayerLoop.Frames(2);
            Assert.Equal(string.Empty, FrameTip.instance.msg.text);
            Assert.False(CJManager.instance.GetCj("kill100").enabled);

            GameRun.Click("BaikeBtt");
            GameRun.Click("CJTabBtt");
            long diamonds = GameManager.archive.GetDiamond();
            CJUIItem row = Row("kill100");
            // Receive is called twice on one row. Only one 30-diamond reward and one archive entry
            // for kill100 may result.
            row.Receive();
            row.Receive();
            Assert.Equal(diamonds + 30, GameManager.archive.GetDiamond());
            Assert.Single(GameManager.archive.cj.cjList, e => e.cjName == "kill100");
        }

        [Fact]
        public void ListPagesFourAtATimeWithProgressFromTheArchiveAndItsCounters()
        {
            SignInTests.EnterMainAfterGuide();
            // Buys experience drugs with the add button pressed once; the 2/5 progress asserted
            // below expects this purchase to count as two.
            GameRun.Click("ShopBtt");
            GameRun.Click("ResourceShopTabBtt");
            GameRun.Click("BuyExpDrugBtt");
            GameRun.Click("ResourceBuyAddBtt");
            GameRun.Click("ResourceBuyOkBtt");
            // The kill100 and avalonShield rows take their progress from these counters set
            // straight in the archive.
            GameManager.archive.cj.killCount = 37;
            GameManager.archive.cj.avalonShieldCount = 4;
            GameRun.Click("BaikeBtt");
            GameRun.Click("CJTabBtt");
            MaimUICJList list = Object.FindObjectOfType<MaimUICJList>();
            // The page count rounds up. With 10 achievements, (10 + 3) / 4 = 3 pages, and the last
            // page holds two rows.
            int pages = (CJManager.instance.cjList.Count + 3) / 4;
            Dictionary<string, string> progress = new Dictionary<string, string>();
            // Pressing CJLastPageBtt here must leave the list on page 1, as the first assertion in
            // the loop requires.
            GameRun.Click("CJLastPageBtt");
            for (int page = 1; page <= pages; page++)
            {
                Assert.Equal(page + " / " + pages, list.pageShow.text);
                foreach (CJUIItem row in Object.FindObjectsOfType<CJUIItem>())
                {
                    // Dictionary.Add throws on a repeated name, so each achievement must appear on
                    // exactly one page. The count check after the loop then shows that none was
                    // left out.
                    progress.Add(row.cjEntity.cjName, row.finishProgress.text);
                }
                GameRun.Click("CJNextPageBtt");
            }

            // The loop's last click pressed next on the last page, and the list must stay on that
            // page.
            Assert.Equal(pages + " / " + pages, list.pageShow.text);
            Assert.Equal(CJManager.instance.cjList.Count, progress.Count);
            Assert.Equal("37/100", progress["kill100"]);
            Assert.Equal("2/5", progress["expBuy5"]);
            Assert.Equal("4/10", progress["avalonShield"]);
        }

        [Fact]
        public void EncyclopediaShowsSeenMonstersWithStatsAndSkillsRecipesAndDrops()
        {
            SignInTests.EnterMainAfterGuide();
            GameRun.Click("BaikeBtt");
            // Before any map is cleared, no monster button has a hero, so no monster counts as
            // seen.
            Assert.All(Object.FindObjectsOfType<MainUIBaikeChaBtt>(), b => Assert.Null(b.hero));

            // Marking level2 cleared on normal and reloading the main menu makes its monsters
            // show; the panel then opens on the first of them.
            GameManager.archive.maps.Add(new MapLevelEntity("level2") { normal = true });
            SignInTests.ReloadMain();
            GameRun.Click("BaikeBtt");
            MainUIBaikePanel monsters = MainUIBaikePanel.instance;
            Assert.Equal("哥布林", monsters.chaName.text);

            MainUIBaikeChaBtt chief = Object.FindObjectsOfType<MainUIBaikeChaBtt>().First(b => b.hero != null && b.hero.charactorName == "GoblinChief");
            // Program.Click takes the button's object directly, because the chief's button is
            // picked by its hero and not by a name.
            Program.Click(chief.gameObject);
            Assert.Equal("哥布林首领", monsters.chaName.text);
            Assert.Equal("5", monsters.level.text);
            Assert.Equal("970", monsters.maxHp.text);
            GameRun.Click("BaikeSkill1");
            MainUIBaikeSkillInfoPanel skillInfo = Object.FindObjectOfType<MainUIBaikeSkillInfoPanel>();
            Assert.Equal("重锤", skillInfo.skillName.text);
            Assert.Equal("哥布林首领抡起大锤，砸晕眼前的敌人。", skillInfo.skillDescription.text);

            // In the recipe tab, the rows follow the chosen item. The first item has a ShenqiHC2
            // row; after Shenqi2 is chosen there is no ShenqiHC1 row but there is a PosyHC4 row.
            GameRun.Click("ShenqiBaikeTabBtt");
            MainUIShenqiBaikePanel recipes = Object.FindObjectOfType<MainUIShenqiBaikePanel>();
            Assert.Equal("钢剑", recipes.itemName.text);
            Assert.NotNull(GameObject.Find("ShenqiHC2"));
            GameRun.Click("Shenqi2");
            Assert.Null(GameObject.Find("ShenqiHC1"));
            Assert.NotNull(GameObject.Find("PosyHC4"));

            GameRun.Click("StuffBaikeTabBtt");
            // The drop tab for the second material must list at least one monster that drops it,
            // as StuffDropCha1.
            GameRun.Click("Stuff2");
            MainUIItemFromBaikePanel drops = Object.FindObjectOfType<MainUIItemFromBaikePanel>();
            Assert.Equal("红宝石", drops.itemName.text);
            Assert.NotNull(GameObject.Find("StuffDropCha1"));
            Assert.Empty(PlayerLoop.exceptions);
        }
    }
}
