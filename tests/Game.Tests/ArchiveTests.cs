/*
 * Tests the saved archive. NewArchive launches the game in a fresh data folder and builds the
 * archive a new player gets. One test writes that archive to JSON and reads it back; the other
 * backs up its bag through GameDataUtil.
 */
using System.Collections.Generic;
using Syrivel.Utils;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ArchiveTests
    {
        // the new-game archive of the global objects, as the game makes it for a new player
        public static GameArchiveEntity NewArchive()
        {
            GameRun.NewDataDir();
            GameRun.Launch();
            // CreateArchive is called only once the login scene is loaded, waiting up to ten
            // frames for it.
            GameRun.FramesUntil(() => Application.loadedLevelName == "login", 10);
            GameArchiveEntity archive = GlobalInitArchiveManager.instance.initArchive.CreateArchive();
            archive.Init();
            return archive;
        }

        [Fact]
        public void ArchiveReadsBackEqualFromItsJson()
        {
            GameArchiveEntity archive = NewArchive();
            archive.AddGold(345);
            ItemEntity sword = ItemDropUtil.GetDropItemEntity(ItemResourceManager.GetItem("IronSword").itemDrop, RarityType.Epic);
            sword.starCount = 3;
            // A slot list with a null gap checks that empty slots survive the round trip in place.
            sword.slots = new List<string> { "RubyGem", null };
            sword.locked = true;
            archive.bag.AddItem(sword);
            ItemEntity ore = new ItemEntity(ItemResourceManager.GetItem("IronOre"));
            ore.SetCount(7);
            archive.bag.AddItem(ore);

            string json = JsonUtil.SerializeObject(archive);
            GameArchiveEntity back = JsonUtil.DeserializeObject<GameArchiveEntity>(json);
            // Init runs on the read-back archive, as on a new one, before its values are compared.
            back.Init();

            // The epic rarity is expected in the JSON as the number 3, not as a name.
            Assert.Contains("\"rarity\":3", json);
            Assert.Equal(archive.GetGold(), back.GetGold());
            Assert.Equal(archive.GetDiamond(), back.GetDiamond());
            Assert.Equal(new[] { "Avalon", "Crow", "Rachel" }, back.heros.ConvertAll(h => h.heroName));
            Assert.True(back.GetHero("Rachel").locked);
            // Items are matched by index, so the round trip must keep the bag's order.
            ItemEntity swordBack = back.bag.items[archive.bag.items.IndexOf(sword)];
            Assert.Equal(RarityType.Epic, swordBack.GetRarity());
            Assert.Equal(3, swordBack.starCount);
            Assert.Equal(sword.seed, swordBack.seed);
            Assert.Equal(new List<string> { "RubyGem", null }, swordBack.slots);
            Assert.True(swordBack.locked);
            Assert.Equal(7, back.bag.items[archive.bag.items.IndexOf(ore)].GetCount());
            Assert.Equal(archive.bag.items.Count, back.bag.items.Count);
        }

        [Fact]
        public void BagBackUpGivesTheItemsBackAfterTheBagIsCleared()
        {
            GameManager.archive = NewArchive();
            WWWNetwork.SetLoginUser("player", string.Empty, string.Empty);
            List<string> names = GameManager.archive.bag.items.ConvertAll(i => i.itemName);
            bool done = false;

            // done is asserted right after BackBag with no frames run, so the callback must have
            // come back by then. Clearing the bag afterwards checks that the backup does not
            // follow later changes to the bag.
            GameDataUtil.instance.BackBag(ok => done = ok);
            GameManager.archive.bag.items.Clear();

            Assert.True(done);
            Assert.Equal(names, GameDataUtil.instance.GetBackItems().ConvertAll(i => i.itemName));
            // After Clear there is no backup, and GetBackItems gives null rather than an empty
            // list.
            GameDataUtil.instance.Clear();
            Assert.Null(GameDataUtil.instance.GetBackItems());
        }
    }
}
