using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    public class PayTests
    {
        [Fact]
        public void DiamondBuyOnAndroidEndsUnpaidAndGrantsNothing()
        {
            Environment.SetEnvironmentVariable("GAME_PLATFORM", "Android");
            try
            {
                GameManager.archive = ArchiveTests.NewArchive();
                long diamonds = GameManager.archive.GetDiamond();
                GameObject go = new GameObject("BuyDiamondBtt");
                MainUIResourceBuyDiamondAndroidBtt btt = go.AddComponent<MainUIResourceBuyDiamondAndroidBtt>();
                btt.productIndex = 0;
                btt.diamondCount = 60;
                btt.rewardRoot = new GameObject("rewardRoot");
                btt.firstRewardRoot = new GameObject("firstRewardRoot");
                btt.promotionDiamondText = new GameObject("promotion").AddComponent<UnityEngine.UI.Text>();
                PlayerLoop.Frames(2);

                ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
                PlayerLoop.Frames(3);

                Assert.Equal(diamonds, GameManager.archive.GetDiamond());
                Assert.False(GameManager.archive.otherData.HasBought(0));
                Assert.Equal(LanguageUtil.GetUIValue(btt.errorBuyTipKey), FrameTip.instance.msg.text);
                Assert.Empty(PlayerLoop.exceptions);
            }
            finally
            {
                Environment.SetEnvironmentVariable("GAME_PLATFORM", null);
            }
        }
    }
}
