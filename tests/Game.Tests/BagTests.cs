/*
 * Drives the bag, the warehouse and item code through the running game and checks what the player
 * would see. Most tests enter the main menu or a map battle through the two scene helpers, then
 * click, drag or tap named objects and read the archive and UI back. The last five tests build
 * bags, stores and items directly after a reset, to check stacking, room, sorting, stat rolls and
 * drop rates. Every scene test ends by checking that the player loop recorded no exceptions, so a
 * test also fails when a step throws inside a frame it did not assert on.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class BagTests
    {
        // the main menu of a player past the menu guide, whose work panels all open
        private static void ToMain()
        {
            // The guide flag is set between EnterMain and LoadLevel, so it is already in the
            // archive when the main scene loads.
            GameRun.EnterMain();
            GameManager.archive.otherData.finishUIGuid = true;
            Application.LoadLevel("main");
            // Thirty frames of the player loop run before any test clicks, so the clicks act on a
            // scene that has finished loading.
            PlayerLoop.Frames(30);
        }

        // a map battle with Avalon, entered as the mission panel's GoBattle enters it, after the player's steps in the main menu
        private static void ToBattle(System.Action inMain = null)
        {
            GameRun.EnterMain();
            // The caller's main-menu steps run before the battle fields are set, so whatever they
            // change in the archive, such as pets, bag items or pet settings, is in place when the
            // battle scene loads.
            if (inMain != null)
            {
                inMain();
            }
            GameManager.mapName = "level1";
            // Only Avalon, taken from the archive, fights, and the empty skill list means no
            // player skills come into the battle.
            GameManager.allianceHeros = new List<HeroEntity> { GameManager.archive.GetHero("Avalon") };
            GameManager.allianceSkills = new List<PlayerSkillEntity>();
            GameManager.gameMode = GameMode.SingleBattle;
            Application.LoadLevel("level1");
            // The helper returns only once a battle manager exists and reports Running, so the
            // callers' first clicks never land on a battle that is still starting.
            GameRun.FramesUntil(() => FBattleManager.instance != null && FBattleManager.instance.state == FBattleState.Running);
        }

        private static List<BaseCharactor> Enemies()
        {
            // Enemies are the characters in the Tribe camp. The list is rebuilt on each call, so
            // it counts what is alive in the scene at that moment.
            return Object.FindObjectsOfType<BaseCharactor>().Where(c => c.camp == CampType.Tribe).ToList();
        }

        private static ItemEntity Item(string name, RarityType rarity = RarityType.Common, int count = 1)
        {
            ItemEntity item = new ItemEntity(ItemResourceManager.GetItem(name));
            item.SetRarity(rarity);
            item.SetCount(count);
            // A fixed seed gives every helper-made item the same rolled stats on every run. Tests
            // that need other rolls overwrite the seed.
            item.seed = 12345;
            return item;
        }

        private static string Tip()
        {
            return FrameTip.instance.msg.text;
        }

        [Fact]
        public void BagPagesTurnAndShowTheArchiveBag()
        {
            ToMain();
            ItemEntity ore = Item("IronOre", count: 5);
            // Pages hold twelve slots and the slot names count from one. Index 13 is therefore the
            // second slot of page 2 and shows as BagSlot2 once the page turns.
            GameManager.archive.bag.SetItem(13, ore);
            GameRun.Click("HeroBtt");
            GameRun.Click("HeroEquipmentTabBtt");
            Text page = GameObject.Find("HeroBagPageText").GetComponent<Text>();
            Assert.Equal("1/2", page.text);
            // BagSlot1 shows the IronSword that the archive's bag already holds at index 0. No
            // item was placed there by the test.
            Assert.Equal("IronSword", GameObject.Find("BagSlot1").GetComponent<UIBagItemBtt>().item.itemName);

            GameRun.Click("HeroBagNextPageBtt");

            Assert.Equal("2/2", page.text);
            Assert.Same(ore, GameObject.Find("BagSlot2").GetComponent<UIBagItemBtt>().item);
            GameRun.Click("HeroBagLastPageBtt");
            Assert.Equal("1/2", page.text);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void SelectedSlotShowsTheItemCard()
        {
            ToMain();
            ItemEntity sword = Item("SteelSword", RarityType.Legend);
            sword.starCount = 2;
            // One of the two sockets holds a RubyGem and the other is left empty.
            sword.slots = new List<string> { "RubyGem", null };
            GameManager.archive.bag.SetItem(0, sword);
            GameManager.archive.bag.SetItem(2, Item("IronSword"));
            GameRun.Click("HeroBtt");
            GameRun.Click("HeroEquipmentTabBtt");

            GameRun.Click("BagSlot1");

            UIItemInfoPanel card = GameObject.Find("ItemCard1").GetComponent<UIItemInfoPanel>();
            Assert.Equal(LanguageUtil.GetItemValue("SteelSword.alias"), card.itemName.text);
            Assert.Equal(LanguageUtil.GetUIValue("itemType.Weapon"), card.itemType.text);
            Assert.Equal(sword.cost.ToString(), card.cost.text);
            // With starCount 2 the card shows the second star and hides the third.
            Assert.True(card.star2.activeSelf);
            Assert.False(card.star3.activeSelf);
            PropertyValuePair innate = sword.GetInnatePropertites()[0];
            // The innate value is expected on the card scaled by one plus the two-star addition.
            // If that addition were 0.2, an innate 20 would show as 24.
            float starMul = 1 + ItemInitUtil.initSet.GetStarPropertyAdditionMul(2);
            // The required-level row is also a PropertyRect, so it is left out to keep only the
            // property values in the list.
            List<string> rows = card.GetComponentsInChildren<PropertyRect>().Where(r => r != card.requiredLevel).Select(r => r.propertyValue.text).ToList();
            Assert.Contains(PropertyUtil.GetPropertyShowValue(innate.property, innate.value * starMul), rows);
            // Besides the scaled innate row, a row showing AttackPower 5 must also appear.
            Assert.Contains(PropertyUtil.GetPropertyShowValue(PropertyType.AttackPower, 5), rows);
            Assert.True(card.line2.gameObject.activeSelf);
            Assert.Equal(sword.itemPre.itemDrop.suit.GetPrefix(), card.suitName.text);

            // a 0-star sword: no star on its card or its slot
            GameRun.Click("BagSlot3");
            Assert.False(card.star1.activeInHierarchy);
            Assert.False(GameObject.Find("BagSlot3").GetComponent<UIBagItemBtt>().star1.activeInHierarchy);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void DragStacksSwapsAndMovesItemsToTheWarehouse()
        {
            ToMain();
            BagEntity bag = GameManager.archive.bag;
            bag.SetItem(2, Item("ExpDrug", count: 5));
            GameRun.Click("ShopBtt");
            GameRun.Click("StoreTabBtt");

            // These asserts hold only if the archive's bag already holds one ExpDrug at index 1.
            // This drag stacks the five onto it, giving 6 at index 1 and leaving index 2 empty.
            GameRun.Drag("BagSlot3", "BagSlot2");
            // Dragging to a warehouse slot moves the IronSword out of bag index 0 into store index
            // 0, and the store slot's button shows it.
            GameRun.Drag("BagSlot1", "StoreSlot1");
            // The stack of 6 moves into empty index 3, which leaves index 1 empty as well.
            GameRun.Drag("BagSlot2", "BagSlot4");

            Assert.Equal(6, bag.items[3].GetCount());
            Assert.Null(bag.items[1]);
            Assert.Null(bag.items[2]);
            Assert.Null(bag.items[0]);
            Assert.Equal("IronSword", GameManager.archive.store.items[0].itemName);
            Assert.Equal("IronSword", GameObject.Find("StoreSlot1").GetComponent<UIStoreItemBtt>().item.itemName);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void LockingAnItemHidesItsCardButtonsUntilUnlocked()
        {
            ToMain();
            GameRun.Click("HeroBtt");
            GameRun.Click("HeroEquipmentTabBtt");
            GameRun.Click("BagSlot1");
            // bttRoot is fetched before locking so the test can watch the same object hide and
            // show again.
            GameObject buttons = GameObject.Find("ItemCard1").GetComponent<UIItemInfoPanel>().bttRoot;

            GameRun.Click("ItemCard1LockBtt");
            Assert.True(GameManager.archive.bag.items[0].locked);
            Assert.False(buttons.activeSelf);

            GameRun.Click("ItemCard1LockBtt");
            Assert.False(GameManager.archive.bag.items[0].locked);
            Assert.True(buttons.activeSelf);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void CommonItemSellsAtOnceAndAnEpicOneOnceConfirmed()
        {
            ToMain();
            BagEntity bag = GameManager.archive.bag;
            ItemEntity epic = Item("IronSword", RarityType.Epic);
            bag.SetItem(1, epic);
            long gold = GameManager.archive.GetGold();
            // The common item sold first is the starter IronSword at index 0, and its cost is the
            // gold it must bring.
            int commonCost = bag.items[0].cost;
            GameRun.Click("ShopBtt");
            GameRun.Click("StoreTabBtt");

            GameRun.Click("BagSlot1");
            GameRun.Click("ItemCard1CenterBtt");
            Assert.Null(bag.items[0]);
            Assert.Equal(gold + commonCost, GameManager.archive.GetGold());

            GameRun.Click("BagSlot2");
            GameRun.Click("ItemCard1CenterBtt");
            // After the first Center click the epic item is still the same object at index 1, so
            // selling it waits for the confirm dialog.
            Assert.Same(epic, bag.items[1]);
            GameRun.Click("ComfirmOK");

            Assert.Null(bag.items[1]);
            // Gold has now grown by both costs, so the confirm step added the epic's cost on top
            // of the earlier common sale.
            Assert.Equal(gold + commonCost + epic.cost, GameManager.archive.GetGold());
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void BagManagerSellsThePickedRaritiesAndSorts()
        {
            ToMain();
            BagEntity bag = GameManager.archive.bag;
            ItemEntity locked = Item("IronHelmet");
            locked.locked = true;
            ItemEntity fine = Item("LeatherBoots", RarityType.Fine);
            ItemEntity suit = Item("SteelSword", RarityType.Legend);
            bag.SetItem(3, locked);
            bag.SetItem(5, fine);
            bag.SetItem(6, suit);
            // Expected gold counts only the starter common IronSword and the Fine boots. The
            // locked common helmet and the Legend sword must stay in the bag.
            long gold = GameManager.archive.GetGold() + bag.items[0].cost + fine.cost;
            GameRun.Click("HeroBtt");
            GameRun.Click("HeroEquipmentTabBtt");
            GameRun.Click("HeroBagSortBtt");

            GameRun.Click("SellCommon");
            GameRun.Click("SellFine");
            GameRun.Click("BagSellBtt");
            PlayerLoop.Frames(10);

            // The rarities picked for the sale are stored in the order they were clicked.
            Assert.Equal(new List<RarityType> { RarityType.Common, RarityType.Fine }, GameManager.archive.otherData.lastSellSets);
            Assert.Equal(gold, GameManager.archive.GetGold());
            Assert.Equal(LanguageUtil.GetUIValue("ui.bag.successSell"), Tip());
            GameRun.Click("BagSortItemsBtt");
            // Names are read without a null check, so after Sort the list must hold exactly these
            // three items with no empty entries.
            Assert.Equal(new[] { "ExpDrug", "IronHelmet", "SteelSword" }, bag.items.Select(i => i.itemName));
            // The Legend SteelSword, third after sorting, is the item bound to BagSlot3.
            Assert.Same(suit, GameObject.Find("BagSlot3").GetComponent<UIBagItemBtt>().item);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void BagManagerDecomposesThePickedRarityForGold()
        {
            ToMain();
            BagEntity bag = GameManager.archive.bag;
            ItemEntity sword = bag.items[0];
            // Breaking down costs gold: expected gold is the current amount minus the decompose
            // cost of the starter sword.
            long gold = GameManager.archive.GetGold() - DecomposeConfigUtil.config.GetCost(sword);
            GameRun.Click("HeroBtt");
            GameRun.Click("HeroEquipmentTabBtt");
            GameRun.Click("HeroBagSortBtt");

            GameRun.Click("SellCommon");
            GameRun.Click("BagDecomposeBtt");
            PlayerLoop.Frames(60);

            Assert.False(bag.HasItem(sword));
            Assert.Equal(gold, GameManager.archive.GetGold());
            // The decompose record counts this one breakdown, so the archive starts it at zero.
            Assert.Equal(1, GameManager.archive.otherData.record.decompose);
            Assert.Equal(LanguageUtil.GetUIValue("ui.bag.successDescompose"), Tip());
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void PetAutoSellAndAutoDecomposeShareOneSetting()
        {
            ToMain();
            GameRun.Click("HeroBtt");
            GameRun.Click("HeroEquipmentTabBtt");
            GameRun.Click("HeroBagSortBtt");

            // The two toggles write one number, petStatus: 0 means off, 1 auto-sell and 2
            // auto-decompose. Turning AutoSell on from 0 gives 1.
            GameRun.Click("AutoSellToggle");
            Assert.Equal(1, GameManager.archive.otherData.petStatus);
            GameRun.Click("AutoDecomposeToggle");
            Assert.Equal(2, GameManager.archive.otherData.petStatus);
            // When auto-decompose is on (2), clicking AutoSell leaves petStatus at 2.
            GameRun.Click("AutoSellToggle");
            Assert.Equal(2, GameManager.archive.otherData.petStatus);
            // Clicking AutoDecompose while it is on clears the setting back to 0, not to 1.
            GameRun.Click("AutoDecomposeToggle");
            Assert.Equal(0, GameManager.archive.otherData.petStatus);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void PetInABattleSellsOrBreaksDownTheEquipmentItPicksUpAndKeepsTheRest()
        {
            ToBattle(() =>
            {
                GameManager.archive.pets.Add("Wolf");
                GameRun.Click("PetBtt");
                GameRun.Click("WolfUseBtt");
                GameRun.Click("PetClose");
                // Index 1 gets a Fine IronSword and index 2 a Common one. With the starter common
                // sword at index 0, the bag now holds three IronSwords.
                GameManager.archive.bag.SetItem(1, Item("IronSword", RarityType.Fine));
                GameManager.archive.bag.SetItem(2, Item("IronSword"));
                GameRun.Click("HeroBtt");
                GameRun.Click("HeroEquipmentTabBtt");
                GameRun.Click("HeroBagSortBtt");
                // Only Common is picked before auto-sell is turned on, so in battle the pet sells
                // common equipment and leaves the Fine one.
                GameRun.Click("SellCommon");
                GameRun.Click("AutoSellToggle");
            });
            BagEntity bag = GameManager.archive.bag;
            ItemEntity common = bag.items[0], fine = bag.items[1];
            // The pet's AI object is awaited before anything is thrown, so the pet is there to
            // pick up the items.
            GameRun.FramesUntil(() => Object.FindObjectOfType<PetAI>() != null);
            long gold = GameManager.archive.GetGold();
            GameRun.Click("BagBtt");
            // These console drags throw bag slots 1 and 2, the starter common sword and the Fine
            // sword, onto the field at the given screen points.
            Program.Run("drag BagSlot1 200 200");
            Program.Run("drag BagSlot2 300 150");
            // Once no drop lies on the field, the pet has handled both swords.
            GameRun.FramesUntil(() => FBattleManager.instance.allDropItems.Count == 0);

            // Gold grew by exactly the common sword's cost, so the Fine sword was not sold.
            Assert.Equal(gold + common.cost, GameManager.archive.GetGold());
            // The Fine sword came back into the bag ahead of the Common one that stayed at index
            // 2.
            Assert.Equal(new[] { RarityType.Fine, RarityType.Common }, bag.items.Where(i => i != null && i.itemName == "IronSword").Select(i => i.GetRarity()));

            // petStatus is set straight to 2, without clicking the toggles, to switch the pet to
            // breaking down.
            GameManager.archive.otherData.petStatus = 2;
            gold = GameManager.archive.GetGold();
            // BagSlot3 holds the Common sword left at index 2.
            Program.Run("drag BagSlot3 200 200");
            GameRun.FramesUntil(() => FBattleManager.instance.allDropItems.Count == 0);
            Assert.Equal(new[] { RarityType.Fine }, bag.items.Where(i => i != null && i.itemName == "IronSword").Select(i => i.GetRarity()));
            Assert.Equal(1, GameManager.archive.otherData.record.decompose);
            // Gold dropped, matching the gold cost of a breakdown seen in the bag manager test.
            Assert.True(GameManager.archive.GetGold() < gold);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void DiamondsBuyABagPageAndAWarehousePage()
        {
            ToMain();
            GameManager.archive.AddDiamond(500);
            long diamonds = GameManager.archive.GetDiamond();
            GameRun.Click("ShopBtt");
            GameRun.Click("ResourceShopTabBtt");

            GameRun.Click("BuyBagPageBtt");
            GameRun.Click("ComfirmOK");
            Assert.Equal(3, GameManager.archive.bag.pageCount);
            // A third bag page costs 200 diamonds.
            Assert.Equal(diamonds - 200, GameManager.archive.GetDiamond());

            GameRun.Click("StoreTabBtt");
            GameRun.Click("StoreBuyPageBtt");
            GameRun.Click("UseDiamondOkBtt");
            Assert.Equal(2, GameManager.archive.store.size);
            // The warehouse page costs the remaining 100 of the 300 diamonds spent. Store size
            // goes from 1 to 2 and the page text reads 1/2.
            Assert.Equal(diamonds - 300, GameManager.archive.GetDiamond());
            Assert.Equal("1/2", GameObject.Find("StorePageText").GetComponent<Text>().text);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void ItemThrownOntoTheBattlefieldIsPickedUpAgain()
        {
            ToBattle();
            BagEntity bag = GameManager.archive.bag;
            GameRun.Click("BagBtt");
            // Opening the bag in battle switches the battle into its OptBag state.
            Assert.Equal(FBattleState.OptBag, FBattleManager.instance.state);

            // The starter sword is dragged from BagSlot1 to the centre of the screen.
            Program.Run("drag BagSlot1 " + Screen.width / 2 + " " + Screen.height / 2);

            Assert.Null(bag.items[0]);
            BaseItem thrown = Assert.Single(FBattleManager.instance.allDropItems);
            Assert.Equal("IronSword", thrown.itemName);
            // The tap goes to the screen point of the dropped item's world position. Two frames
            // later the sword is back at index 0 and the field holds no drops.
            Input.Tap(Camera.main.WorldToScreenPoint(thrown.transform.position));
            PlayerLoop.Frames(2);
            Assert.Equal("IronSword", bag.items[0].itemName);
            Assert.Empty(FBattleManager.instance.allDropItems);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void ReelUsedInBattleCallsItsWaveAndIsSpent()
        {
            ToBattle();
            ItemEntity reel = Item("CallReel", count: 2);
            GameManager.archive.bag.SetItem(1, reel);
            // The test waits for exactly three enemies so the count before the reel is known.
            GameRun.FramesUntil(() => Enemies().Count == 3);
            GameRun.Click("BagBtt");
            GameRun.Click("BagSlot2");

            GameRun.Click("BattleItemCardRightBtt");
            PlayerLoop.Frames(120);

            Assert.Equal(1, reel.GetCount());
            // The tip is the reel-use text followed by the reel's localised name.
            Assert.Equal(LanguageUtil.GetUIValue("reel.usetip") + LanguageUtil.GetItemValue("CallReel.alias"), Tip());
            // One use of the reel brings three more enemies, for six in all after 120 frames.
            Assert.Equal(6, Enemies().Count);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void KillsDropItemsThatArePickedUpWhileTheBagHasRoom()
        {
            ToBattle();

            // The test waits up to 3000 frames for a kill to drop something, then runs five more
            // frames so the drops settle.
            GameRun.FramesUntil(() => FBattleManager.instance.allDropItems.Count > 0, 3000);
            PlayerLoop.Frames(5);

            List<BaseItem> drops = FBattleManager.instance.allDropItems;
            Assert.Contains(drops, i => i.itemName == "IronOre" || i.itemName == "EquipStar");
            // Each drop lying on the field is also in the battle data's drop list, in the same
            // order.
            Assert.Equal(drops.Select(i => i.itemName), GameManager.instance.battleData.dropItems.Select(i => i.itemName));
            // The copy keeps the drops as they lay, because drops is the manager's live list and
            // shrinks when one is picked up.
            List<BaseItem> lying = new List<BaseItem>(drops);
            Vector2 at = Camera.main.WorldToScreenPoint(drops[0].transform.position);
            BagEntity bag = GameManager.archive.bag;
            bag.items.Clear();
            // The loop body is empty: AddItem returning false marks the moment the cleared bag is
            // full of helmets.
            while (bag.AddItem(Item("IronHelmet")))
            {
            }
            Input.Tap(at);
            PlayerLoop.Frames(2);
            Assert.Equal(LanguageUtil.GetUIValue("bagIsFull"), Tip());
            // With the bag full the tap only shows the full-bag tip, and every drop stays on the
            // field.
            Assert.All(lying, d => Assert.Contains(d, drops));
            bag.RemoveItem(5);
            Input.Tap(at);
            PlayerLoop.Frames(2);
            BaseItem picked = Assert.Single(lying, d => !drops.Contains(d));
            // Exactly one drop was picked up, and it went into index 5, the slot just freed.
            Assert.Equal(picked.itemName, bag.items[5].itemName);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void StacksJoinUpTo999AndSinglesTakeASlotEach()
        {
            GameRun.Reset();
            BagEntity bag = new BagEntity();
            StoreEntity store = new StoreEntity();

            // A stack joins another only if the total stays at or below 999, and it is never
            // split. 990 stays alone, since 990+20 is over 999.
            bag.AddItem(Item("ExpDrug", count: 990));
            // The 20 is put into a new slot, because joining would make 1010.
            bag.AddItem(Item("ExpDrug", count: 20));
            // 9 fills the first stack to exactly 999, giving [999, 20]. The two swords then take
            // one slot each.
            bag.AddItem(Item("ExpDrug", count: 9));
            bag.AddItem(Item("IronSword"));
            bag.AddItem(Item("IronSword"));
            store.AddItem(Item("IronOre", count: 500));
            // 500 and 499 join to 999, so the next single ore needs a new slot.
            store.AddItem(Item("IronOre", count: 499));
            store.AddItem(Item("IronOre", count: 1));

            Assert.Equal(new[] { 999, 20, 1, 1 }, bag.items.Select(i => i.GetCount()));
            Assert.Equal(new[] { 999, 1 }, store.items.Select(i => i.GetCount()));
        }

        [Fact]
        public void FullBagRefusesItemsUntilASlotIsFreedOrAPageBought()
        {
            GameRun.Reset();
            BagEntity bag = new BagEntity();
            // A new bag holds 24 items, which is two pages of twelve slots.
            for (int i = 0; i < 24; i++)
            {
                Assert.True(bag.AddItem(Item("IronHelmet")));
            }

            Assert.True(bag.IsFull());
            Assert.False(bag.HasSpace(1));
            Assert.False(bag.AddItem(Item("IronSword")));
            bag.RemoveItem(3);
            // The freed index 3 is the first empty slot, so the sword is placed there.
            Assert.True(bag.AddItem(Item("IronSword")));
            Assert.Equal("IronSword", bag.items[3].itemName);
            // One more page adds twelve slots: 12 new items fit, but 13 do not.
            bag.pageCount++;
            Assert.True(bag.HasSpace(12));
            Assert.False(bag.HasSpace(13));
            StoreEntity store = new StoreEntity();
            for (int i = 0; i < 12; i++)
            {
                store.AddItem(Item("IronHelmet"));
            }
            // A new store takes twelve items and refuses the thirteenth.
            Assert.False(store.AddItem(Item("IronSword")));
        }

        [Fact]
        public void SortGroupsByTypeThenLevelThenRarityAndMergesStacks()
        {
            GameRun.Reset();
            string[] sorted = { "ExpDrug", "ExpDrug", "AvalonSoul", "EquipStar", "IronHelmet", "IronSword", "SteelSword", "SlotDrill", "RubyGem", "ResetGem", "CallReel", "IronOre" };
            for (int pass = 0; pass < 2; pass++)
            {
                // Two nulls and 12 items, with 700 and 500 ExpDrug, give 12 entries once sorted:
                // the nulls are dropped and 1200 ExpDrug splits into two stacks.
                List<ItemEntity> items = new List<ItemEntity> { Item("IronOre"), Item("SteelSword", RarityType.Legend), null, Item("IronSword", RarityType.Epic), Item("ResetGem"), Item("CallReel"),
                    Item("IronHelmet"), Item("ExpDrug", count: 700), Item("RubyGem"), Item("AvalonSoul"), null, Item("SlotDrill"), Item("EquipStar"), Item("ExpDrug", count: 500) };
                if (pass == 0)
                {
                    BagEntity bag = new BagEntity { items = items };
                    bag.Sort();
                    items = bag.items;
                }
                else
                {
                    StoreEntity store = new StoreEntity { items = items };
                    store.Sort();
                    items = store.items;
                }

                Assert.Equal(sorted, items.Select(i => i.itemName));
                // The merged ExpDrug is 201 followed by 999: 700 + 500 = 1200 = 201 + 999, with
                // the smaller stack first.
                Assert.Equal(new[] { 201, 999 }, items.Take(2).Select(i => i.GetCount()));
            }
        }

        [Fact]
        public void SameSeedRollsTheSameStatsWithinTheRarityRanges()
        {
            GameRun.Reset();
            for (int seed = 1; seed < 200; seed++)
            {
                ItemEntity item = Item("IronSword", RarityType.Epic);
                item.seed = seed;
                ItemEntity again = Item("IronSword", RarityType.Epic);
                again.seed = seed;
                // A second item with the same seed is built into a scene object, so its rolls can
                // be compared with the entity's own.
                BaseItem rolled = ItemResourceManager.NewItem(again);

                List<PropertyValuePair> innate = item.GetInnatePropertites();
                List<PropertyValuePair> rand = item.GetRandProperties();
                Assert.Equal(innate.Select(p => (p.property, p.value)), rolled.innateProperties.Select(p => (p.property, p.value)));
                Assert.Equal(rand.Select(p => (p.property, p.value)), rolled.randProperties.Select(p => (p.property, p.value)));
                // The attack bonus of the built item is the first innate value plus every random
                // AttackPower value.
                Assert.Equal(innate[0].value + rand.Where(p => p.property == PropertyType.AttackPower).Sum(p => p.value), rolled.GetPropertyAddition().attackPower);
                Assert.InRange(innate[0].value, 15, 24);
                Assert.InRange(rand.Count, 1, 2);
                Assert.Equal(rand.Count, rand.Select(p => p.property).Distinct().Count());
                // Each built item is destroyed within the loop, so the 199 rolls do not pile up in
                // the scene.
                Object.Destroy(rolled.gameObject);
            }
        }

        [Fact]
        public void DropsFollowTheirWeightsAndRates()
        {
            GameManager.archive = ArchiveTests.NewArchive();
            // A fixed random seed keeps the 20000 rolls, and the ratios checked below, the same on
            // every run.
            Random.InitState(11);
            ItemBag bag = ItemBagResourceManager.GetItemBag("CommonBag");
            BaseItem oreDef = bag.items.Find(b => b.itemName == "IronOre"), swordDef = bag.items.Find(b => b.itemName == "IronSword");
            ChaAlwaysDropEntity always = new ChaAlwaysDropEntity { minDropCount = 1, maxDropcount = 2 };
            always.items.Add(new WeightItem { itemPre = oreDef, weight = 1 });
            always.items.Add(new WeightItem { itemPre = ItemResourceManager.GetItem("EquipStar"), weight = 3 });
            BaseCharactor chief = Object.Instantiate(Resources.Load<GameObject>("Enemies/GoblinChief")).GetComponent<BaseCharactor>();
            List<string> singles = new List<string>(), drops = new List<string>();
            List<RarityType> swords = new List<RarityType>();
            const int n = 20000;
            for (int i = 0; i < n; i++)
            {
                List<ItemEntity> picked = always.CalDrops();
                // Each always-drop pick gives one or two items with distinct names.
                Assert.InRange(picked.Count, 1, 2);
                Assert.Equal(picked.Count, picked.Select(d => d.itemName).Distinct().Count());
                if (picked.Count == 1)
                {
                    singles.Add(picked[0].itemName);
                }
                foreach (ItemEntity drop in new[] { ItemDropUtil.CalculateItemDropByPre(oreDef, 1), ItemDropUtil.GlobalStarDrop(chief), ItemDropUtil.GlobalSoulDrop(chief) })
                {
                    drops.Add(drop == null ? null : drop.itemName);
                }
                ItemEntity sword = ItemDropUtil.CalculateItemDropByPre(swordDef, 1);
                if (sword != null)
                {
                    swords.Add(sword.GetRarity());
                }
            }

            // In picks with one item, the weights 1 for ore and 3 for star should make star about
            // three times as common as ore.
            Assert.InRange(singles.Count(d => d == "EquipStar") / (float)singles.Count(d => d == "IronOre"), 2.6f, 3.4f);
            // Ore from its own definition drops in about 30 percent of the calls.
            Assert.InRange(drops.Count(d => d == "IronOre") / (float)n, 0.28f, 0.32f);
            // star and soul chances grow by 0.01 x level, twice over for a boss: a level 5 boss gets 1.1 times the base
            Assert.InRange(drops.Count(d => d == "EquipStar") / (float)n, 0.019f, 0.025f);
            Assert.InRange(drops.Count(d => d == "AvalonSoul") / (float)n, 0.009f, 0.013f);
            // each tier is rolled from Legend down and the first hit wins; dropRateMul 1 doubles the tiers from Great up
            float legend = 0.01f, epic = (1 - legend) * 0.03f, great = (1 - legend - epic) * 0.08f;
            // fine = 0.8835 × 0.1 ≈ 0.0883 and common = 0.7951 × 0.2 ≈ 0.1590. Each rate is taken
            // over all n calls, null results included.
            float fine = (1 - legend - epic - great) * 0.1f, common = (1 - legend - epic - great - fine) * 0.2f;
            // Legend is not checked, and the epic band is narrower than the others because its
            // expected share is small.
            Assert.InRange(swords.Count(r => r == RarityType.Epic) / (float)n, epic - 0.005f, epic + 0.005f);
            Assert.InRange(swords.Count(r => r == RarityType.Great) / (float)n, great - 0.008f, great + 0.008f);
            Assert.InRange(swords.Count(r => r == RarityType.Fine) / (float)n, fine - 0.008f, fine + 0.008f);
            Assert.InRange(swords.Count(r => r == RarityType.Common) / (float)n, common - 0.008f, common + 0.008f);
            Assert.Empty(PlayerLoop.exceptions);
        }
    }
}
