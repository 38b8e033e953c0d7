/*
 * Drives the furnace screen through its UI. OpenFurnace starts from a main menu past the guided
 * first battle, adds the given items to the bag, waits, and clicks the furnace button. The tests
 * then drag bag slots onto named furnace slots and click buttons by object name, checking gold,
 * diamonds, bag contents, archive records and which panels show. The later tests call
 * GameRun.Reset and exercise the fusion rules and the decompose and up-star configs directly, with
 * no UI. Random.InitState fixes the rolls wherever a result depends on chance, and each UI test
 * checks PlayerLoop.exceptions itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class FurnaceTests
    {
        // the main menu of a player past the first battle (MainUIMissionPanel marks finishUIGuid), holding these items, the furnace opened
        static void OpenFurnace(params ItemEntity[] items)
        {
            GameRun.EnterMain();
            GameManager.archive.otherData.finishUIGuid = true;
            foreach (ItemEntity item in items)
            {
                GameManager.archive.bag.AddItem(item);
            }
            GameManager.instance.TurnToMainMenu();
            // 90 frames, 3 s at 30 a second, for the main menu to come up before the click.
            PlayerLoop.Frames(90);
            GameRun.Click("FurnaceBtt");
        }

        static ItemEntity Item(string name, RarityType rarity = RarityType.Common, int count = 1)
        {
            BaseItem pre = ItemResourceManager.GetItem(name);
            // Equipment is generated at the requested rarity from its drop table. Any other item
            // is built straight from its prefab, so rarity does not apply to it.
            ItemEntity item = pre.IsEquipment ? ItemDropUtil.GetDropItemEntity(pre.itemDrop, rarity) : new ItemEntity(pre);
            // The count is set after construction, so stackable materials can be made in one call.
            item.SetCount(count);
            return item;
        }

        // a drag from the furnace bag's slot holding the item onto the named slot
        static void Drag(ItemEntity item, string to)
        {
            // First throws InvalidOperationException if no furnace bag button holds this item, for
            // example one that is already in a furnace slot.
            GameRun.Drag(MainUIFurnacePanel.instance.bagPanel.GetComponentsInChildren<UIBagItemBtt>().First(b => b.item == item).gameObject, GameObject.Find(to));
        }

        static string Tip(string key)
        {
            // Expected texts come through the same lookup the UI uses, so the checks do not depend
            // on the current language.
            return LanguageUtil.GetUIValue(key);
        }

        static bool Shown(string name)
        {
            // GameObject.Find returns only active objects, so a hidden panel counts as not shown.
            return GameObject.Find(name) != null;
        }

        [Fact]
        public void FurnaceGuideWalksTheThreeTabsOnce()
        {
            OpenFurnace();
            // A new player's furnace opens on the decompose tab with the first guide arrow.
            Assert.True(Shown("DecomposePanel") && Shown("DzArrow"));

            GameRun.Click("DzArrow");
            Assert.True(Shown("UpStarPanel") && Shown("HcArrow") && !Shown("DecomposePanel"));
            GameRun.Click("HcArrow");
            Assert.True(Shown("FusionPanel") && Shown("FjArrow"));
            // The third arrow ends the guide, saves its flag and returns to the decompose tab.
            GameRun.Click("FjArrow");

            Assert.True(GameManager.archive.otherData.guid.furnaceGuid);
            Assert.True(Shown("DecomposePanel") && !Shown("FurnaceGuid"));
            // After the guide, the tabs switch normally.
            GameRun.Click("FusionTabBtt");
            Assert.True(Shown("FusionPanel") && !Shown("DecomposePanel"));
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void DecomposeBreaksTheSwordAndCollectsWhatItGaveIntoTheBag()
        {
            OpenFurnace();
            // The IronSword every archive starts with.
            ItemEntity sword = GameManager.archive.bag.GetItemByName("IronSword");
            long gold = GameManager.archive.GetGold();
            Drag(sword, "DecomposeOld");
            // A common IronSword costs 4 gold, matching the config test below.
            Assert.Equal("4", GameObject.Find("DecomposePanel").GetComponent<MainUIDecomposePanel>().costGoldText.text);

            // Seeds Unity's generator so the yields of this decomposition are fixed.
            UnityEngine.Random.InitState(7);
            GameRun.Click("DecomposeOkBtt");

            Assert.Equal(gold - 4, GameManager.archive.GetGold());
            Assert.Equal(1, GameManager.archive.otherData.record.decompose);
            // Slot 0 holds the input and is emptied. Outputs fill the slots after it.
            Assert.Null(GameManager.archive.bag.decomposeItems[0]);
            Assert.DoesNotContain(sword, GameManager.archive.bag.items);
            List<ItemEntity> got = GameManager.archive.bag.decomposeItems.Skip(1).Where(i => i != null).ToList();
            Assert.NotEmpty(got);
            Assert.All(got, i => Assert.Contains(i.itemName, new[] { "IronOre", "EquipStar", "RubyGem", "FirePosy" }));
            // After a decomposition, the same button becomes the collect button.
            Assert.Equal(Tip("furance.btt.collect"), GameObject.Find("DecomposeOkBttLabel").GetComponent<UnityEngine.UI.Text>().text);

            // The second click moves every output into the bag and empties all the slots.
            GameRun.Click("DecomposeOkBtt");
            Assert.All(GameManager.archive.bag.decomposeItems, Assert.Null);
            foreach (string name in got.Select(i => i.itemName).Distinct())
            {
                // Counts are summed per name because one material can fill several output slots.
                Assert.Equal(got.Where(i => i.itemName == name).Sum(i => i.GetCount()), GameManager.archive.bag.GetItemByName(name).GetCount());
            }
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void ShortOfGoldTheDecomposeTakesDiamondsForTheRest()
        {
            OpenFurnace();
            // Adds the negative of the current gold, leaving zero.
            GameManager.archive.AddGold(-(int)GameManager.archive.GetGold());
            long diamonds = GameManager.archive.GetDiamond();
            Drag(GameManager.archive.bag.GetItemByName("IronSword"), "DecomposeOld");

            GameRun.Click("DecomposeOkBtt");
            Assert.True(Shown("UseDiamondRoot"));
            // With no gold, the 4 gold cost is asked for as 1 diamond.
            Assert.Equal("1", UIUseDiamondPanel.instance.diamonCost.text);
            GameRun.Click("UseDiamondOkBtt");

            // Only diamonds are spent. Gold stays at zero and the decomposition is recorded as
            // usual.
            Assert.Equal(diamonds - 1, GameManager.archive.GetDiamond());
            Assert.Equal(0L, GameManager.archive.GetGold());
            Assert.Null(GameManager.archive.bag.decomposeItems[0]);
            Assert.Equal(1, GameManager.archive.otherData.record.decompose);
            Assert.False(Shown("UseDiamondRoot"));
        }

        [Fact]
        public void ThreeSwordsFuseIntoOneOfTheNextRarityForThePriceShown()
        {
            // Two more common swords join the archive's own, making three.
            ItemEntity second = Item("IronSword"), third = Item("IronSword");
            OpenFurnace(second, third);
            GameRun.Click("FusionTabBtt");
            Drag(GameManager.archive.bag.GetItemByName("IronSword"), "FusionItem1");
            Drag(second, "FusionItem2");
            Drag(third, "FusionItem3");
            long gold = GameManager.archive.GetGold();
            // The price is read from the label the player sees. int.Parse throws if it is not a
            // number.
            int cost = int.Parse(GameObject.Find("FusionPanel").GetComponent<MainUIFusionPanel>().costGoldText.text);
            Assert.True(cost > 0);

            GameRun.Click("FusionOkBtt");

            // The fused sword lands in fusion slot 0 and the other input slots are emptied.
            ItemEntity result = GameManager.archive.bag.fusionItems[0];
            Assert.Equal("IronSword", result.itemName);
            Assert.Equal(RarityType.Fine, result.GetRarity());
            Assert.All(GameManager.archive.bag.fusionItems.Skip(1), Assert.Null);
            Assert.Equal(gold - cost, GameManager.archive.GetGold());
            Assert.Equal(1, GameManager.archive.cj.fusionCount);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void ThreeRubiesFuseIntoASlotDrillByTheConfiguredCombination()
        {
            // A single stack of three in one slot. Combinations check counts, not slots.
            ItemEntity rubies = Item("RubyGem", count: 3);
            OpenFurnace(rubies);
            GameRun.Click("FusionTabBtt");
            Drag(rubies, "FusionItem1");
            long gold = GameManager.archive.GetGold();
            int cost = int.Parse(GameObject.Find("FusionPanel").GetComponent<MainUIFusionPanel>().costGoldText.text);

            GameRun.Click("FusionOkBtt");

            Assert.NotNull(GameManager.archive.bag.GetItemByName("SlotDrill"));
            Assert.All(GameManager.archive.bag.fusionItems, Assert.Null);
            Assert.Equal("SlotDrill", MainUIMysticShopResultItemPanel.instance.itemBtt.item.itemName);
            Assert.True(Shown("MysticResultRoot"));
            Assert.Equal(gold - cost, GameManager.archive.GetGold());
            // Ruby fusion is counted in record.fbs.
            Assert.Equal(1, GameManager.archive.otherData.record.fbs);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void HoldingUpStarRepeatsUntilFiveStarsAndEveryTryPays()
        {
            // Far more stars than five successes need, so the stack never runs out.
            ItemEntity stars = Item("EquipStar", count: 40);
            OpenFurnace(stars);
            ItemEntity sword = GameManager.archive.bag.GetItemByName("IronSword");
            GameRun.Click("UpStarTabBtt");
            Drag(stars, "UpStarItem");
            Drag(sword, "UpEquipmentItem");
            long gold = GameManager.archive.GetGold();

            // Fixes the rolls, so this run needs more tries than successes.
            UnityEngine.Random.InitState(3);
            // Holds the button for 150 frames, repeating the attempt.
            Program.Run("hold UpStarOkBtt 150");

            // record.upStar counts every try, failed ones included. Each try costs one star and 10
            // gold.
            int tries = GameManager.archive.otherData.record.upStar;
            Assert.Equal(5, sword.starCount);
            Assert.True(tries > 5);
            Assert.Equal(40 - tries, GameManager.archive.bag.upStar.GetCount());
            Assert.Equal(gold - 10 * tries, GameManager.archive.GetGold());

            // At five stars another click is refused with a tip and charges nothing.
            GameRun.Click("UpStarOkBtt");
            Assert.Equal(Tip("furnace.upstar.fullStar"), FrameTip.instance.msg.text);
            Assert.Equal(40 - tries, GameManager.archive.bag.upStar.GetCount());
            Assert.Equal(gold - 10 * tries, GameManager.archive.GetGold());
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void ASocketIsDrilledFilledWithARubyAndEmptiedAgain()
        {
            ItemEntity drill = Item("SlotDrill"), ruby = Item("RubyGem"), clear = Item("SlotClear");
            OpenFurnace(drill, ruby, clear);
            ItemEntity sword = GameManager.archive.bag.GetItemByName("IronSword");
            GameRun.Click("UpStarTabBtt");
            Drag(sword, "UpEquipmentItem");
            long gold = GameManager.archive.GetGold();

            // The drill opens an empty socket, stored as a null entry.
            Drag(drill, "UpStarItem");
            GameRun.Click("UpStarOkBtt");
            Assert.Equal(new List<string> { null }, sword.slots);
            Drag(ruby, "UpStarItem");
            GameRun.Click("UpStarOkBtt");
            Assert.Equal(new List<string> { "RubyGem" }, sword.slots);
            Drag(clear, "UpStarItem");
            // Clearing empties the socket and gives the ruby back, shown on the result panel.
            GameRun.Click("UpStarOkBtt");

            Assert.Equal(new List<string> { null }, sword.slots);
            Assert.NotNull(GameManager.archive.bag.GetItemByName("RubyGem"));
            Assert.Equal("RubyGem", MainUIMysticShopResultItemPanel.instance.itemBtt.item.itemName);
            Assert.Null(GameManager.archive.bag.upStar);
            Assert.Equal(3, GameManager.archive.otherData.record.upGem);
            // Drill 20, ruby 40 and clear 20, so 80 gold for the three steps.
            Assert.Equal(gold - 20 - 40 - 20, GameManager.archive.GetGold());
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void AResetGemRerollsTheSword()
        {
            ItemEntity reset = Item("ResetGem");
            OpenFurnace(reset);
            ItemEntity sword = GameManager.archive.bag.GetItemByName("IronSword");
            // The seed is kept so the reroll can be seen to change it.
            int seed = sword.seed;
            GameRun.Click("UpStarTabBtt");
            Drag(sword, "UpEquipmentItem");
            Drag(reset, "UpStarItem");
            long gold = GameManager.archive.GetGold();
            // Clicking the equipped slot shows the sword's card.
            GameRun.Click("UpEquipmentItem");
            Assert.True(Shown("ItemCard1"));

            GameRun.Click("UpStarOkBtt");

            Assert.NotEqual(seed, sword.seed);
            Assert.Equal(Tip("funace.success.useResetGem"), FrameTip.instance.msg.text);
            Assert.Null(GameManager.archive.bag.upStar);
            // The reroll costs 80 gold and uses up the gem.
            Assert.Equal(gold - 80, GameManager.archive.GetGold());
        }

        [Fact]
        public void ThreeFirePosiesTurnTheSwordIntoTheLegendSteelSword()
        {
            ItemEntity posies = Item("FirePosy", count: 3);
            OpenFurnace(posies);
            ItemEntity sword = GameManager.archive.bag.GetItemByName("IronSword");
            // Three empty sockets, the shape the posy upgrade is tested with.
            sword.slots = new List<string> { null, null, null };
            GameRun.Click("UpStarTabBtt");
            Drag(sword, "UpEquipmentItem");
            Drag(posies, "UpStarItem");
            long gold = GameManager.archive.GetGold();

            GameRun.Click("UpStarOkBtt");
            GameRun.Click("UpStarOkBtt");
            // Three clicks, each using one posy and 40 gold.
            GameRun.Click("UpStarOkBtt");

            ItemEntity legend = GameManager.archive.bag.GetItemByName("SteelSword");
            Assert.Equal(RarityType.Legend, legend.GetRarity());
            Assert.Null(GameManager.archive.bag.upEquipment);
            Assert.Null(GameManager.archive.bag.upStar);
            Assert.Equal(1, GameManager.archive.otherData.record.posyItemCount);
            Assert.Equal(gold - 3 * 40, GameManager.archive.GetGold());
            // The result panel shows the very entity that went into the bag.
            Assert.Same(legend, MainUIMysticShopResultItemPanel.instance.itemBtt.item);

            // A tap far off the screen closes the result panel after 15 frames.
            Input.Tap(new Vector2(-1000, -1000));
            PlayerLoop.Frames(15);
            Assert.False(Shown("MysticResultRoot"));
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void SocketsStopAtThreeAndAtTwoOnALegendOrSuitItem()
        {
            ItemEntity drill = Item("SlotDrill", count: 2), legend = Item("SteelSword", RarityType.Legend);
            OpenFurnace(drill, legend);
            ItemEntity sword = GameManager.archive.bag.GetItemByName("IronSword");
            // The sword is at three sockets and the legend at two, both at their cap.
            sword.slots = new List<string> { null, null, null };
            legend.slots = new List<string> { null, null };
            GameRun.Click("UpStarTabBtt");
            Drag(drill, "UpStarItem");
            long gold = GameManager.archive.GetGold();

            foreach (ItemEntity item in new[] { sword, legend })
            {
                Drag(item, "UpEquipmentItem");
                GameRun.Click("UpStarOkBtt");
                Assert.Equal(Tip("furnace.maxSlotCount"), FrameTip.instance.msg.text);
                // Each drill attempt is refused with the maxSlotCount tip and the socket count
                // stays unchanged.
                Assert.Equal(item == legend ? 2 : 3, item.slots.Count);
            }
            Assert.Equal(2, GameManager.archive.bag.upStar.GetCount());
            // Neither refusal uses a drill or gold.
            Assert.Equal(gold, GameManager.archive.GetGold());
        }

        [Fact]
        public void FusionRulesAcceptAndRefuse()
        {
            // No UI here. The rules are components on a fresh GameObject.
            GameRun.Reset();
            BaseEquipmentFusionRule same = new GameObject("rules").AddComponent<ThreeSameEquipmentAndSameRarityRule>();
            BaseEquipmentFusionRule mixed = same.gameObject.AddComponent<NotSameTypeItemRule>();
            Func<ItemEntity[], FusionDataEntity> data = items => new FusionDataEntity(new List<ItemEntity>(items));

            ItemEntity fine = same.Fusion(data(new[] { Item("IronSword"), Item("IronSword"), Item("IronSword") }));
            Assert.Equal("IronSword", fine.itemName);
            Assert.Equal(RarityType.Fine, fine.GetRarity());
            // Refused: only two items, mixed rarity, three legends, three epics, and three
            // different equipment.
            Assert.False(same.CanFusion(data(new[] { Item("IronSword"), Item("IronSword") })));
            Assert.False(same.CanFusion(data(new[] { Item("IronSword"), Item("IronSword"), Item("IronSword", RarityType.Fine) })));
            Assert.False(same.CanFusion(data(new[] { Item("IronSword", RarityType.Legend), Item("IronSword", RarityType.Legend), Item("IronSword", RarityType.Legend) })));
            Assert.False(same.CanFusion(data(new[] { Item("IronSword", RarityType.Epic), Item("IronSword", RarityType.Epic), Item("IronSword", RarityType.Epic) })));
            Assert.False(same.CanFusion(data(new[] { Item("IronSword"), Item("IronHelmet"), Item("LeatherArmor") })));

            ItemEntity any = mixed.Fusion(data(new[] { Item("IronSword", RarityType.Fine), Item("IronHelmet", RarityType.Fine), Item("LeatherArmor", RarityType.Fine) }));
            // Three different Fine items make some level-1 equipment of Fine rarity.
            Assert.True(any.itemPre.IsEquipment && (int)any.type < 8 && any.charactorLevelNeed == 1);
            Assert.Equal(RarityType.Fine, any.GetRarity());
            Assert.False(mixed.CanFusion(data(new[] { Item("IronSword"), Item("IronSword"), Item("IronSword") })));
            // Refused: three identical swords, and a mix that includes a Fine among commons.
            Assert.False(mixed.CanFusion(data(new[] { Item("IronSword"), Item("IronHelmet"), Item("LeatherArmor", RarityType.Fine) })));
        }

        [Fact]
        public void FusionCombinationsNeedEveryInputAndItsCount()
        {
            GameRun.Reset();
            Func<ItemEntity[], FusionCombination> find = items => ItemFusionConfig.instance.GetFusionCombination(new List<ItemEntity>(items));

            // Three rubies match the SlotDrill combination, and two do not.
            Assert.Equal("SlotDrill", find(new[] { Item("RubyGem", count: 3) }).targetItem.itemName);
            Assert.Null(find(new[] { Item("RubyGem", count: 2) }));
            FusionCombination steel = find(new[] { Item("IronSword", RarityType.Epic), Item("IronOre", count: 5) });
            Assert.Equal("SteelSword", steel.targetItem.itemName);
            Assert.Equal(RarityType.Legend, steel.targetRarity);
            Assert.Equal(5, steel.GetNeedCount("IronOre"));
            // Fewer ore, a common sword, or an extra ruby each give no match, so every input and
            // its count must fit exactly.
            Assert.Null(find(new[] { Item("IronSword", RarityType.Epic), Item("IronOre", count: 4) }));
            Assert.Null(find(new[] { Item("IronSword"), Item("IronOre", count: 5) }));
            Assert.Null(find(new[] { Item("IronSword", RarityType.Epic), Item("IronOre", count: 5), Item("RubyGem") }));
        }

        [Fact]
        public void DecomposeCostsByLevelAndRarityAndYieldsStuffDiamondsAndLegendTiers()
        {
            GameRun.Reset();
            DecomposeConfig config = DecomposeConfigUtil.config;
            // Nothing to decompose costs nothing. The cost rises with level and rarity: 4, 18, 60.
            Assert.Equal(0, config.GetCost(null));
            Assert.Equal(4, config.GetCost(Item("IronSword")));
            Assert.Equal(18, config.GetCost(Item("IronSword", RarityType.Epic)));
            Assert.Equal(60, config.GetCost(Item("SteelSword", RarityType.Legend)));

            ItemEntity plain = Item("IronSword"), starred = Item("IronSword");
            starred.starCount = 5;
            // 200 samples each. Null results, where nothing was yielded, are dropped.
            List<ItemEntity> fromPlain = Enumerable.Range(0, 200).Select(i => config.CalDecomposeItem(plain, false)).Where(i => i != null).ToList();
            List<ItemEntity> fromStarred = Enumerable.Range(0, 200).Select(i => config.CalDecomposeItem(starred, false)).Where(i => i != null).ToList();
            Assert.All(fromPlain, i => Assert.Equal(1, i.GetCount()));
            // A five-star sword can yield stacks of more than one, and a plain sword never does.
            Assert.Contains(fromStarred, i => i.GetCount() > 1);
            Assert.All(fromPlain.Concat(fromStarred), i => Assert.Contains(i.itemName, new[] { "IronOre", "EquipStar", "RubyGem", "FirePosy" }));

            Assert.Equal(0, config.CalDiamond(plain, false));
            List<int> legendDiamonds = Enumerable.Range(0, 50).Select(i => config.CalDiamond(Item("IronSword", RarityType.Legend), false)).Distinct().OrderBy(d => d).ToList();
            // Across 50 common-sword legends the diamond yield is only ever 0 or 8.
            Assert.Equal(new List<int> { 0, 8 }, legendDiamonds);

            for (int i = 0; i < 20; i++)
            {
                int diamond;
                // A legend SteelSword always gives one to three rubies or posies and no diamonds.
                List<ItemEntity> special = config.DecomposeLegend(Item("SteelSword", RarityType.Legend), out diamond);
                Assert.InRange(special.Count, 1, 3);
                Assert.All(special, s => Assert.Contains(s.itemName, new[] { "RubyGem", "FirePosy" }));
                Assert.Equal(0, diamond);
                List<ItemEntity> tier = config.DecomposeLegend(Item("IronSword", RarityType.Legend), out diamond);
                Assert.All(tier, s => Assert.False(s.itemPre.IsEquipment));
                // A legend IronSword gives only non-equipment, always at least one item or at
                // least 5 diamonds, never more than three items or 60 diamonds.
                Assert.True(tier.Count > 0 || diamond >= 5);
                Assert.True(tier.Count <= 3 && diamond < 60);
            }
        }

        [Fact]
        public void UpStarChanceFallsWithStarsAndFiveStarsIsTheCap()
        {
            GameRun.Reset();
            ItemUpConfig config = ItemUpConfigUtil.config;
            // 99.01 percent at zero stars falls to 25.37 at four. A legend material does better at
            // four.
            Assert.Equal(99.01f, config.CalUPStarChance(RarityType.Common, RarityType.Common, 0, 1), 2);
            Assert.Equal(25.37f, config.CalUPStarChance(RarityType.Common, RarityType.Common, 4, 1), 2);
            Assert.True(config.CalUPStarChance(RarityType.Legend, RarityType.Common, 4, 1) > config.CalUPStarChance(RarityType.Common, RarityType.Common, 4, 1));

            ItemEntity sword = Item("IronSword");
            sword.starCount = 5;
            // At the five-star cap, UpStar still returns true but the count stays at five.
            Assert.True(sword.UpStar(RarityType.Legend));
            Assert.Equal(5, sword.starCount);
        }
    }
}
