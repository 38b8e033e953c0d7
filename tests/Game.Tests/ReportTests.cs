/*
 * Checks what the game reports to the server: paid purchases, a leftover iOS receipt and tampered
 * diamonds. Each test runs inside an Online. The assertions read the buys, receipts and accounts
 * that the local server records.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ReportTests
    {
        /// <summary>
        /// A new device with the account alice registered, left in game without skipping the
        /// tutorials.
        /// </summary>
        private static void Registered(Online online)
        {
            online.ToLogin();
            online.OpenAccountPanel();
            Online.Register("Hero", "alice", "pw1");
            Online.InGame();
        }

        [Fact]
        public void PaidBuysAreRecordedOnTheServerAndTheSecondGetsThePromotion()
        {
            using (Online online = new Online())
            {
                online.server.promotion = "10,20";
                online.ToMain("Hero", "alice");
                // The Android purchase path is chosen through this variable, and YdPayUtil is set
                // to answer paid. Both are reset in finally so later tests start clean.
                Environment.SetEnvironmentVariable("GAME_PLATFORM", "Android");
                com.soldavia.ydpay.YdPayUtil.answerPaid = true;
                try
                {
                    long diamonds = GameManager.archive.GetDiamond();
                    GameObject go = new GameObject("BuyDiamondBtt");
                    // The GameObject stays inactive while the button's fields are set, because
                    // Unity runs Awake only once the object is active. This way the component
                    // starts with its fields in place.
                    go.SetActive(false);
                    MainUIResourceBuyDiamondAndroidBtt btt = go.AddComponent<MainUIResourceBuyDiamondAndroidBtt>();
                    btt.diamondCount = 60;
                    btt.rewardRoot = new GameObject("rewardRoot");
                    btt.firstRewardRoot = new GameObject("firstRewardRoot");
                    btt.promotionDiamondText = new GameObject("promotion").AddComponent<UnityEngine.UI.Text>();
                    go.SetActive(true);
                    PlayerLoop.Frames(2);
                    Online.Click(go);
                    GameRun.FramesUntil(() => online.server.buys.Count == 1);
                    PlayerLoop.Frames(2);
                    Online.Click(go);
                    GameRun.FramesUntil(() => online.server.buys.Count == 2);

                    // Two 60-diamond buys are expected to add 120 + 60 + 10 = 190. The 10 is the
                    // first entry of the promotion list, and the next assertion finds it in the
                    // promotion text.
                    Assert.Equal(diamonds + 120 + 60 + 10, GameManager.archive.GetDiamond());
                    Assert.Equal(LanguageUtil.GetUIValue("buy.promotion.lable") + 10, btt.promotionDiamondText.text);
                    Assert.All(online.server.buys, b => Assert.Equal(new[] { "alice", "1", "0", "6" }, new[] { b.userName, b.amount, b.mertype, b.money }));
                }
                finally
                {
                    com.soldavia.ydpay.YdPayUtil.answerPaid = false;
                    Environment.SetEnvironmentVariable("GAME_PLATFORM", null);
                }
            }
        }

        [Fact]
        public void ReceiptLeftFromAnIOSBuyIsRefused()
        {
            using (Online online = new Online())
            {
                online.ToMain("Hero", "alice");
                long diamonds = GameManager.archive.GetDiamond();
                MiniStoreManager.StoreTransList pending = new MiniStoreManager.StoreTransList();
                // A pending transaction saved under the user's and server's key is found by the
                // game, which sends its receipt. The server refuses it, so no diamonds are added.
                pending.list.Add(new MiniStoreTransaction { pId = IOSIAPManager.someDiamondId, diamondCount = 60, receipt = "receipt-1", checkTime = GlobalUtil.FormateDateTime(DateTime.Now), checkCount = 1 });
                PlayerPrefs.SetString("alice" + online.server.serverName + "_IOSStoreTrans", JsonUtil.SerializeObject(pending));
                GameRun.FramesUntil(() => online.server.receipts.Count > 0);
                PlayerLoop.Frames(3);

                Assert.Equal(new[] { "receipt-1" }, online.server.receipts);
                Assert.Equal(LanguageUtil.GetUIValue("buy.failedCheckAgain"), FrameTip.instance.msg.text);
                Assert.Equal(diamonds, GameManager.archive.GetDiamond());
            }
        }

        [Fact]
        public void CheatIsReportedAndTheGameQuits()
        {
            using (Online online = new Online())
            {
                Registered(online);
                // Writing the field directly leaves its hidden copy behind, and the next
                // AddDiamond sees the mismatch.
                GameManager.archive.diamond += 1000;
                GameManager.archive.AddDiamond(1);
                PlayerLoop.Frames(70);

                Assert.True(online.server.accounts["alice"].cheat);
                Assert.True(PlayerPrefs.HasKey("cheat_client"));
                Assert.True(PlayerLoop.quitRequested);
            }
        }
    }
}
