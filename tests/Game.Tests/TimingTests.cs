/*
 * Checks that two timed effects follow scaled game time. A FrameTip popup's animator flag stays
 * set while Time.timeScale is 0 and clears only after enough frames at scale 1. Diamonds set
 * through GameManager.rewardDiamond reach the archive only after MainUIRoot's rewardDelayTime
 * passes unpaused.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TimingTests
    {
        [Fact]
        public void FrameTipHidesWhenItsTimeComesAndNotWhileTheGameIsPaused()
        {
            GameRun.NewDataDir();
            GameRun.Launch();
            PlayerLoop.Frames(3);
            FrameTip.instance.ShowMsg("saved", FrameTipIcon.Happy);
            Animator popup = FrameTip.instance.ani;
            Assert.True(popup.GetBool(FrameTip.instance.aniParam));

            Time.timeScale = 0f;
            PlayerLoop.Frames(300);
            Assert.True(popup.GetBool(FrameTip.instance.aniParam));

            Time.timeScale = 1f;
            PlayerLoop.Frames(30);
            Assert.True(popup.GetBool(FrameTip.instance.aniParam));
            // Still shown after 30 frames and hidden by 45, so the hide time lies between those
            // counts.
            PlayerLoop.Frames(15);
            Assert.False(popup.GetBool(FrameTip.instance.aniParam));
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void RewardDiamondsComeAfterTheirDelayAndNotWhileTheGameIsPaused()
        {
            GameRun.EnterMain();
            GameManager.instance.TurnToMainMenu();
            // Turning to the main menu removes the old MainUIRoot and creates a new one, and
            // waiting for both keeps later reads on the new instance.
            GameRun.FramesUntil(() => MainUIRoot.instance == null);
            GameRun.FramesUntil(() => MainUIRoot.instance != null);
            long diamonds = GameManager.archive.GetDiamond();
            GameManager.rewardDiamond = 5;
            PlayerLoop.Frame();

            Time.timeScale = 0f;
            PlayerLoop.Frames(300);
            Assert.Equal(diamonds, GameManager.archive.GetDiamond());

            Time.timeScale = 1f;
            // Frames needed are the delay divided by the frame step, rounded up, plus two spare.
            // For example, a delay of 1.0 with a step of 0.02 gives 50 + 2 = 52 frames.
            PlayerLoop.Frames(Mathf.CeilToInt(MainUIRoot.instance.rewardDelayTime / Time.step) + 2);
            Assert.Equal(diamonds + 5, GameManager.archive.GetDiamond());
            Assert.Empty(PlayerLoop.exceptions);
        }
    }
}
