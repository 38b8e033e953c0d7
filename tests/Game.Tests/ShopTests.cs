/*
 * Drives the shop screens through the game's own UI. Each test enters the main menu with GameRun,
 * clicks buttons by object name, and then checks gold, diamonds, power beans, bag contents and
 * usage records in GameManager.archive, plus the per-user stock lists saved in PlayerPrefs. Small
 * helpers read bag counts, the tip text, a component by object name and the stock key. OnAndroid
 * sets the platform variable and the paid answer around one purchase and clears both afterwards.
 * Most tests end by asserting PlayerLoop.exceptions is empty, so an error thrown during any frame
 * fails the test even when the balances look right.
 */
using System.Collections.Generic;
using System.Linq;
using Syrivel.Utils;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ShopTests
    {
        // the main menu of a player past the first map (the bottom bar whole), with the shop open
        private static void EnterShop()
        {
            // The guide test finds no MapBtt while finishUIGuid is false, so the flag is set in
            // the archive callback before the menu is built, which leaves the bottom bar whole.
            GameRun.EnterMain(a => a.otherData.finishUIGuid = true);
            GameRun.Click("ShopBtt");
        }

        // a buy on an Android device, the billing stand-in answering paid or not
        private static void OnAndroid(bool paid, System.Action buy)
        {
            // The platform variable and the paid answer are both process-wide, so they are set
            // only for the length of buy.
            System.Environment.SetEnvironmentVariable("GAME_PLATFORM", "Android");
            com.soldavia.ydpay.YdPayUtil.answerPaid = paid;
            try
            {
                buy();
            }
            finally
            {
                // The finally block runs even when an assertion inside buy throws, so a failed
                // test leaves neither a paid answer nor a platform behind for the next test.
                com.soldavia.ydpay.YdPayUtil.answerPaid = false;
                System.Environment.SetEnvironmentVariable("GAME_PLATFORM", null);
            }
        }

        private static int Count(string itemName)
        {
            // Sums GetCount over every bag stack with that name and skips empty (null) slots, so
            // split stacks add up; a name that is not in the bag gives 0.
            return GameManager.archive.bag.items.Where(i => i != null && i.itemName == itemName).Sum(i => i.GetCount());
        }

        private static T Find<T>(string name) where T : Component
        {
            // GameObject.Find gives null for a missing or inactive object, and the GetComponent
            // call then throws, which fails the test at the lookup.
            return GameObject.Find(name).GetComponent<T>();
        }

        private static string Tip()
        {
            // Returns whatever the tip shows right now; tests clear it by hand before a step
            // whenever an older tip could still match.
            return FrameTip.instance.msg.text;
        }

        private static string StockKey(string showName)
        {
            // Stock is saved per user; for example, showName "equip" builds username +
            // "_equip_shopItemList".
            return WWWNetwork.username + "_" + showName + "_shopItemList";
        }

        [Fact]
        public void EquipmentShopSellsForGoldBuysFromTheBagAndRefreshesForDiamonds()
        {
            EnterShop();
            GameArchiveEntity archive = GameManager.archive;
            MainUISellItemBtt slot = Find<MainUISellItemBtt>("SellItem1");
            ItemEntity item = slot.item;
            // A freshly drawn equipment shop saves ten entries.
            Assert.Equal(10, JsonUtil.DeserializeObject<MainUIShopItemsListEntity>(PlayerPrefs.GetString(StockKey("equip"))).items.Count);
            long gold = archive.GetGold();

            GameRun.Click("SellItem1");
            GameRun.Click("ItemCard1CenterBtt");

            // The gold price is twice the cost, truncated to int: cost 125 gives (int)250f = 250
            // gold.
            Assert.Equal(gold - (int)(item.cost * 2f), archive.GetGold());
            Assert.Contains(item, archive.bag.items);
            // Buying clears the on-screen slot and also the first saved entry, which becomes null
            // rather than being refilled.
            Assert.Null(slot.item);
            Assert.Null(JsonUtil.DeserializeObject<MainUIShopItemsListEntity>(PlayerPrefs.GetString(StockKey("equip"))).items[0]);

            UIBagItemBtt bagSlot = Object.FindObjectsOfType<UIBagItemBtt>().First(b => b.item == item);
            GameRun.Click(bagSlot.name);
            GameRun.Click("ShopSellBtt");
            GameRun.Click("ComfirmOK");

            // Selling back pays the plain cost, so an item of cost 125 leaves the player 250 − 125
            // = 125 gold down over the round trip.
            Assert.Equal(gold - (int)(item.cost * 2f) + item.cost, archive.GetGold());
            Assert.DoesNotContain(item, archive.bag.items);

            long diamonds = archive.GetDiamond();
            GameRun.Click("ShopRefreshBtt");
            // The confirm text is the localized template with ${param} replaced by the refresh
            // price of 10.
            Assert.Equal(LanguageUtil.GetUIValue("shop.refresh.sure").Replace("${param}", "10"), Find<Text>("ComfirmTip").text);
            GameRun.Click("ComfirmOK");

            Assert.Equal(diamonds - 10, archive.GetDiamond());
            Assert.Equal(1, archive.otherData.record.shopRefresh);
            // The refresh redraws the slot that the purchase left empty.
            Assert.NotNull(slot.item);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void DiamondShopChargesTheGoldPriceInDiamondsRoundedUp()
        {
            EnterShop();
            GameRun.Click("DiamondShopTabBtt");
            ItemEntity item = Find<MainUISellItemBtt>("DiamondSellItem1").item;
            // The diamond price is the gold price divided by 1000 and rounded up: cost 125 gives
            // 250 / 1000 = 0.25, so 1 diamond, and cost 1500 gives 3000 / 1000 = 3.
            int price = Mathf.CeilToInt((int)(item.cost * 2f) / 1000f);
            long diamonds = GameManager.archive.GetDiamond();

            GameRun.Click("DiamondSellItem1");
            // The info panel shows the price as bare integer text, with no unit.
            Assert.Equal(price + string.Empty, MainUIItemManager.myInstance.itemInfoPanel1.cost.text);
            GameRun.Click("DiamondShopBuyBtt");

            Assert.Equal(diamonds - price, GameManager.archive.GetDiamond());
            Assert.Contains(item, GameManager.archive.bag.items);
            Assert.Equal(1, GameManager.archive.otherData.record.buyItemUseDiamond);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void ShopStockIsRedrawnOnlyAfterSixHundredSeconds()
        {
            EnterShop();
            // The last refresh time is kept per user as seconds on the GlobalUtil.GetNowTime
            // clock.
            string timeKey = WWWNetwork.username + "_equip_lastRefreshShopTime";
            string stock = PlayerPrefs.GetString(StockKey("equip"));

            // 599 seconds is one short of the 600-second period. Reopening the tab therefore keeps
            // the saved stock, and the countdown reads 00:00:01, or 00:00:00 if a second ticks
            // over.
            PlayerPrefs.SetInt(timeKey, GlobalUtil.GetNowTime() - 599);
            // Switching to level 2 and back rebuilds the level 1 list, and that is when the time
            // is checked; the 40 frames let the rebuild finish.
            GameRun.Click("EquipLevel2Btt");
            GameRun.Click("EquipLevel1Btt");
            PlayerLoop.Frames(40);
            Assert.Equal(stock, PlayerPrefs.GetString(StockKey("equip")));
            Assert.Matches("^00:00:0[01]$", Find<Text>("EquipRefreshTimeText").text);

            // At exactly 600 seconds the stock is redrawn and the countdown restarts from 10:00;
            // the pattern allows up to two seconds to pass.
            PlayerPrefs.SetInt(timeKey, GlobalUtil.GetNowTime() - 600);
            GameRun.Click("EquipLevel2Btt");
            GameRun.Click("EquipLevel1Btt");
            PlayerLoop.Frames(40);
            Assert.NotEqual(stock, PlayerPrefs.GetString(StockKey("equip")));
            Assert.Matches("^00:(10:00|09:5[89])$", Find<Text>("EquipRefreshTimeText").text);
        }

        [Fact]
        public void StockComesFromTheBagsOfTheLastFinishedLevelByWeight()
        {
            EnterShop();
            GameRun.Click("EquipLevel2Btt");
            // Before any map is finished, every slot on the second level's list is empty.
            Assert.All(Object.FindObjectsOfType<MainUISellItemBtt>(), b => Assert.Null(b.item));

            // Once level1 is finished in normal mode, stock is drawn from the bags of
            // toSellItemsLevels[0].
            GameManager.archive.FinishMap("level1", MapMode.Normal);
            // The weights are changed on the live component, so the next refresh draws with them
            // directly.
            List<ShopItemBagWeight> bags = Find<MainUIShopSellItemList>("HighSellList").toSellItemsLevels[0].itemBags;
            // A bag of weight 0 is never picked; with the first bag zeroed, every slot comes out
            // as SteelSword.
            bags[0].weight = 0;
            // The refresh is paid through the same diamond confirm as in the first test.
            GameRun.Click("ShopRefreshBtt");
            GameRun.Click("ComfirmOK");
            Assert.All(Object.FindObjectsOfType<MainUISellItemBtt>(), b => Assert.Equal("SteelSword", b.item.itemName));

            // With the weights swapped, no slot is SteelSword and every slot is at least Fine.
            bags[0].weight = 1;
            bags[1].weight = 0;
            GameRun.Click("ShopRefreshBtt");
            GameRun.Click("ComfirmOK");
            Assert.All(Object.FindObjectsOfType<MainUISellItemBtt>(), b => Assert.NotEqual("SteelSword", b.item.itemName));
            Assert.All(Object.FindObjectsOfType<MainUISellItemBtt>(), b => Assert.True(b.item.GetRarity() >= RarityType.Fine));
        }

        [Fact]
        public void ReelShopSellsScrollsByQuantityAndTheEndlessTicket()
        {
            EnterShop();
            GameRun.Click("ReelShopTabBtt");
            GameArchiveEntity archive = GameManager.archive;
            long diamonds = archive.GetDiamond();

            GameRun.Click("CallReelItem");
            // The unit price is read from the info panel before buying; it is asserted to be 1
            // only after the purchase.
            int price = int.Parse(MainUIItemManager.myInstance.itemInfoPanel1.cost.text);
            GameRun.Click("ItemCard1CenterBtt");
            // Add raises the quantity from 1 to 2, so the cost text becomes 2 × price = 2.
            GameRun.Click("ResourceBuyAddBtt");
            Assert.Equal((2 * price) + string.Empty, Find<Text>("ResourceBuyCost").text);
            GameRun.Click("ResourceBuyOkBtt");

            Assert.Equal(1, price);
            Assert.Equal(diamonds - 2, archive.GetDiamond());
            Assert.Equal(2, Count("CallReel"));
            // breel counts scrolls, not purchases: one purchase of two scrolls records 2.
            Assert.Equal(2, archive.otherData.record.breel);

            GameRun.Click("EndlessTicketBtt");
            GameRun.Click("ResourceBuyOkBtt");

            // The ticket costs 50, so the total spent is 2 for the scrolls plus 50 = 52.
            Assert.Equal(diamonds - 52, archive.GetDiamond());
            Assert.Equal(1, Count("EndlessTicket"));
            Assert.Equal(1, archive.otherData.record.buyEFBReel);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void DiamondsBuyGoldStaminaBeansAndExpPotions()
        {
            EnterShop();
            GameRun.Click("ResourceShopTabBtt");
            GameArchiveEntity archive = GameManager.archive;
            // The starting balances are read once, so the final checks cover all four buys
            // together.
            long gold = archive.GetGold(), diamonds = archive.GetDiamond();
            int phyPower = archive.GetPhyPower(), beans = archive.GetPhowerBean();
            int drugs = Count("ExpDrug");

            GameRun.Click("BuyGoldBtt");
            GameRun.Click("ComfirmOK");
            GameRun.Click("BuyPhyPowerBtt");
            GameRun.Click("ComfirmOK");
            GameRun.Click("BuyPowerBeanBtt");
            // Power beans open the quantity dialog rather than the plain confirm that gold and
            // stamina use.
            GameRun.Click("ResourceBuyOkBtt");
            GameRun.Click("BuyExpDrugBtt");
            // Add makes this buy two potions, yet buySmallExpDrug below still records 1: it counts
            // purchases, unlike breel.
            GameRun.Click("ResourceBuyAddBtt");
            GameRun.Click("ResourceBuyOkBtt");

            Assert.Equal(gold + 10000, archive.GetGold());
            Assert.Equal(phyPower + 20, archive.GetPhyPower());
            Assert.Equal(beans + 1, archive.GetPhowerBean());
            Assert.Equal(drugs + 2, Count("ExpDrug"));
            // The four buys together cost 60 diamonds.
            Assert.Equal(diamonds - 60, archive.GetDiamond());
            UseRecordEntity record = archive.otherData.record;
            Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { record.buyGold, record.buyPhyPower, record.buyMagicBean, record.buySmallExpDrug });
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void ResourceBuysWithoutEnoughDiamondsShowTheTipAndChangeNothing()
        {
            EnterShop();
            GameRun.Click("ResourceShopTabBtt");
            GameArchiveEntity archive = GameManager.archive;
            // Adding the difference sets the balance to exactly 30; a balance of 250 adds −220.
            archive.AddDiamond(30 - (int)archive.GetDiamond());
            int beans = archive.GetPhowerBean();

            GameRun.Click("BuyPowerBeanBtt");
            GameRun.Click("ResourceBuyAddBtt");
            // Two beans cost more than the 30 held, so OK shows noDiamond and the quantity dialog
            // stays open.
            GameRun.Click("ResourceBuyOkBtt");
            Assert.Equal(LanguageUtil.GetUIValue("noDiamond"), Tip());
            Assert.True(GameObject.Find("ResourceBuySureRoot") != null);

            GameRun.Click("ResourceBuyCancelBtt");
            // 30 − 25 leaves 5 diamonds, too few for gold; the refusal comes before the gold
            // confirm would open.
            archive.AddDiamond(-25);
            // Clearing the tip makes sure the next check sees the gold refusal and not the bean
            // refusal.
            FrameTip.instance.msg.text = string.Empty;
            GameRun.Click("BuyGoldBtt");
            Assert.Equal(LanguageUtil.GetUIValue("noDiamond"), Tip());
            Assert.Null(GameObject.Find("ComfirmRoot"));
            Assert.Equal(5, archive.GetDiamond());
            Assert.Equal(beans, archive.GetPhowerBean());
            // Neither refused buy is counted or granted.
            Assert.Equal(0, archive.otherData.record.buyMagicBean);
        }

        [Fact]
        public void MysticDrawSpendsBeansThenDiamondsByTier()
        {
            EnterShop();
            GameRun.Click("MysticShopTabBtt");
            GameArchiveEntity archive = GameManager.archive;
            // A new archive starts with 20 beans.
            Assert.Equal(20, archive.GetPhowerBean());
            long diamonds = archive.GetDiamond();

            GameRun.Click("MysticLevel3Btt");
            GameRun.Click("MysticCa2Btt");
            // Tier 3, card 2 shows both a 15-bean cost and a 300-diamond cost.
            Assert.Equal("15", Find<Text>("MysticBeanCost").text);
            Assert.Equal("300", Find<Text>("MysticDiamondCost").text);
            GameRun.Click("MysticBuyBtt");
            ItemEntity drawn = Find<MainUIMysticShopItemBtt>("MysticResultItem").item;
            Assert.Equal("SteelSword", drawn.itemName);
            Assert.Contains(drawn, archive.bag.items);
            // With 20 beans held, the draw takes beans: 20 − 15 = 5.
            Assert.Equal(5, archive.GetPhowerBean());

            GameRun.Click("MysticBuyBtt");
            // A second tier 3 draw with only 5 beans left is refused with the noPowerBean tip.
            Assert.Equal(LanguageUtil.GetUIValue("mystic.noPowerBean"), Tip());

            GameRun.Click("MysticLevel1Btt");
            GameRun.Click("MysticBuyBtt");
            GameRun.Click("MysticCa1Btt");
            GameRun.Click("MysticBuyBtt");

            // Across the two tier 1 draws the last 5 beans are spent and 20 diamonds taken.
            Assert.Equal(0, archive.GetPhowerBean());
            Assert.Equal(diamonds - 20, archive.GetDiamond());
            // gamble counts the three draws that went through; the refused one is not counted.
            Assert.Equal(3, archive.otherData.record.gamble);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void MysticRarityFollowsTheCardWeightsOfTheTier()
        {
            EnterShop();
            GameRun.Click("MysticShopTabBtt");
            // Each card keeps rarity weights per tier; index 0 is the tier in use here.
            MysticShopLevelRarityWeight weights = Find<MainUIMysticShopCaBtt>("MysticCa1Btt").levelRarityWeights[0];
            // With every other weight at 0, the only nonzero rarity is certain to be drawn.
            weights.commonWeight = weights.fineWeight = weights.greatWeight = 0;
            weights.legendWeight = 1;
            GameRun.Click("MysticCa1Btt");
            GameRun.Click("MysticBuyBtt");
            Assert.Equal(RarityType.Legend, Find<MainUIMysticShopItemBtt>("MysticResultItem").item.GetRarity());

            weights.legendWeight = 0;
            weights.epicWeight = 1;
            GameRun.Click("MysticBuyBtt");
            Assert.Equal(RarityType.Epic, Find<MainUIMysticShopItemBtt>("MysticResultItem").item.GetRarity());
            // After one Legend draw and one Epic draw, gcq and gxy each stand at 1.
            Assert.Equal(1, GameManager.archive.otherData.record.gcq);
            Assert.Equal(1, GameManager.archive.otherData.record.gxy);
        }

        [Fact]
        public void DiamondAndGiftBuysOnAndroidEndUnpaidAndGrantNothing()
        {
            // This menu is entered without the guide flag; the buy button is still reachable.
            GameRun.EnterMain();
            GameArchiveEntity archive = GameManager.archive;
            long diamonds = archive.GetDiamond();
            int items = archive.bag.items.Count(i => i != null);
            // With an unpaid answer, both the diamond product and the newcomer gift end with the
            // buy.error tip after three frames.
            OnAndroid(false, () =>
            {
                GameRun.Click("BuyBtt");
                GameRun.Click("BuyDiamond1");
                PlayerLoop.Frames(3);
                Assert.Equal(LanguageUtil.GetUIValue("buy.error"), Tip());

                // The tip is cleared so that the second check proves the gift failed on its own.
                FrameTip.instance.msg.text = string.Empty;
                GameRun.Click("XSGiftBtt");
                GameRun.Click("XSGiftBuyBtt");
                PlayerLoop.Frames(3);
                Assert.Equal(LanguageUtil.GetUIValue("buy.error"), Tip());
            });

            Assert.Equal(diamonds, archive.GetDiamond());
            // Nothing is marked bought: no product 0, noobGift still 0, the bag unchanged and the
            // gift panel closed.
            Assert.False(archive.otherData.HasBought(0));
            Assert.Equal(0, archive.otherData.signData.noobGift);
            Assert.Equal(items, archive.bag.items.Count(i => i != null));
            Assert.Null(GameObject.Find("XSGiftPanel"));
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void PaidDiamondBuyDoublesOnlyTheFirstBuyOfAProduct()
        {
            GameRun.EnterMain();
            GameArchiveEntity archive = GameManager.archive;
            long diamonds = archive.GetDiamond();
            OnAndroid(true, () =>
            {
                GameRun.Click("BuyBtt");
                // The BuyDiamond1First marker is shown until the product's first buy.
                Assert.True(GameObject.Find("BuyDiamond1First") != null);
                GameRun.Click("BuyDiamond1");
                PlayerLoop.Frames(3);
                // The tip is the localized text with the amount appended; the first buy grants
                // 120.
                Assert.Equal(LanguageUtil.GetUIValue("diamond.add") + 120, Tip());
                Assert.Equal(diamonds + 120, archive.GetDiamond());
                Assert.True(archive.otherData.HasBought(0));
                // The marker disappears once HasBought(0) is true.
                Assert.Null(GameObject.Find("BuyDiamond1First"));

                GameRun.Click("BuyDiamond1");
                PlayerLoop.Frames(3);
            });

            // The second buy adds only 60, so 120 + 60 = 180: the first buy is worth double.
            Assert.Equal(diamonds + 180, archive.GetDiamond());
            // totalBuyDiamond counts every diamond granted, the doubled bonus included.
            Assert.Equal(180, archive.totalBuyDiamond);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void PaidNewcomerGiftGrantsDiamondsBeansHeroAndItems()
        {
            GameRun.EnterMain();
            GameArchiveEntity archive = GameManager.archive;
            long diamonds = archive.GetDiamond();
            int beans = archive.GetPhowerBean(), drugs = Count("ExpDrug");
            OnAndroid(true, () =>
            {
                GameRun.Click("BuyBtt");
                GameRun.Click("XSGiftBtt");
                GameRun.Click("XSGiftBuyBtt");
                PlayerLoop.Frames(3);
            });

            Assert.Equal(LanguageUtil.GetUIValue("gift.buy.success"), Tip());
            Assert.Equal(diamonds + 1000, archive.GetDiamond());
            Assert.Equal(1000, archive.totalBuyDiamond);
            Assert.Equal(beans + 3, archive.GetPhowerBean());
            Assert.False(archive.GetHero("Rachel").locked);
            Assert.Equal(1, Count("SteelSword"));
            Assert.Equal(drugs + 5, Count("ExpDrug"));
            // After a paid gift noobGift is 2; the sign test shows it is 1 once the gift has only
            // been offered.
            Assert.Equal(2, archive.otherData.signData.noobGift);
            Assert.True(GameObject.Find("XSGiftBttBought") != null);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void LegendGiftChecksBagSpaceBeforeBillingThenGrantsEightLegends()
        {
            GameRun.EnterMain();
            BagEntity bag = GameManager.archive.bag;
            List<ItemEntity> fillers = new List<ItemEntity>();
            // Fillers are added one by one while eight free slots remain, so the loop stops with
            // fewer than eight; removing one filler below brings back the eighth.
            while (bag.HasSpace(8))
            {
                fillers.Add(new ItemEntity(ItemResourceManager.GetItem("IronOre")));
                bag.AddItem(fillers[fillers.Count - 1]);
            }
            OnAndroid(true, () =>
            {
                GameRun.Click("BuyBtt");
                GameRun.Click("CQGiftBtt");
                GameRun.Click("CQGiftPanelBuyBtt");
                PlayerLoop.Frames(3);
                // The bag-space check runs before billing, so cqGift stays false even though the
                // answer is paid.
                Assert.Equal("至少需要8个空格背包！", Tip());
                Assert.False(GameManager.archive.otherData.signData.cqGift);

                bag.RemoveItem(fillers[0]);
                GameRun.Click("CQGiftPanelBuyBtt");
                PlayerLoop.Frames(3);
            });

            Assert.Equal(8, bag.items.Count(i => i != null && i.GetRarity() == RarityType.Legend));
            Assert.True(GameManager.archive.otherData.signData.cqGift);
            Assert.True(GameObject.Find("CQGiftBttBought") != null);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void GiftPackListOffersPacksNotBoughtAndTheNewYearPackOnlyInItsDates()
        {
            GameRun.EnterMain();
            GameArchiveEntity archive = GameManager.archive;
            long diamonds = archive.GetDiamond();
            // Dates are taken from the game's clock so that the event window is set relative to
            // it.
            System.DateTime now = GlobalUtil.GetNowDateTime();
            OnAndroid(true, () =>
            {
                GameRun.Click("GiftBtt");
                Assert.True(GameObject.Find("NoobPackBtt") != null);
                GameRun.Click("NoobPackBtt");
                GameRun.Click("NoobPackageBuyBtt");
                PlayerLoop.Frames(3);
                Assert.Null(GameObject.Find("NoobPackBtt"));

                MainUIGiftPanelList list = Find<MainUIGiftPanelList>("GiftList");
                // A window that ended yesterday hides the pack once Refresh rebuilds the list.
                list.newYearBegin = GlobalUtil.FormateDateTime(now.AddDays(-10));
                list.newYearEnd = GlobalUtil.FormateDateTime(now.AddDays(-1));
                list.Refresh();
                Assert.Null(GameObject.Find("NewYearPackBtt"));
                // Moving the end to tomorrow puts the current time inside the window, and the pack
                // shows again.
                list.newYearEnd = GlobalUtil.FormateDateTime(now.AddDays(1));
                list.Refresh();
                GameRun.Click("NewYearPackBtt");
                GameRun.Click("NewYearPackageBuyBtt");
                PlayerLoop.Frames(3);
            });

            Assert.Null(GameObject.Find("NewYearPackBtt"));
            Assert.True(archive.otherData.signData.newYearGift);
            // The newcomer pack sets the same noobGift state as the newcomer gift.
            Assert.Equal(2, archive.otherData.signData.noobGift);
            Assert.False(archive.GetHero("Rachel").locked);
            // The newcomer pack and the New Year pack together grant 2500 diamonds.
            Assert.Equal(diamonds + 2500, archive.GetDiamond());
            Assert.Equal(1, Count("SteelSword"));
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void ShortStaminaOffersDiamondsAndOkPaysForIt()
        {
            EnterShop();
            GameArchiveEntity archive = GameManager.archive;
            // Stamina is set to 0 by adding its negative.
            archive.AddPhyPower(-archive.GetPhyPower());
            // A last-used hero is added so that the mission screens have a team to send.
            archive.lastHeros.Add("Avalon");
            long diamonds = archive.GetDiamond();
            GameRun.Click("MapBtt");
            GameRun.Click("Level1Btt");
            GameRun.Click("MissionNextBtt");
            GameRun.Click("MissionNextBtt");
            GameRun.Click("MissionGoBattleBtt");
            // The cost is rounded up: a need of 6 at 0.4 diamonds each is 2.4, which becomes 3.
            int cost = Mathf.CeilToInt(GameManager.mapNeedPhyPower * GameInitConfigUtil.config.diamondCostPerPhyPower);

            Assert.Equal(LanguageUtil.GetUIValue("noPhyPower.useDiamond"), Find<Text>("UseDiamondTip").text);
            Assert.Equal(cost + string.Empty, Find<Text>("UseDiamondCost").text);
            GameRun.Click("UseDiamondCancelBtt");
            Assert.Equal(diamonds, archive.GetDiamond());
            Assert.Null(GameObject.Find("UseDiamondRoot"));

            GameRun.Click("MissionGoBattleBtt");
            GameRun.Click("UseDiamondOkBtt");
            Assert.Equal(diamonds - cost, archive.GetDiamond());
            // Stamina stays 0 after paying, because the diamonds cover the map's need in place of
            // stamina.
            Assert.Equal(0, archive.GetPhyPower());
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void IOSDiamondBuyOfAnOnlinePlayerEndsWithoutAStoreProduct()
        {
            // The online session is disposed when the using block ends, even if an assertion
            // fails.
            using (Online online = new Online())
            {
                online.ToMain("Ios", "ios1");
                long diamonds = GameManager.archive.GetDiamond();
                System.Environment.SetEnvironmentVariable("GAME_PLATFORM", "IPhonePlayer");
                try
                {
                    GameRun.Click("BuyBtt");
                    Assert.Null(GameObject.Find("AndroidShop"));
                    GameRun.Click("IOSDiamond1");
                    // Waits up to 300 frames for any tip, since the store answer does not arrive
                    // within a fixed frame count.
                    GameRun.FramesUntil(() => Tip() != string.Empty, 300);
                }
                finally
                {
                    // Only the platform variable is cleared here; the paid answer is never set in
                    // this test.
                    System.Environment.SetEnvironmentVariable("GAME_PLATFORM", null);
                }

                // The buy.forbird tip ends the buy, and no diamonds are added.
                Assert.Equal(LanguageUtil.GetUIValue("buy.forbird"), Tip());
                Assert.Equal(diamonds, GameManager.archive.GetDiamond());
                Assert.Empty(PlayerLoop.exceptions);
            }
        }
    }
}
