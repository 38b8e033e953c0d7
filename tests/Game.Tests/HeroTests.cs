/*
 * Drives the hero panel, hero skills, player skills and pets in the main menu with the host's
 * clicks and drags. It then checks three things: the archive GameManager holds, the texts on
 * screen and the stats of the shown hero model. Each test starts a fresh run through
 * GameRun.EnterMain and reshapes the new archive in a prepare callback before the menu is built,
 * so no state carries from one test to the next. The helpers find objects by name, which reaches
 * only active ones, read the tip frame's text, and use a bag item by selecting its slot and
 * pressing the card's right button.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The hero panel, hero skills, player skills and pets, driven in the main menu as the player drives them.
    public class HeroTests
    {
        /// <summary>
        /// Read again on each use, so it follows whichever panel instance is current after a click.
        /// </summary>
        static MainUIHeroPanel Panel
        {
            get { return MainUIHeroPanel.instance; }
        }

        /// <summary>
        /// The model on display, whose property values already include level, stars, items and
        /// skills; the stat checks read these rather than the entity.
        /// </summary>
        static BaseCharactor Shown
        {
            get { return MainUIHeroPanel.instance.currentHeroInstance; }
        }

        /// <summary>
        /// GameObject.Find returns only active objects, so this tells whether the named object is
        /// shown.
        /// </summary>
        static bool Active(string name)
        {
            return GameObject.Find(name) != null;
        }

        /// <summary>
        /// Throws a NullReferenceException when no active object has that name or it has no Text.
        /// </summary>
        static string TextOf(string name)
        {
            return GameObject.Find(name).GetComponent<Text>().text;
        }

        /// <summary>
        /// A refused action is checked by comparing this text with the localized message from
        /// LanguageUtil.
        /// </summary>
        static string Tip
        {
            get { return FrameTip.instance.msg.text; }
        }

        /// <summary>
        /// Clicks that exact object, where GameRun.Click would take the first active one with a
        /// name.
        /// </summary>
        static void ClickOn(Component c)
        {
            Program.Click(c.gameObject);
        }

        // picks a bag item and presses the use button of its card
        static void Use(string bagSlot)
        {
            GameRun.Click(bagSlot);
            // GameRun.Click throws when no active object has the name, so a card that does not
            // open fails the test here.
            GameRun.Click("ItemCard1RightBtt");
        }

        /// <summary>
        /// Builds an item from its resource by name and sets the stack size, for putting in the bag
        /// or on a hero inside a prepare callback.
        /// </summary>
        static ItemEntity NewItem(string itemName, int count)
        {
            ItemEntity item = new ItemEntity(ItemResourceManager.GetItem(itemName));
            item.SetCount(count);
            return item;
        }

        // a player past the menu guide, with the archive prepared first
        static void Enter(Action<GameArchiveEntity> prepare)
        {
            // finishUIGuid is set before prepare, so a callback can still change it, and both land
            // before TurnToMainMenu builds the menu.
            GameRun.EnterMain(a =>
            {
                a.otherData.finishUIGuid = true;
                if (prepare != null)
                {
                    prepare(a);
                }
            });
        }

        /// <summary>
        /// Opens the hero panel and selects the named hero, returning the archive's entity so a
        /// test can check what the panel changed on it.
        /// </summary>
        static HeroEntity OpenHero(string heroName, Action<GameArchiveEntity> prepare)
        {
            Enter(prepare);
            GameRun.Click("HeroBtt");
            SelectHero(heroName);
            return Panel.currentHero;
        }

        static void SelectHero(string heroName)
        {
            // First throws if no button in the list carries that hero, so a dropped or unknown
            // hero fails here.
            ClickOn(Panel.heroList.heroBtts.First(b => b.hero.heroName == heroName));
        }

        [Fact]
        public void HeroListAddsMissingHeroesLockedDropsUnknownOnesAndSortsByLevel()
        {
            // Rachel is taken out, an unknown hero put in and Crow raised to level 4, all before
            // the list is built.
            Enter(a =>
            {
                a.heros.RemoveAll(h => h.heroName == "Rachel");
                a.heros.Add(new HeroEntity { heroName = "Nobody", level = 9 });
                a.GetHero("Crow").level = 4;
            });
            GameRun.Click("HeroBtt");

            // The list puts Rachel back and drops Nobody from the archive itself; Crow at level 4
            // sorts ahead of the two level 1 heroes.
            Assert.Equal(new[] { "Crow", "Avalon", "Rachel" }, Panel.heroList.heroBtts.Select(b => b.hero.heroName));
            Assert.Null(GameManager.archive.GetHero("Nobody"));
            HeroEntity rachel = GameManager.archive.GetHero("Rachel");
            // A hero put back starts locked, at level 1, with its first skill at level 1.
            Assert.True(rachel.locked);
            Assert.Equal(1, rachel.level);
            Assert.Equal(1, rachel.skills[0].level);
            Assert.True(Panel.heroList.heroBtts[2].lockedIcon.gameObject.activeSelf);
            Assert.Equal("Crow", Panel.currentHero.heroName);
            // Only the first button, the selected Crow, has its light border on.
            Assert.Equal(new[] { true, false, false }, Panel.heroList.heroBtts.Select(b => b.lightBorder.activeSelf));
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void HeroPanelShowsTheSelectedHerosStatsStarsAndExp()
        {
            OpenHero("Crow", null);

            Assert.Equal("Crow(Clone)", Shown.name);
            MainUIHeroPropertyPanel p = Panel.propertyPanel;
            Assert.Equal("克劳", p.heroName.text);
            Assert.Equal("1", p.heroLevel.text);
            // agility 20 + 2.6 a level; attack 16 + agility, give or take 5
            Assert.Equal("22", p.sAgility.propertyValue.text);
            // At level 1 agility is 22.6 and shows as 22, so the text drops the fraction; attack
            // is 16 + 22.6 = 38.6, and ±5 gives 33.6 to 43.6, shown as 33-43.
            Assert.Equal("33-43", p.sPhyAttackDamage.propertyValue.text);
            Assert.True(p.mainProperty.agilityIcon.gameObject.activeSelf);
            // With no stars the star row is hidden, and 0/10 is the soul count against the ten the
            // first star needs.
            Assert.False(Panel.starPanel.starRoot.activeSelf);
            Assert.Equal("0/10", Panel.starPanel.soulCount.text);
            // The bar shows current EXP against UpLevelNeedExp(2) = 5·4 + 20·2 = 60, with the
            // separator coloured green.
            Assert.Equal("0<color=#00ff00> / </color>60", Panel.expBar.value.text);

            GameRun.Click("HeroDetailBtt");
            Assert.Equal("5%", Panel.detailPropertyPanel.phyDodge.propertyValue.text);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void EquipmentIsWornByClickAndByDragAndTakenOffByDrag()
        {
            HeroEntity avalon = OpenHero("Avalon", null);
            // Attack power before any item, the baseline for wearing and removing.
            float bare = Shown.property.attackPower;

            // BagSlot1 holds an iron sword in a new archive; wearing it empties bag index 0.
            Use("BagSlot1");
            ItemEntity sword = avalon.GetItem(ItemType.Weapon);
            Assert.Equal("IronSword", sword.itemName);
            Assert.Null(GameManager.archive.bag.items[0]);
            float armed = Shown.property.attackPower;
            Assert.True(armed > bare);

            // Dragging the worn weapon onto the third slot puts the same instance at index 2 and
            // brings attack back to the bare value exactly.
            GameRun.Drag("BodyWeapon", "BagSlot3");
            Assert.Null(avalon.GetItem(ItemType.Weapon));
            Assert.Same(sword, GameManager.archive.bag.items[2]);
            Assert.Equal(bare, Shown.property.attackPower);

            GameRun.Drag("BagSlot3", "BodyWeapon");
            Assert.Same(sword, avalon.GetItem(ItemType.Weapon));
            Assert.Equal(armed, Shown.property.attackPower);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void ExpPotionLevelsTheHeroUp()
        {
            HeroEntity avalon = OpenHero("Avalon", null);

            // BagSlot2 holds the EXP potion, and using the only one removes its entry from the
            // bag.
            Use("BagSlot2");

            // 200 EXP: 60 to level 2, 105 to level 3, 35 left
            Assert.Equal(3, avalon.level);
            Assert.Equal(35, avalon.exp);
            Assert.Equal("3", Panel.propertyPanel.heroLevel.text);
            // The bar now measures against level 4's need: 5·16 + 20·4 = 160.
            Assert.Equal("35<color=#00ff00> / </color>160", Panel.expBar.value.text);
            Assert.Null(GameManager.archive.bag.GetItemByName("ExpDrug"));
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void HeroSoulRaisesTheStar()
        {
            HeroEntity avalon = OpenHero("Avalon", a =>
            {
                a.GetHero("Avalon").soulcount = 8;
                a.bag.AddItem(NewItem("AvalonSoul", 3));
            });

            // One soul takes the count from 8 to 9, short of the ten a star needs, and the card
            // stays open for a second use.
            Use("BagSlot3");
            Assert.Equal(9, avalon.soulcount);
            Assert.Equal("9/10", TextOf("HeroSoulCount"));
            GameRun.Click("ItemCard1RightBtt");

            // At ten souls the star rises, the count restarts at 0 and the next star needs 20; two
            // of the three souls are spent.
            Assert.Equal(1, avalon.starCount);
            Assert.Equal(0, avalon.soulcount);
            Assert.Equal(1, GameManager.archive.bag.GetItemByName("AvalonSoul").GetCount());
            Assert.True(Active("HeroStar1"));
            Assert.False(Active("HeroStar2"));
            Assert.Equal("0/20", TextOf("HeroSoulCount"));
            // One star raises strength by 10 %: (20 + 2.6) × 1.1 = 24.86 at level 1.
            Assert.Equal((20 + 2.6f) * 1.1f, Shown.property.strength, 3);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void SkillPointsAreAddedTakenBackAndReset()
        {
            // At hero level 3 there are three skill points; the first skill starts at level 1, so
            // 2 are free.
            HeroEntity avalon = OpenHero("Avalon", a => a.GetHero("Avalon").level = 3);
            GameRun.Click("HeroSkillTabBtt");
            Assert.Equal("盾击", Panel.skillPanel.skillName.text);
            Assert.Equal("2", TextOf("HeroSkillPointCount"));

            // The first skill goes to level 2, and its current-level text shows that level's
            // numbers.
            GameRun.Click("SkillAddBtt");
            Assert.Equal(2, avalon.skills[0].level);
            Assert.Equal("造成90点伤害，眩晕1.8秒，冷却5.5秒", Panel.skillPanel.currentLevelDes.propertyValue.text);

            float armor = Shown.property.armor;
            // The second skill adds 2 armor at level 1 as soon as it is learned, read from the
            // shown model.
            GameRun.Click("HeroSkill2");
            GameRun.Click("SkillAddBtt");
            Assert.Equal(1, avalon.skills[1].level);
            Assert.Equal(armor + 2, Shown.property.armor, 3);
            // A frame runs before the check that the unspent-point tip is gone, now that all three
            // points are used.
            PlayerLoop.Frame();
            Assert.False(Active("HeroSkillPointTipRoot"));

            GameRun.Click("SkillReduceBtt");
            Assert.Equal(0, avalon.skills[1].level);
            // Reset returns every point, the first skill's starting level included, leaving all 3
            // free.
            GameRun.Click("SkillResetBtt");
            Assert.Equal(0, avalon.skills[0].level);
            Assert.Equal("3", Panel.skillPanel.restSkillPoints.text);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void LockedHeroIsUnlockedForDiamonds()
        {
            OpenHero("Rachel", null);
            // A new archive has 100 diamonds against a cost of 500, so the first try is refused
            // with the noDiamond tip and Rachel stays locked.
            GameRun.Click("HeroBuyBtt");
            Assert.Equal("500", TextOf("BuyHeroCost"));
            GameRun.Click("BuyHeroOkBtt");
            Assert.Equal(LanguageUtil.GetUIValue("noDiamond"), Tip);
            Assert.True(GameManager.archive.GetHero("Rachel").locked);

            // With 600 the buy goes through and leaves 100.
            GameManager.archive.AddDiamond(500);
            GameRun.Click("HeroBuyBtt");
            GameRun.Click("BuyHeroOkBtt");

            Assert.False(GameManager.archive.GetHero("Rachel").locked);
            Assert.Equal(100, GameManager.archive.GetDiamond());
            // The buy button, the confirm frame and the lock icon on the current list button all
            // hide.
            Assert.False(Active("HeroBuyBtt"));
            Assert.False(Active("BuyHeroRoot"));
            Assert.False(MainUIHeroPanelHeadBtt.currentBtt.lockedIcon.gameObject.activeSelf);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void PlayerSkillIsUnlockedForDiamonds()
        {
            // Adding 200 to the starting 100 gives 300; the unlock costs 200, leaving 100.
            Enter(a => a.AddDiamond(200));
            GameRun.Click("PSkillBtt");
            // A new archive holds Fireball and Heal at level 0 and locked, checked as one joined
            // string per skill.
            Assert.Equal(new[] { "Fireball0True", "Heal0True" }, GameManager.archive.playerSkills.Select(s => s.skillName + s.level + s.locked));

            MainUIPSkillShowBtt fireball = MainUIPSkillPanel.instance.pSkillList.allBtts[0];
            ClickOn(fireball);
            GameRun.Click("PSkillBuyBtt");
            Assert.Equal("200", TextOf("BuyPSkillCost"));
            GameRun.Click("BuyPSkillOkBtt");

            Assert.False(GameManager.archive.GetPskill("Fireball").locked);
            Assert.Equal(100, GameManager.archive.GetDiamond());
            Assert.False(fireball.lockedIcon.activeSelf);
            Assert.False(Active("PSkillBuyBtt"));
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void PlayerSkillPointsAreAddedTakenBackForDiamondsAndReset()
        {
            // Fireball is added at level 0, so the two free points can go to it.
            Enter(a => a.playerSkills.Add(new PlayerSkillEntity { skillName = "Fireball" }));
            GameRun.Click("PSkillBtt");
            PlayerSkillEntity fireball = GameManager.archive.GetPskill("Fireball");
            Assert.Equal("2", TextOf("PSkillPointText"));

            // Two adds spend both points; the level 2 description and the used count follow, and
            // the point tip hides.
            GameRun.Click("PSkillAddPointBtt");
            GameRun.Click("PSkillAddPointBtt");
            Assert.Equal(2, fireball.level);
            Assert.Equal("对半径1.7内的敌人造成180点魔法伤害，冷却11秒", MainUIPSkillPanel.instance.currentLevelDes.propertyValue.text);
            Assert.Equal("2", MainUIPSkillPanel.instance.usedPoints.text);
            Assert.False(Active("PSkillPointTip"));

            // Taking a point back asks for a confirm and costs 3 diamonds: 100 to 97.
            GameRun.Click("PSkillMinusPointBtt");
            Assert.Equal("花费3钻石退回一个技能点？", TextOf("ComfirmTip"));
            GameRun.Click("ComfirmOK");
            Assert.Equal(1, fireball.level);
            Assert.Equal(97, GameManager.archive.GetDiamond());

            // Reset also goes through the confirm; with one point left it costs 3 more, 97 to 94,
            // and frees both points.
            GameRun.Click("PSkillResetBtt");
            GameRun.Click("ComfirmOK");
            Assert.Equal(0, fireball.level);
            Assert.Equal(94, GameManager.archive.GetDiamond());
            Assert.Equal("2", TextOf("PSkillPointText"));
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void PetUnlockedByPurchasesIsPickedAsTheCurrentPet()
        {
            Enter(null);
            GameRun.Click("PetBtt");
            Assert.True(Active("FoxLockIcon"));
            Assert.False(Active("FoxUseBtt"));
            // The panel is closed and reopened so it reads the purchase total again.
            GameRun.Click("PetClose");

            // A purchase total of 60 diamonds unlocks Fox and makes IsSuperPlayer true.
            GameManager.archive.totalBuyDiamond = 60;
            GameRun.Click("PetBtt");
            Assert.False(Active("FoxLockIcon"));
            GameRun.Click("FoxUseBtt");

            Assert.Equal("Fox", GameManager.archive.otherData.currentPet);
            Assert.Equal("出战中", TextOf("FoxUseBtt"));
            Assert.True(UITools.IsSuperPlayer());
            // Clicking the use button of the pet in service takes it out, leaving no current pet.
            GameRun.Click("FoxUseBtt");
            Assert.Null(GameManager.archive.otherData.currentPet);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void StatsAddLevelGrowthStarBonusItemsAndSuit()
        {
            // The sword is made outside the callback so its rolled properties can be read once the
            // hero wears it.
            ItemEntity sword = NewItem("SteelSword", 1);
            OpenHero("Avalon", a =>
            {
                HeroEntity avalon = a.GetHero("Avalon");
                avalon.level = 10;
                avalon.starCount = 2;
                avalon.AddItem(sword, ItemType.Weapon);
            });
            // Innate and random rolls are both summed, so the expected values hold whatever was
            // rolled.
            var rolled = sword.GetInnatePropertites().Concat(sword.GetRandProperties());
            float swordStrength = rolled.Where(p => p.property == PropertyType.Strength).Sum(p => p.value);
            float swordAttack = rolled.Where(p => p.property == PropertyType.AttackPower).Sum(p => p.value);

            // base 20 and 2.6 a level, both raised 20 % by two stars; the sword's rolls; 5 from the Steel suit's one-piece bonus
            float strength = 20 * 1.2f + 2.6f * 1.2f * 10 + swordStrength + 5;
            Assert.Equal(strength, Shown.property.strength, 3);
            // a strength hero adds its strength to attack power
            Assert.Equal(18 + swordAttack + strength, Shown.property.attackPower, 3);
            // Max health is 200 plus 19 per strength point, compared to two places.
            Assert.Equal(200 + strength * 19, Shown.property.maxHealth, 2);
        }

        [Fact]
        public void WearingChecksHeroLevelAndAttackType()
        {
            HeroEntity avalon = OpenHero("Avalon", a =>
            {
                // The sword goes into BagSlot3, after the iron sword and the potion; Rachel is
                // unlocked at level 10 so she can be selected.
                a.bag.AddItem(NewItem("SteelSword", 1));
                a.GetHero("Rachel").locked = false;
                a.GetHero("Rachel").level = 10;
            });

            // Avalon at level 1 is below the sword's level, so the click is refused with
            // levelIsHigh and the drag onto the body slot does nothing either.
            Use("BagSlot3");
            Assert.Equal(LanguageUtil.GetUIValue("hero.item.levelIsHigh"), Tip);
            GameRun.Drag("BagSlot3", "BodyWeapon");
            Assert.Null(avalon.GetItem(ItemType.Weapon));

            // Rachel meets the level, but the sword is melee only; both ways are refused and the
            // sword stays in the bag.
            SelectHero("Rachel");
            Use("BagSlot3");
            Assert.Equal(LanguageUtil.GetUIValue("hero.item.meleeOnly"), Tip);
            GameRun.Drag("BagSlot3", "BodyWeapon");
            Assert.Null(Panel.currentHero.GetItem(ItemType.Weapon));
            Assert.NotNull(GameManager.archive.bag.GetItemByName("SteelSword"));
        }

        [Fact]
        public void ExpCurveLevelsUpToTheCap()
        {
            // 5n² + 20n to level 10, 10n² + 50n + 100 to level 30, nothing past it
            Assert.Equal(60, CharactorUtil.UpLevelNeedExp(2));
            // 5·100 + 20·10 = 700 at the top of the first curve; 10·121 + 50·11 + 100 = 1860
            // starts the second; level 31 needs 0.
            Assert.Equal(700, CharactorUtil.UpLevelNeedExp(10));
            Assert.Equal(1860, CharactorUtil.UpLevelNeedExp(11));
            Assert.Equal(0, CharactorUtil.UpLevelNeedExp(31));

            // Level 30 needs 10·900 + 50·30 + 100 = 10600, so 10500 plus one 200 potion crosses
            // it.
            HeroEntity avalon = OpenHero("Avalon", a =>
            {
                a.GetHero("Avalon").level = 29;
                a.GetHero("Avalon").exp = 10500;
                a.bag.GetItemByName("ExpDrug").SetCount(2);
            });
            Use("BagSlot2");
            Assert.Equal(30, avalon.level);
            // At the cap the 100 left over is dropped, exp is 0 and the bar shows a fixed text
            // instead of a count.
            Assert.Equal(0, avalon.exp);
            Assert.Equal("已满级", Panel.expBar.value.text);

            // A second use at the cap is refused, and that potion stays in the bag.
            GameRun.Click("ItemCard1RightBtt");
            Assert.Equal(1, GameManager.archive.bag.GetItemByName("ExpDrug").GetCount());
        }

        [Fact]
        public void SoulsStopAtFiveStarsAndFitTheirHeroType()
        {
            HeroEntity avalon = OpenHero("Avalon", a =>
            {
                // With four stars and 99 souls, one more soul reaches the fifth star and the count
                // resets to 0.
                a.GetHero("Avalon").starCount = 4;
                a.GetHero("Avalon").soulcount = 99;
                a.bag.AddItem(NewItem("AvalonSoul", 3));
            });
            Use("BagSlot3");
            Assert.Equal(5, avalon.starCount);
            Assert.Equal(0, avalon.soulcount);
            Assert.True(Active("HeroStar5"));
            // At five stars the soul count text hides and a further soul is refused, leaving 2.
            Assert.False(Active("HeroSoulCount"));
            GameRun.Click("ItemCard1RightBtt");
            Assert.Equal(5, avalon.starCount);
            Assert.Equal(2, GameManager.archive.bag.GetItemByName("AvalonSoul").GetCount());

            // Crow's wear button refuses Avalon's soul with notRight, and nothing is spent.
            SelectHero("Crow");
            GameRun.Click("BagSlot3");
            GameRun.Click("HeroWearBtt");
            Assert.Equal(LanguageUtil.GetUIValue("hero.soul.notRight"), Tip);
            Assert.Equal(0, Panel.currentHero.soulcount);
            Assert.Equal(2, GameManager.archive.bag.GetItemByName("AvalonSoul").GetCount());
        }

        [Fact]
        public void PointsNeverGoBelowZero()
        {
            // Skill level 3 on a level 2 hero uses more than its 2 points, and the count stops at
            // 0 instead of going negative.
            HeroEntity over = new HeroEntity { heroName = "Avalon", level = 2 };
            over.skills.Add(new SkillEntity { skillName = "AvalonBash", level = 3 });
            Assert.Equal(0, CharactorUtil.CalculateRestSkillPoint(over));

            HeroEntity avalon = OpenHero("Avalon", a =>
            {
                a.GetHero("Avalon").level = 2;
                a.playerSkills.Add(new PlayerSkillEntity { skillName = "Fireball" });
            });
            GameRun.Click("HeroSkillTabBtt");
            // level 2 of the bash needs hero level 3
            GameRun.Click("SkillAddBtt");
            Assert.Equal(1, avalon.skills[0].level);
            // Reducing a skill already at level 0 does nothing; of the two adds, only one fits the
            // last point.
            GameRun.Click("HeroSkill2");
            GameRun.Click("SkillReduceBtt");
            GameRun.Click("SkillAddBtt");
            GameRun.Click("SkillAddBtt");
            Assert.Equal(1, avalon.skills[1].level);
            Assert.Equal("0", Panel.skillPanel.restSkillPoints.text);

            // Minus and reset with no Fireball points open no confirm and charge nothing, so the
            // 100 diamonds stay.
            GameRun.Click("PSkillBtt");
            GameRun.Click("PSkillMinusPointBtt");
            GameRun.Click("PSkillResetBtt");
            Assert.False(Active("ComfirmRoot"));
            Assert.Equal(0, GameManager.archive.GetPskill("Fireball").level);
            Assert.Equal(100, GameManager.archive.GetDiamond());
        }

        [Fact]
        public void PlayerSkillPointsComeFromClearedMapsAndLevelsNeedTotalStars()
        {
            Enter(a =>
            {
                // Clearing level1 on normal adds one point to the 2 of a new archive, giving 3.
                a.maps.Add(new MapLevelEntity("level1") { normal = true });
                a.playerSkills.Add(new PlayerSkillEntity { skillName = "Fireball", level = 2 });
            });
            GameRun.Click("PSkillBtt");
            Assert.Equal("3", MainUIPSkillPanel.instance.totalPoints.text);

            // With 2 of 3 points used, the add to level 3 is still refused with needMorePoint, and
            // the level stays 2.
            GameRun.Click("PSkillAddPointBtt");
            Assert.Equal(LanguageUtil.GetUIValue("pskill.needMorePoint"), Tip);
            Assert.Equal(2, GameManager.archive.GetPskill("Fireball").level);
        }

        [Fact]
        public void PetCardOfAMapUnlocksOnceTheMapIsCleared()
        {
            Enter(null);
            GameRun.Click("PetBtt");
            Assert.True(Active("WolfLockIcon"));
            GameRun.Click("PetClose");

            // Once level1 is finished on normal, the archive's pets hold Wolf and its use button
            // shows, while Fox stays locked.
            GameManager.archive.FinishMap("level1", MapMode.Normal);
            GameRun.Click("PetBtt");
            Assert.Equal(new[] { "Wolf" }, GameManager.archive.pets);
            Assert.True(Active("WolfUseBtt"));
            Assert.True(Active("FoxLockIcon"));
        }
    }
}
