/*
 * Drives the game end to end through its UI as xUnit facts and one theory. Each test seeds the
 * saved archive, walks the main menu, map and mission panels by clicking named objects, then steps
 * frames until the battle, dungeon or arena reaches the state it checks. The helpers chain in a
 * fixed order: ToMain seeds the archive, OpenLevel reaches a level's mission panel, PickAndGo
 * makes the picks and starts, and Fight runs all three and waits for the battle to run. All tests
 * share the static game singletons GameManager.archive and FBattleManager.instance, and each ends
 * by asserting that PlayerLoop caught no exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrivel.Utils;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class BattleTests
    {
        // the main menu of a player past the menu guide (the first battle entered sets finishUIGuid), the archive set up first
        private static void ToMain(Action<GameArchiveEntity> setUp = null)
        {
            GameRun.EnterMain(a =>
            {
                // The guide flag is set before the caller's setUp runs, so a setUp can still
                // overwrite finishUIGuid.
                a.otherData.finishUIGuid = true;
                if (setUp != null)
                {
                    setUp(a);
                }
            });
        }

        /// <summary>
        /// Clicks a button found by its component type, where GameRun.Click takes an object name.
        /// </summary>
        private static void Click(Component target)
        {
            Program.Click(target.gameObject);
        }

        private static void Tap(Vector3 world)
        {
            // Converts the world point to screen space through the main camera, so the tap lands
            // where that point is drawn.
            Input.Tap(Camera.main.WorldToScreenPoint(world));
            // Two frames pass so the tap's effect is visible before the caller asserts.
            PlayerLoop.Frames(2);
        }

        // the map tab, then the entry of that level: a story level button or a dungeon of the dungeon tabs
        private static void OpenLevel(string level)
        {
            GameRun.Click("MapBtt");
            // The map tip says whether the level is a dungeon (isFB) and of which kind, and that
            // decides the tab to open.
            MapTipEntity tip = MapsInfoConfig.GetMapTipEntity(level);
            if (tip.isFB)
            {
                // Endless dungeons (MapType.ForEverFB) have their own tab, and every other dungeon
                // sits under the FB tab.
                GameRun.Click(tip.type == MapType.ForEverFB ? "EndlessMapBtt" : "FBMapBtt");
                // First throws if no button of that level is found, so a locked or missing entry
                // fails the test here.
                Click(Object.FindObjectsOfType<MainUIMapBaseLevelBtt>().First(b => b.levelName == level));
            }
            else
            {
                // Ten frames pass before the story buttons are searched, as the other map-tab
                // checks in this class also wait.
                PlayerLoop.Frames(10);
                Click(Object.FindObjectsOfType<MapLevelBtt>().First(b => b.levelName == level));
            }
        }

        // the mission panel's steps: map info, heroes, player skills, then the battle button
        private static void PickAndGo(string[] heroes, params string[] pskills)
        {
            // The first Next moves from the map info step to the hero step.
            GameRun.Click("MissionNextBtt");
            foreach (string hero in heroes)
            {
                // The null check skips head buttons that hold no hero, and each named hero is
                // clicked once.
                Click(Object.FindObjectsOfType<MainUIMissionHeroHeadBtt>().First(b => b.hero != null && b.hero.heroName == hero));
            }
            // The second Next moves on to the player skill step.
            GameRun.Click("MissionNextBtt");
            foreach (string pskill in pskills)
            {
                Click(Object.FindObjectsOfType<MainUIMissionPSkillBtt>().First(b => b.pskill != null && b.pskill.skillName == pskill));
            }
            GameRun.Click("MissionGoBattleBtt");
        }

        // a battle entered as the player enters it, with Avalon and Crow, until it runs
        private static void Fight(string level, Action<GameArchiveEntity> setUp = null, params string[] pskills)
        {
            ToMain(setUp);
            OpenLevel(level);
            PickAndGo(new[] { "Avalon", "Crow" }, pskills);
            // A level's scene name equals its level name, so the load is detected by the name
            // alone.
            GameRun.FramesUntil(() => Application.loadedLevelName == level);
            // level2 opens with a cut scene that holds the battle in Ready, so its jump button
            // must be pressed before the battle can run.
            if (level == "level2")
            {
                GameRun.FramesUntil(() => Shown("JumpBtt"));
                GameRun.Click("JumpBtt");
            }
            GameRun.FramesUntil(() => FBattleManager.instance.state == FBattleState.Running);
        }

        /// <summary>
        /// Both starting heroes go to level 10. The tests that must clear or survive many waves use
        /// this.
        /// </summary>
        private static void Strong(GameArchiveEntity a)
        {
            a.GetHero("Avalon").level = 10;
            a.GetHero("Crow").level = 10;
        }

        // Fireball unlocked and learnt
        private static void Learnt(GameArchiveEntity a)
        {
            a.AddPSkill(new PlayerSkillEntity { skillName = "Fireball", level = 1 });
        }

        private static bool Near(Transform point, BaseCharactor hero)
        {
            // The positions convert to Vector2, which drops z, so only the XY distance must be
            // under half a unit.
            return Vector2.Distance(point.position, hero.transform.position) < 0.5f;
        }

        private static bool Shown(string name)
        {
            // GameObject.Find returns only active objects, so this checks that the object exists
            // and is active.
            return GameObject.Find(name) != null;
        }

        private static string Tip()
        {
            // This is the frame tip's text, which the tests read for refusal and unlock messages.
            return FrameTip.instance.msg.text;
        }

        private static List<BaseCharactor> Enemies()
        {
            // Enemies are the living units of the Tribe camp. Each call builds a new list, so an
            // earlier call's result works as a snapshot for Except.
            return Object.FindObjectsOfType<BaseCharactor>().Where(c => c.camp == CampType.Tribe && !c.dead).ToList();
        }

        // each hero of a side: name, health, dead or not
        private static List<string> Standing(List<BaseCharactor> heros)
        {
            // The int cast truncates health, so a living hero at 57.8 reads "Avalon 57". The
            // replay check compares these whole points.
            return heros.Select(h => h.charactorName + " " + (int)h.property.currentHealth + (h.dead ? " dead" : string.Empty)).ToList();
        }

        [Fact]
        public void LevelButtonShowsOnlyOnceItsNeededLevelIsCleared()
        {
            ToMain();
            GameRun.Click("MapBtt");
            PlayerLoop.Frames(10);
            // Before any clear, only the first story button shows.
            Assert.True(Shown("Level1Btt"));
            Assert.False(Shown("Level2Btt"));

            // level1 is finished straight in the archive. Leaving for the dungeon tab and coming
            // back is what lets the map show the new button.
            GameManager.archive.FinishMap("level1", MapMode.Normal);
            GameRun.Click("FBMapBtt");
            GameRun.Click("StoryMapBtt");
            PlayerLoop.Frames(10);

            Assert.True(Shown("Level2Btt"));
            // Back on the story tab, the dungeon panel is hidden and the archive keeps tab index
            // 0.
            Assert.False(Shown("FBWorldPanel"));
            Assert.Equal(0, GameManager.archive.otherData.mapTypeIndex);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void DungeonEntryChargesItsOpenCostAndCoolsDown()
        {
            ToMain();
            GameRun.Click("MapBtt");
            GameRun.Click("FBMapBtt");
            MainUIMapFBLevelBtt entry = Object.FindObjectOfType<MainUIMapFBLevelBtt>();
            // With no level cleared the dungeon entry is masked, and clicking it only shows the
            // locked tip.
            Assert.True(entry.lockMask.activeSelf);
            Click(entry);
            Assert.Equal(LanguageUtil.GetUIValue("fb.locked"), Tip());

            // Clearing level1 opens fb1. Entering it takes 500 gold from the starting 2000 and 10
            // stamina from 100.
            Fight("fb1", a => a.FinishMap("level1", MapMode.Normal));
            Assert.Equal(2000 - 500, GameManager.archive.GetGold());
            Assert.Equal(100 - 10, GameManager.archive.GetPhyPower());

            // The settings menu leads back to the main scene, and 90 frames pass there before the
            // map is opened.
            GameRun.Click("SetBtt");
            PlayerLoop.Frames(10);
            GameRun.Click("SetMainMenuBtt");
            GameRun.FramesUntil(() => Application.loadedLevelName == "main");
            PlayerLoop.Frames(90);
            GameRun.Click("MapBtt");
            PlayerLoop.Frames(30);
            entry = Object.FindObjectOfType<MainUIMapFBLevelBtt>();
            // After one clear the entry shows an open cost of 1000, one finish, and a cool-down
            // text starting at 23 hours 59 minutes.
            Assert.Equal("1000", entry.openCost.text);
            Assert.Equal("1", entry.finishCount.text);
            Assert.True(entry.cdRoot.activeSelf);
            Assert.StartsWith("23" + FBManager.config.hourTip + "59" + FBManager.config.minuteTip, entry.cdText.text);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void EndlessEntryRefreshesItsDropBonusForDiamonds()
        {
            // With 500 diamonds added to the starting 100, the archive holds 600.
            ToMain(a => { a.FinishMap("level1", MapMode.Normal); a.AddDiamond(500); });
            GameRun.Click("MapBtt");
            GameRun.Click("EndlessMapBtt");
            // The same data instance is read before and after the refresh, so the new seed must be
            // written into it.
            FBMapDataEntity data = FBManager.GetFBMapDataEntity("endless1");
            int seed = data.seed;
            Assert.NotEqual(0, seed);

            GameRun.Click("EndlessRefreshBtt");
            GameRun.Click("ComfirmOK");

            // The refresh costs 500: 600 - 500 leaves 100.
            Assert.Equal(100, GameManager.archive.GetDiamond());
            Assert.NotEqual(seed, data.seed);
            // The label shows the drop rate as a percent with one decimal, so a rate of 0.1234
            // gives 12.34, rounded to 12.3.
            string rate = Math.Round(FBManager.GetEndlessDropRate("endless1") * 100, 1) + "%";
            Assert.Equal(LanguageUtil.GetUIValue("endless.fb.label.dropRate") + " <color=#ffffff>" + rate + "</color>", Object.FindObjectOfType<MainUIMapEndlessFBBtt>().dropRateAdd.text);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void MissionTakesTheHeroesAndSkillsPicked()
        {
            ToMain(Learnt);
            OpenLevel("level1");
            Assert.Equal(MapsInfoConfig.GetMapTipEntity("level1").GetShowName(), GameObject.Find("MissionMapInfoPanel").GetComponent<MainUIMissionMapInfoPanel>().mapName.text);
            // With no hero picked, the second Next is refused with the no-hero tip.
            GameRun.Click("MissionNextBtt");
            GameRun.Click("MissionNextBtt");
            Assert.Equal(LanguageUtil.GetUIValue("enterLevel.noHero"), Tip());
            // Backing out of both steps closes the mission panel.
            GameRun.Click("MissionBackBtt");
            GameRun.Click("MissionBackBtt");
            Assert.False(Shown("MissionPanel"));

            // The map tab is still open, so the level button is clicked by name without OpenLevel.
            GameRun.Click("Level1Btt");
            PickAndGo(new[] { "Avalon", "Crow" }, "Fireball");
            GameRun.FramesUntil(() => Application.loadedLevelName == "level1");
            // One frame after the load, the battle manager holds the picks.
            PlayerLoop.Frame();

            // The picks are stored in the archive as the last ones used.
            Assert.Equal(new[] { "Avalon", "Crow" }, GameManager.archive.lastHeros);
            Assert.Equal(new[] { "Fireball" }, GameManager.archive.lastPSkills);
            // level1 costs 6 stamina.
            Assert.Equal(100 - 6, GameManager.archive.GetPhyPower());
            Assert.True(GameManager.archive.otherData.finishUIGuid);
            Assert.Equal(new[] { "Avalon", "Crow" }, FBattleManager.instance.heros.Select(h => h.charactorName));
            Assert.Equal("Fireball", FBattleManager.instance.pSkills.Single().skillName);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void ShortStaminaIsMadeUpWithDiamonds()
        {
            // Adding the (negative) difference sets stamina to exactly 2, short of level1's 6.
            ToMain(a => a.AddPhyPower(2 - a.GetPhyPower()));
            OpenLevel("level1");
            // With too little stamina, the start opens the diamond offer instead of the battle.
            PickAndGo(new[] { "Avalon" });
            Assert.True(Shown("UseDiamondRoot"));

            GameRun.Click("UseDiamondOkBtt");
            GameRun.FramesUntil(() => Application.loadedLevelName == "level1");

            // The 4 missing points cost diamondCostPerPhyPower each, rounded up once for all, from
            // the starting 100. At 2.5 a point that is ceil(10) = 10, leaving 90.
            Assert.Equal(100 - Mathf.CeilToInt(4 * GameInitConfigUtil.config.diamondCostPerPhyPower), GameManager.archive.GetDiamond());
            // The 2 points held are spent along with the 4 bought.
            Assert.Equal(0, GameManager.archive.GetPhyPower());
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void EndlessDungeonIsEnteredWithATicket()
        {
            ToMain(a => a.FinishMap("level1", MapMode.Normal));
            OpenLevel("endless1");
            PickAndGo(new[] { "Avalon" });
            // Without an EndlessTicket the start is refused, with a tip ending in the item's
            // alias.
            Assert.Equal(LanguageUtil.GetUIValue("endless.fb.label.noItem") + ItemResourceManager.GetItem("EndlessTicket").GetAlias(), Tip());

            // The test keeps the entity it adds, so the count can be read from it after entry.
            ItemEntity tickets = new ItemEntity(ItemResourceManager.GetItem("EndlessTicket"));
            tickets.SetCount(2);
            GameManager.archive.bag.AddItem(tickets);
            GameRun.Click("MissionGoBattleBtt");
            GameRun.FramesUntil(() => Application.loadedLevelName == "endless1");

            // One of the two tickets is used, and stamina and gold stay at their starting 100 and
            // 2000.
            Assert.Equal(1, tickets.GetCount());
            Assert.Equal(100, GameManager.archive.GetPhyPower());
            Assert.Equal(2000, GameManager.archive.GetGold());
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void HeroesWalkToTheirReadyPointsBeforeTheWavesBegin()
        {
            ToMain();
            OpenLevel("level1");
            PickAndGo(new[] { "Avalon", "Crow" });
            // The wait ends as soon as both heroes exist, while the battle is still in Ready.
            GameRun.FramesUntil(() => FBattleManager.instance != null && FBattleManager.instance.heros.Count == 2);
            FBattleManager battle = FBattleManager.instance;
            Assert.Equal(FBattleState.Ready, battle.state);
            // At first the heroes stand at their birth points and no enemy exists yet.
            Assert.True(Near(battle.heroBirthPostions[0], battle.heros[0]));
            Assert.Empty(Enemies());

            GameRun.FramesUntil(() => battle.state == FBattleState.Running);

            // When the battle runs, each hero has reached its own ready point.
            Assert.True(Near(battle.heroReadyPostions[0], battle.heros[0]) && Near(battle.heroReadyPostions[1], battle.heros[1]));
            // With two heroes, only the first two hero buttons show.
            Assert.True(Shown("HeroBtt1") && Shown("HeroBtt2") && !Shown("HeroBtt3"));
            // A story level runs its normal wave set.
            Assert.Same(battle.waveManager.normalMapWave, battle.waveManager.currentMapWave);
            // The first wave brings three enemies.
            GameRun.FramesUntil(() => Enemies().Count == 3);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void OpeningCutSceneIsSkippedWithTheJumpButton()
        {
            ToMain(a => a.FinishMap("level1", MapMode.Normal));
            OpenLevel("level2");
            PickAndGo(new[] { "Avalon", "Crow" });
            // The cut scene's conversation exists while the battle is still in Ready.
            GameRun.FramesUntil(() => Object.FindObjectOfType<Conversation>() != null);
            Assert.Equal(FBattleState.Ready, FBattleManager.instance.state);
            Assert.Equal("首领就在营地深处。", Object.FindObjectOfType<Conversation>().text.text);
            // The battle UI is hidden during the conversation.
            Assert.False(FUIRoot.instance.isShow);

            GameRun.Click("JumpBtt");
            // Five frames after the jump, the battle runs and the battle UI shows again.
            PlayerLoop.Frames(5);

            Assert.Equal(FBattleState.Running, FBattleManager.instance.state);
            Assert.False(Shown("JumpBtt"));
            Assert.True(FUIRoot.instance.isShow);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void BossWaveCallsGoblinsWhileTheChiefLives()
        {
            // level2 needs level1 cleared, and the strong heroes survive until the boss wave.
            Fight("level2", a => { a.FinishMap("level1", MapMode.Normal); Strong(a); });
            GameRun.FramesUntil(() => Enemies().Any(e => e.boss), 3000);
            BaseCharactor chief = Enemies().Single(e => e.boss);
            // The snapshot lets later checks pick out only the enemies spawned after the boss
            // appeared.
            List<BaseCharactor> before = Enemies();

            // The goblins counted are new since the snapshot and not flagged isCallUnit.
            GameRun.FramesUntil(() => Enemies().Except(before).Any(e => e.charactorName == "Goblin" && !e.isCallUnit), 300);

            Assert.Contains(Enemies().Except(before), e => e.charactorName == "Goblin" && !e.isCallUnit);
            // At 1 health the chief falls quickly, and the battle must then end as a win.
            chief.property.currentHealth = 1;
            GameRun.FramesUntil(() => FBattleManager.instance.gameIsOver, 3000);
            Assert.True(chief.dead);
            Assert.Equal(FBattleResultType.Win, FBattleManager.instance.battleResult);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void EndlessWavesLoopAndGrowStronger()
        {
            Fight("endless1", a => { a.FinishMap("level1", MapMode.Normal); a.bag.AddItem(new ItemEntity(ItemResourceManager.GetItem("EndlessTicket"))); Strong(a); });
            // The wave manager is held here so its index can be read while the battle runs.
            MapWaveManager waves = FBattleManager.instance.waveManager.currentMapWave;
            GameRun.FramesUntil(() => Enemies().Any());
            // The first enemy's base health is the reference for the growth check.
            int firstHealth = Enemies()[0].property.baseHealth;

            // The loop must have wrapped: the index has to pass the sum of all loop wave counts
            // plus one. With loop waves of 3 and 2 waves, the index must exceed 6.
            GameRun.FramesUntil(() => waves.currentBeginWaveIndex > waves.loopWaves.Sum(w => w.waveCount) + 1, 3000);
            List<BaseCharactor> before = Enemies();
            GameRun.FramesUntil(() => Enemies().Except(before).Any(e => e.charactorName == "Goblin"), 600);

            // An endless battle has no result yet, so it stays at Default.
            Assert.Equal(FBattleResultType.Default, FBattleManager.instance.battleResult);
            // A goblin spawned after the wrap has more base health than the first enemy had.
            Assert.True(Enemies().Except(before).First(e => e.charactorName == "Goblin").property.baseHealth > firstHealth);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void RuneAfterAWaveBuffsTheHeroSentOntoIt()
        {
            Fight("level1", Strong);
            // Runes appear after a wave is cleared, so the wait can span the first waves.
            GameRun.FramesUntil(() => RandomRuneFactory.instance.allRunes.Count > 0, 3000);
            AbstractRune rune = RandomRuneFactory.instance.allRunes[0];
            BaseCharactor avalon = FBattleManager.instance.heros[0];

            // Tapping a hero selects it as the controller's current hero.
            Tap(avalon.middlePoint.position);
            Assert.Same(avalon, HeroController.instance.currentHero);
            // Tapping the rune with a hero selected sends that hero there under player control.
            Tap(rune.transform.position);
            Assert.True(avalon.playerControl);
            // When the hero reaches the rune, it is taken and the list empties.
            GameRun.FramesUntil(() => RandomRuneFactory.instance.allRunes.Count == 0, 600);

            // The rune's effect is a PowerRune buff under the hero's buff manager.
            Assert.Contains(avalon.buffManager.GetComponentsInChildren<BaseBuff>(), b => b.buffName == "PowerRune");
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void HeroBarSelectsAHeroAndShowsItsSkillCoolDown()
        {
            Fight("level1");
            BaseCharactor crow = FBattleManager.instance.heros[1];
            // The hero button toggles: the first click selects Crow and shows its border, and the
            // second clears the selection.
            GameRun.Click("HeroBtt2");
            Assert.Same(crow, HeroController.instance.currentHero);
            Assert.True(Shown("HeroBorder2"));
            GameRun.Click("HeroBtt2");
            Assert.Null(HeroController.instance.currentHero);

            // This is the first learnt skill (level above 0) that has a cool-down.
            ABaseSkill bash = FBattleManager.instance.heros[0].skillManager.skills.First(s => s.hasCD && s.level > 0);
            GameRun.FramesUntil(() => bash.leftCd > 0, 3000);
            // One more frame lets the hero bar redraw after the cool-down starts.
            PlayerLoop.Frame();

            Image mask = FUIRoot.instance.heroList.heroBtts[0].heroSkillBtts[0].mask;
            // The mask fill is the remaining share of the cool-down, compared to one decimal. With
            // 3 of 10 seconds left it is 0.3.
            Assert.Equal(bash.leftCd / bash.GetCurrentLevelCD(), mask.fillAmount, 1);
            Assert.True(mask.fillAmount > 0);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void FireballFallsOnTheTappedPoint()
        {
            Fight("level1", Learnt, "Fireball");
            GameRun.FramesUntil(() => Enemies().Count == 3);
            // Thirty more frames pass before a target is chosen.
            PlayerLoop.Frames(30);
            BaseCharactor goblin = Enemies()[0];
            float health = goblin.property.currentHealth;

            // The skill button arms Fireball and shows its border, and the tap then casts it on
            // the goblin's position.
            GameRun.Click("PSkillBtt1");
            Assert.True(Shown("PSkillBorder1"));
            Tap(goblin.transform.position);
            PlayerLoop.Frames(5);

            Assert.True(goblin.property.currentHealth < health);
            Assert.False(Shown("PSkillBorder1"));
            // Five frames after the cast, the slot's cool-down text reads 11.
            Assert.Equal("11", GameObject.Find("PSkillCD1").GetComponent<Text>().text);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void KillsPayGoldAndExperience()
        {
            Fight("level1");
            long gold = GameManager.archive.GetGold();
            int exp = FBattleManager.instance.heros[0].property.experience;

            GameRun.FramesUntil(() => GameManager.archive.cj.killCount > 0, 3000);
            PlayerLoop.Frames(5);

            // Each kill pays a goblin's dropGold within 5 percent either way. Each bound truncates
            // the scaled drop to whole gold before multiplying by the kills.
            int kills = GameManager.archive.cj.killCount;
            int paid = (int)(GameManager.archive.GetGold() - gold);
            int drop = HeroResourceManager.GetHero("Goblin").dropGold;
            Assert.InRange(paid, kills * (int)(drop * 0.95f), kills * (int)(drop * 1.05f));
            // The battle's running gold total matches what the archive received.
            Assert.Equal(paid, GameManager.instance.battleData.gold);
            Assert.True(FBattleManager.instance.heros[0].property.experience > exp);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void FirstClearPaysTheFullRewardAndShowsTheResultPanels()
        {
            Fight("level1", Strong);
            long diamond = GameManager.archive.GetDiamond();
            GameRun.FramesUntil(() => FBattleManager.instance.gameIsOver, 3000);
            Assert.Equal(FBattleResultType.Win, FBattleManager.instance.battleResult);
            // The first clear of level1 shows, in order, the hero unlock, the skull unlock and the
            // victory panel, with no skill unlock.
            GameRun.FramesUntil(() => Shown("UnlockHeroPanel"));
            Assert.Equal("Rachel", GameObject.Find("UnlockHeroName").GetComponent<Text>().text);
            GameRun.FramesUntil(() => Shown("UnlockSkullPanel"));
            Assert.False(Shown("UnlockPSkillPanel"));
            GameRun.FramesUntil(() => Shown("VictoryPanel"));
            Assert.Contains("Rachel", GameManager.archive.tip.heros);

            MapTipEntity tip = MapsInfoConfig.GetMapTipEntity("level1");
            Assert.Equal("+" + tip.finishGold, GameObject.Find("VictoryGold").GetComponent<Text>().text);
            Assert.True(Shown("VictorySkull"));
            Assert.True(GameManager.archive.HasFinishedMap("level1"));
            // The archive gains at least finishDiamond.
            Assert.True(GameManager.archive.GetDiamond() >= diamond + tip.finishDiamond);

            GameRun.Click("VictoryMainMenuBtt");
            GameRun.FramesUntil(() => Application.loadedLevelName == "main");
            PlayerLoop.Frames(90);
            // Back at the main menu, the tip names fb1 as unlocked, with its show name in place of
            // ${param}.
            Assert.Equal(LanguageUtil.GetUIValue("fb.unlock.tip").Replace("${param}", MapsInfoConfig.GetMapTipEntity("fb1").GetShowName()), Tip());
            GameRun.Click("MapBtt");
            PlayerLoop.Frames(10);
            Assert.True(Shown("Level2Btt"));

            // Heal is not known yet, so clearing level2 must be what adds it.
            Assert.DoesNotContain("Heal", GameManager.archive.tip.pSkills);
            GameRun.Click("Level2Btt");
            // the mission panel keeps the heroes of the last battle
            PickAndGo(new string[0]);
            // level2 opens with its cut scene, skipped here.
            GameRun.FramesUntil(() => Shown("JumpBtt"));
            GameRun.Click("JumpBtt");
            // The battle runs on its own, so the wait allows up to 6000 frames.
            GameRun.FramesUntil(() => FBattleManager.instance.gameIsOver, 6000);
            GameRun.FramesUntil(() => Shown("UnlockPSkillPanel"));
            GameRun.FramesUntil(() => Shown("UnlockSkullPanel"));
            GameRun.FramesUntil(() => Shown("VictoryPanel"));
            // After the skill unlock panel, Heal is in the archive but still marked locked, and is
            // listed in the tips.
            Assert.True(GameManager.archive.GetPskill("Heal").locked);
            Assert.Contains("Heal", GameManager.archive.tip.pSkills);
            Assert.Empty(PlayerLoop.exceptions);
        }

        // the reward of a clear: in full the first time and for a dungeon, a fifth of the gold and diamonds
        // and a tenth of the experience (rounded up) on a repeat of a story level, the experience shared by the heroes standing
        [Theory]
        [InlineData("level1", false, 1f, 1f)]
        [InlineData("level1", true, 0.2f, 0.1f)]
        [InlineData("fb1", true, 1f, 1f)]
        public void ClearPaysItsShareOfTheReward(string level, bool clearedBefore, float share, float expShare)
        {
            Fight(level, a =>
            {
                // fb1 needs level1 cleared, and a repeat clear needs the level itself finished
                // beforehand.
                if (level != "level1" || clearedBefore)
                {
                    a.FinishMap("level1", MapMode.Normal);
                }
                if (clearedBefore)
                {
                    a.FinishMap(level, MapMode.Normal);
                }
            });
            long gold = GameManager.archive.GetGold();
            long diamond = GameManager.archive.GetDiamond();
            int exp = FBattleManager.instance.heros[0].property.experience;

            // Win ends the battle at once, so the reward is checked without playing the waves.
            FBattleManager.instance.Win();
            GameRun.FramesUntil(() => FBattleManager.instance.state == FBattleState.ShowResult);

            MapTipEntity tip = MapsInfoConfig.GetMapTipEntity(level);
            // Gold and diamonds gain the share rounded up: with 0.2 of 47 gold that is ceil(9.4) =
            // 10.
            Assert.Equal(gold + Mathf.CeilToInt(tip.finishGold * share), GameManager.archive.GetGold());
            Assert.Equal(diamond + Mathf.CeilToInt(tip.finishDiamond * share), GameManager.archive.GetDiamond());
            // The experience share is rounded up, then halved by integer division between the two
            // heroes. A finishExp of 75 on a repeat gives ceil(7.5) = 8, so 4 each.
            Assert.Equal(exp + Mathf.CeilToInt(tip.finishExp * expShare) / 2, FBattleManager.instance.heros[0].property.experience);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void FailedBattleRestartsByItselfForItsStamina()
        {
            // With autoRestar set in the archive, a lost battle should restart without player
            // input.
            Fight("level1", a => a.otherData.autoRestar = true);
            FBattleManager battle = FBattleManager.instance;
            foreach (BaseCharactor hero in battle.heros)
            {
                // At 1 health the heroes fall to the first enemies.
                hero.property.currentHealth = 1;
            }

            GameRun.FramesUntil(() => battle.gameIsOver, 3000);
            Assert.Equal(FBattleResultType.Fail, battle.battleResult);
            GameRun.FramesUntil(() => Shown("FailedPanel"));
            // A new battle manager instance shows that the level was entered again.
            GameRun.FramesUntil(() => FBattleManager.instance != battle && FBattleManager.instance != null);

            Assert.Equal("level1", Application.loadedLevelName);
            // Both entries of level1 were paid, 6 stamina each, out of 100.
            Assert.Equal(100 - 6 - 6, GameManager.archive.GetPhyPower());
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void RestartShortOfStaminaIsPaidWithDiamonds()
        {
            Fight("level1");
            FBattleManager battle = FBattleManager.instance;
            GameRun.Click("SetBtt");
            PlayerLoop.Frames(10);
            // Stamina is set to 3 while the pause menu is open, short of level1's 6.
            GameManager.archive.AddPhyPower(3 - GameManager.archive.GetPhyPower());
            GameRun.Click("SetRestartBtt");
            Assert.True(Shown("UseDiamondRoot"));
            GameRun.Click("UseDiamondOK");
            GameRun.FramesUntil(() => FBattleManager.instance != battle && FBattleManager.instance != null);

            Assert.Equal(0, GameManager.archive.GetPhyPower());
            // The 3 missing points are bought at diamondCostPerPhyPower each, rounded up, from the
            // starting 100.
            Assert.Equal(100 - Mathf.CeilToInt(3 * GameInitConfigUtil.config.diamondCostPerPhyPower), GameManager.archive.GetDiamond());
            // Time scale is back to 1 after a restart from the pause menu.
            Assert.Equal(1f, Time.timeScale);
            Assert.Empty(PlayerLoop.exceptions);
        }

        [Fact]
        public void PauseAndTheBagHoldTheBattleUntilClosed()
        {
            Fight("level1");
            GameRun.Click("SetBtt");
            PlayerLoop.Frames(10);
            // Pausing stops game time through a time scale of 0.
            Assert.Equal(FBattleState.Pause, FBattleManager.instance.state);
            Assert.Equal(0f, Time.timeScale);
            GameRun.Click("SetResumeBtt");
            Assert.Equal(FBattleState.Running, FBattleManager.instance.state);
            Assert.Equal(1f, Time.timeScale);

            // The bag button toggles the battle between OptBag and Running.
            GameRun.Click("BagBtt");
            Assert.Equal(FBattleState.OptBag, FBattleManager.instance.state);
            Assert.True(Shown("BagPanel"));
            GameRun.Click("BagBtt");
            Assert.Equal(FBattleState.Running, FBattleManager.instance.state);

            GameRun.Click("SetBtt");
            PlayerLoop.Frames(10);
            GameRun.Click("SetMainMenuBtt");
            GameRun.FramesUntil(() => Application.loadedLevelName == "main");
            // Leaving for the main menu from the pause menu restores time scale 1.
            Assert.Equal(1f, Time.timeScale);
            Assert.Empty(PlayerLoop.exceptions);
        }
        // an arena fight, recorded, kept on the device when the player asks for its replay, replayed to the same end
        [Fact]
        public void ArenaFightIsKeptLocallyAndItsReplayEndsAsItDid()
        {
            // The Online instance is disposed when the test ends, whatever the result.
            using (Online online = new Online())
            {
                online.ToMain("Hero", "alice");
                // A rival account with two heroes is set up for the match.
                online.Rival("bob", "Bob", "Avalon,Crow");
                GameRun.Click("ArenaBtt");
                GameRun.Click("BattleHerosBtt");
                // Only active buttons are considered, and Crow is picked as the arena hero.
                Click(Object.FindObjectsOfType<MainUIBattleHeroBtt>().First(b => b.gameObject.activeInHierarchy && b.hero.heroName == "Crow"));
                GameRun.Click("BattleHerosCloseBtt");
                GameRun.Click("BattleMatchBtt");
                GameRun.FramesUntil(() => Shown("MatchRecord1"));
                GameRun.Click("MatchRecord1SelectBtt");
                GameRun.Click("ComfirmOK");
                // Any status from Win upward is taken as a finished fight.
                GameRun.FramesUntil(() => BattleNetGameManager.instance != null && BattleNetGameManager.instance.status >= BattleNetGameStatus.Win, 3000);
                BattleNetGameManager fight = BattleNetGameManager.instance;
                BattleNetGameStatus result = fight.status;
                // The result and each side's standing are kept, so the replay can be compared with
                // them.
                List<string> challengers = Standing(fight.challengerHeros);
                List<string> defenders = Standing(fight.defenderHeros);
                GameRun.FramesUntil(() => Shown("BattleResultReplayBtt"));

                GameRun.Click("BattleResultReplayBtt");
                // The replay's recording is read back from PlayerPrefs under a key prefixed with
                // the username. It must match the recording in memory in record count and result.
                GameVedioData kept = (GameVedioData)JsonUtil.DeserializeObject(PlayerPrefs.GetString(WWWNetwork.username + "_local_LocalVedioData"), typeof(GameVedioData));
                Assert.Equal(GameVedioManager.vedioData.records.Count, kept.records.Count);
                Assert.Equal(GameVedioManager.vedioData.result, kept.result);
                // A new fight manager marks the start of the replay.
                GameRun.FramesUntil(() => BattleNetGameManager.instance != fight && BattleNetGameManager.instance != null);
                Assert.Equal(GameVedioMode.rePlay, GameVedioManager.instance.mode);
                GameRun.FramesUntil(() => BattleNetGameManager.instance.status >= BattleNetGameStatus.Win, 3000);

                // The replay must end with the same status, and every hero must end with the same
                // whole-point health and state.
                Assert.Equal(result, BattleNetGameManager.instance.status);
                Assert.Equal(challengers, Standing(BattleNetGameManager.instance.challengerHeros));
                Assert.Equal(defenders, Standing(BattleNetGameManager.instance.defenderHeros));
                GameRun.FramesUntil(() => Shown("ReplayResult"));
                // The result logo shown matches the recorded status.
                Assert.True(Shown(result == BattleNetGameStatus.Win ? "ChallengerWinLogo" : result == BattleNetGameStatus.Fail ? "ChallengerFailLogo" : "ChallengerDrawLogo"));
                Assert.Empty(PlayerLoop.exceptions);
            }
        }
    }
}
