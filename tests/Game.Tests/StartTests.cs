using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstSceneLoadsLoginKeepingFrontUI()
        {
            GameRun.NewDataDir();
            GameRun.Launch();
            GameRun.FramesUntil(() => Application.loadedLevelName == "login", 10);

            Assert.Equal("login", Application.loadedLevelName);
            Assert.Contains(Object.FindObjectsOfType<GameObject>(), go => go.name == "FrontUI" && go.transform.parent == null);
            Assert.DoesNotContain(Object.FindObjectsOfType<StartLoad>(), s => s != null);
            Assert.Empty(PlayerLoop.exceptions);
        }
    }
}
