/*
 * Exercises combat rules in a live battle. Each test enters the main menu through
 * GameRun.EnterMain and may first edit the archive's heroes. Battle then loads level1 in
 * single-battle mode and steps PlayerLoop frames until the battle manager reports Running. The
 * helpers fetch spawned heroes, instantiate hostile enemies, swap in skills and rune buffs, and
 * advance game time at 30 frames a second. From the moment the battle runs, every HurtData raised
 * through HurtManager's OnDoHurtDataEvent is collected in hurts, and the tests check derived
 * stats, damage formulas and buff lifecycles against these records.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The combat rules in the battle of level1, entered as the mission flow enters it.
    public class CombatTests : System.IDisposable
    {
        /// <summary>
        /// Filled only once Battle subscribes, so hurts dealt before the battle reached Running are
        /// not in it. xUnit builds a new instance of the class for each test, so the list starts
        /// empty every time.
        /// </summary>
        private readonly List<HurtData> hurts = new List<HurtData>();

        // what the game's code threw during the test
        public void Dispose()
        {
            // xUnit calls Dispose after each test, so an exception the game loop caught and
            // recorded still fails a test whose assertions all passed.
            Assert.Empty(PlayerLoop.exceptions);
        }

        // GameRun.EnterMain() first; then these heroes of the archive go into level1 until the battle runs
        private void Battle(params string[] heroes)
        {
            // A new list replaces whatever an earlier setup left, so the alliance holds only the
            // heroes named here, in the order given.
            GameManager.allianceHeros = new List<HeroEntity>();
            foreach (string name in heroes)
            {
                // The entity comes from the archive, so edits a test makes to it before calling
                // Battle (level, stars, worn items) are what the battle starts from.
                GameManager.allianceHeros.Add(GameManager.archive.GetHero(name));
            }
            // The alliance starts with an empty player-skill list.
            GameManager.allianceSkills = new List<PlayerSkillEntity>();
            GameManager.gameMode = GameMode.SingleBattle;
            GameManager.instance.LoadLevelByName("level1");
            // The limit is 900 frames, 30 s at the rate Seconds assumes. The scene-name test comes
            // first, and && short-circuits, so FBattleManager.instance is only read once level1 is
            // the loaded level.
            GameRun.FramesUntil(() => Application.loadedLevelName == "level1" && FBattleManager.instance.state == FBattleState.Running, 900);
            // Subscribing after the wait means hurts records only what happens from Running
            // onward. The handler stays attached for the rest of the test.
            HurtManager.instance.OnDoHurtDataEvent += hurts.Add;
        }

        private static BaseCharactor Hero(string name)
        {
            // List.Find returns null when no spawned hero has that name, for example one that was
            // not passed to Battle.
            return FBattleManager.instance.heros.Find(h => h.charactorName == name);
        }

        // placed as MapWaveManager places a wave's enemy
        private static BaseCharactor Enemy(string name, Vector3 pos)
        {
            // Instantiate places the clone at pos. The Tribe camp puts it on the other side from
            // the heroes, and enableCharactor switches it on.
            BaseCharactor cha = Object.Instantiate(HeroResourceManager.GetHero(name), pos, Quaternion.identity);
            cha.camp = CampType.Tribe;
            cha.enableCharactor = true;
            // Steps one frame so the new character's Unity start-up runs before the test reads its
            // properties.
            PlayerLoop.Frame();
            return cha;
        }

        // a skill definition as SkillResourceManager gives it, learnt at level 1 in the character's first slot
        private static T Learn<T>(BaseCharactor cha, string skillName) where T : ABaseSkill
        {
            // The prefab is cloned so that setting the level does not alter the shared resource.
            // Slot 0 is the slot the skill tests later read through skillManager.skills[0].
            ABaseSkill skill = Object.Instantiate(SkillResourceManager.GetSkill(skillName));
            skill.level = 1;
            cha.skillManager.SetSkill(0, skill);
            // The cast throws InvalidCastException if the loaded skill is not a T.
            return (T)skill;
        }

        private static void Seconds(float s)
        {
            // Truncates to whole frames at 30 a second: 2.2 s gives 66 frames, 1.1 s gives 33 and
            // 3.2 s gives 96.
            PlayerLoop.Frames((int)(s * 30));
        }

        // an item of that rarity worn by the archive's hero, as the hero panel puts it on
        private static void Wear(string heroName, string itemName, RarityType rarity)
        {
            BaseItem item = ItemResourceManager.GetItem(itemName);
            // Builds an entity of the requested rarity from the item's itemDrop and adds it to the
            // archive hero under the item's type. It must run before Battle so that the spawned
            // hero wears it.
            GameManager.archive.GetHero(heroName).AddItem(ItemDropUtil.GetDropItemEntity(item.itemDrop, rarity), item.type);
        }

        private static BaseBuff RuneBuff()
        {
            // Resources.Load returns the prefab asset itself, so the buff component is cloned to
            // give each call an independent buff that the test can retime. In
            // BuffsStackToTheirLimitReplaceByNameAndClear, each copy adds 10 attack power.
            return Object.Instantiate(Resources.Load<GameObject>("Runes/PowerRune").transform.Find("PowerRuneBuff").GetComponent<BaseBuff>());
        }

        [Fact]
        public void HeroStatsComeFromLevelStarsSkillsAndItems()
        {
            GameRun.EnterMain();
            HeroEntity entity = GameManager.archive.GetHero("Avalon");
            entity.level = 5;
            entity.starCount = 1;
            // Raises the hero's second skill to level 1; the bonus counted below comes from it.
            entity.skills[1].level = 1;
            Wear("Avalon", "WoodenShield", RarityType.Common);
            Battle("Avalon");
            CharactorProperty p = Hero("Avalon").property;

            // starAdds[0] 0.1 scales base and growth: 20*1.1 + 2.6*1.1*5
            Assert.Equal(36.3f, p.strength, 3);
            // Attack power is a flat 18 plus strength, so 54.3 with the strength above.
            Assert.Equal(18 + p.strength, p.attackPower, 3);
            // AvalonGuard level 1: health +80, armour +2; a common wooden shield: armour 3-5, health 20-30;
            // 19 health a point of strength, 0.14 armour and 1% attack speed a point of agility
            Assert.InRange(p.maxHealth - (200 + 80 + p.strength * 19), 20, 30);
            // What remains after the fixed armour and the agility share must be the shield's
            // rolled armour.
            Assert.InRange(p.armor - (2 + 2 + p.agility * 0.14f), 3, 5);
            Assert.Equal(100 + p.agility, p.attackSpeedPercent, 3);
            // Crit chance 5 and crit damage 150 percent. The other tests' 1.5 crit factor matches
            // the 150 here.
            Assert.Equal(5, p.crit);
            Assert.Equal(150, p.critAttackPercent);
        }

        [Fact]
        public void HitsMeetTheArmourCurveAndCritsMultiplyThem()
        {
            GameRun.EnterMain();
            Battle("Avalon");
            BaseCharactor avalon = Hero("Avalon");
            BaseCharactor chief = Enemy("GoblinChief", new Vector3(-8, -3, 0));
            // With the wave at zero, the expected damage can be computed exactly from attackPower
            // instead of a range.
            avalon.property.attackPowerWave = 0;

            float armor = chief.property.armor;
            // Example: armour 5 gives 0.3 / 1.3 ≈ 0.2308, so hits keep about 76.9 percent.
            float reduce = armor * 0.06f / (1 + armor * 0.06f);
            Assert.Equal(reduce, chief.property.phyDamageReduce, 5);
            // A crit is forced here, while CreateNormalHurtData below rolls for one, so that
            // expectation reads hit.crit.
            HurtData crit = CharactorUtil.CreateCritHurtData(avalon, chief);
            Assert.True(crit.crit);
            // Compares whole numbers. Attack 40 against a 0.2308 reduction gives 40 × 1.5 × 0.7692
            // = 46.15, so 46.
            Assert.Equal((int)(avalon.property.attackPower * 1.5f * (1 - reduce)), (int)crit.point);
            HurtData hit = CharactorUtil.CreateNormalHurtData(avalon, chief);
            Assert.Equal((int)(avalon.property.attackPower * (hit.crit ? 1.5f : 1f) * (1 - reduce)), (int)hit.point);

            // below zero armour raises damage: -(1 - 0.94^5) at -5, floored at -20
            Assert.Equal(-(1 - Mathf.Pow(0.94f, 5)), CharactorUtil.CalculatePhyDamageReduce(-5), 5);
            // Any armour below -20 gives the same reduction as -20.
            Assert.Equal(CharactorUtil.CalculatePhyDamageReduce(-20), CharactorUtil.CalculatePhyDamageReduce(-50), 5);
            Assert.Equal(0.375f, CharactorUtil.CalculateMagicReduce(10), 5);

            float hp = chief.property.currentHealth;
            CharactorUtil.Hurt(crit);
            // Hurt takes the whole part of point off the target's current health.
            Assert.Equal(hp - (int)crit.point, chief.property.currentHealth, 3);
        }

        [Fact]
        public void DodgedNormalAttacksDealNothingButSureHitsAndSkillsLand()
        {
            GameRun.EnterMain();
            Battle("Crow");
            BaseCharactor crow = Hero("Crow");
            BaseCharactor goblin = Enemy("Goblin", new Vector3(-8, -3, 0));
            // A dodge of 100 makes the plain normal attack miss without depending on a random
            // roll. RefreshFiled is called before any hurt is built.
            crow.property.basePhyDodge = 100;
            crow.property.RefreshFiled();
            float hp = crow.property.currentHealth;

            HurtData dodged = CharactorUtil.CreateNormalHurtData(goblin, crow);
            CharactorUtil.Hurt(dodged);
            Assert.True(dodged.miss);
            Assert.Equal(hp, crow.property.currentHealth, 2);

            // sureHit marks a normal attack that cannot be dodged, while the ChaSkill hurt below
            // lands without that flag. Both are built by hand, so CalculateHurtData is called
            // before Hurt.
            HurtData sure = new HurtData { from = goblin, to = crow, point = 20, hurtType = HurtType.PhysicsDamage, fromType = HurtFromType.NormalAttack, sureHit = true };
            CharactorUtil.Hurt(CharactorUtil.CalculateHurtData(sure));
            HurtData skill = new HurtData { from = goblin, to = crow, point = 20, hurtType = HurtType.PhysicsDamage, fromType = HurtFromType.ChaSkill };
            CharactorUtil.Hurt(CharactorUtil.CalculateHurtData(skill));
            Assert.False(sure.miss || skill.miss);
            // Both hurts land, so health drops by the truncated points of each in turn.
            Assert.Equal(hp - (int)sure.point - (int)skill.point, crow.property.currentHealth, 2);
        }

        [Fact]
        public void NormalHitsStealLifeForTheAttacker()
        {
            GameRun.EnterMain();
            Battle("Avalon");
            BaseCharactor avalon = Hero("Avalon");
            BaseCharactor goblin = Enemy("Goblin", new Vector3(-8, -3, 0));
            BaseBuff buff = RuneBuff();
            buff.timeLength = 10;
            // The buff's PropertyEntity adds straight into the character's property, as the next
            // assertion checks.
            buff.property = new PropertyEntity { vampiricByAttack = 50 };
            avalon.buffManager.AddBuff(buff);
            Assert.Equal(50, avalon.property.vampiricByAttack);
            // Setting health well below max keeps the heal from being capped.
            avalon.property.currentHealth = 100;

            HurtData hit = CharactorUtil.CreateNormalHurtData(avalon, goblin);

            // CreateNormalHurtData alone heals the attacker by the truncated half of the point: a
            // 47-point hit heals 23.
            Assert.Equal(100 + (int)(hit.point / 2), avalon.property.currentHealth, 2);
        }

        [Fact]
        public void BuffsStackToTheirLimitReplaceByNameAndClear()
        {
            GameRun.EnterMain();
            Battle("Avalon");
            BaseCharactor avalon = Hero("Avalon");
            float attack = avalon.property.attackPower;
            // Each rune buff lasts 2 s and allows two stacked copies. The flag chooses between
            // stacking and replacing by name.
            System.Func<bool, BaseBuff> add = stacking =>
            {
                BaseBuff b = RuneBuff();
                b.timeLength = 2;
                b.superposition = stacking;
                b.maxSuperpositionCount = 2;
                avalon.buffManager.AddBuff(b);
                return b;
            };

            add(true);
            add(true);
            add(true);
            // The third stacking add goes over the limit of two, so two copies remain and attack
            // rises by 20.
            Assert.Equal(2, avalon.buffManager.buffs.Count);
            Assert.Equal(attack + 20, avalon.property.attackPower, 3);

            BaseBuff last = add(false);
            // A non-stacking buff with the same name replaces both stacked copies, leaving only
            // the newest.
            Assert.Equal(new[] { last }, avalon.buffManager.buffs);
            Assert.Equal(attack + 10, avalon.property.attackPower, 3);
            // 66 frames, past the 2 s length, so the buff is gone and its attack bonus with it.
            Seconds(2.2f);
            Assert.Empty(avalon.buffManager.buffs);
            Assert.Equal(attack, avalon.property.attackPower, 3);

            // The stun buff is cloned from AvalonBash's stunBuffPre so it is a real debuff. A rune
            // is then added beside it.
            BaseBuff stun = Object.Instantiate(SkillResourceManager.GetSkill("AvalonBash").GetComponent<StunCurrentTargetSkill>().stunBuffPre);
            stun.timeLength = 5;
            avalon.buffManager.AddBuff(stun);
            add(false);
            Assert.False(avalon.controllable);
            avalon.buffManager.ClearDebuff();
            // One frame passes before the check, letting the removal take effect.
            PlayerLoop.Frame();
            Assert.Equal("PowerRune", Assert.Single(avalon.buffManager.buffs).buffName);
            Assert.True(avalon.controllable);

            avalon.invincible = true;
            // Replacement by name keeps the list at a single rune while invincible.
            add(false);
            PlayerLoop.Frame();
            Assert.Single(avalon.buffManager.buffs);
            avalon.invincible = false;
            // Death clears every buff, the rune included.
            avalon.controller.Die();
            Assert.Empty(avalon.buffManager.buffs);
        }

        [Fact]
        public void HeroSkillsCastOnTheirCooldownAndDealDamage()
        {
            GameRun.EnterMain();
            Battle("Avalon");
            BaseCharactor avalon = Hero("Avalon");
            ACDChaSkill bash = (ACDChaSkill)avalon.skillManager.skills[0];
            List<float> casts = new List<float>();
            // Records the game time each time a hurt from this exact skill instance is raised.
            HurtManager.instance.OnDoHurtDataEvent += hd => { if (hd.skill == bash) casts.Add(Time.time); };

            // Waits for two casts within 1800 frames, 60 s of game time.
            GameRun.FramesUntil(() => casts.Count == 2, 1800);

            Assert.Equal(2, casts.Count);
            Assert.True(casts[1] - casts[0] >= 6, "AvalonBash's cool-down is 6 s");
            HurtData hd = hurts.FindLast(h => h.skill == bash);
            // The bash deals a flat 60 before the crit factor and the target's physical reduction.
            float expected = 60 * (hd.crit ? 1.5f : 1f) * (1 - hd.to.property.phyDamageReduce);
            Assert.Equal((int)expected, (int)hd.point);
        }

        [Fact]
        public void FrostFreezesItsTargetWithMagicDamage()
        {
            GameRun.EnterMain();
            // Unlocks Rachel in the archive before she is put into the battle.
            GameManager.archive.GetHero("Rachel").locked = false;
            Battle("Rachel");
            BaseCharactor rachel = Hero("Rachel");
            ABaseSkill frost = rachel.skillManager.skills[0];

            // The first hurt raised by her slot-0 skill marks the cast.
            GameRun.FramesUntil(() => hurts.Exists(h => h.skill == frost), 900);

            HurtData hd = hurts.Find(h => h.skill == frost);
            BaseCharactor target = hd.to;
            Assert.NotNull(target.buffManager.GetBuffByName("Frozen"));
            Assert.False(target.controllable);
            // 50 plus 1.5 times magic power, then crit and the target's magic reduction.
            float expected = (50 + 1.5f * rachel.property.magicPower) * (hd.crit ? 1.5f : 1f) * (1 - target.property.magicDamageReduce);
            Assert.Equal((int)expected, (int)hd.point);
            // 36 frames, after which Frozen has ended. The target may have died in the meantime,
            // which the last check accepts.
            Seconds(1.2f);
            Assert.Null(target.buffManager.GetBuffByName("Frozen"));
            Assert.True(target.controllable || target.dead);
        }

        [Fact]
        public void HealSkillCuresAWoundedAlly()
        {
            GameRun.EnterMain();
            Battle("Avalon");
            BaseCharactor avalon = Hero("Avalon");
            Learn<SingleCureSkill>(avalon, "Mend");
            // At 100 health Avalon is the wounded ally the heal goes to.
            avalon.property.currentHealth = 100;

            // Waits up to 150 frames, 5 s.
            GameRun.FramesUntil(() => avalon.property.currentHealth > 150, 150);

            // level 1 heals 60 plus magic power
            Assert.InRange(avalon.property.currentHealth, 160 + avalon.property.magicPower, 165 + avalon.property.magicPower);
            Assert.NotNull(avalon.buffManager.GetBuffByName("Cure"));
        }

        [Fact]
        public void StompSlowsTheEnemiesAround()
        {
            GameRun.EnterMain();
            Battle("Avalon");
            BaseCharactor avalon = Hero("Avalon");
            Learn<EllipseBuffCDSkill>(avalon, "WarStomp");
            // 0.8 units to the side, close enough for the stomp to reach.
            BaseCharactor goblin = Enemy("Goblin", avalon.transform.position + new Vector3(0.8f, 0, 0));

            GameRun.FramesUntil(() => goblin.buffManager.GetBuffByName("Slow") != null, 150);
            // One more frame after the Slow buff appears, before the stats are read.
            PlayerLoop.Frame();

            Assert.Equal(goblin.property.baseMoveSpeed / 2, goblin.property.moveSpeed, 3);
            Assert.Equal(50, goblin.property.attackSpeedPercent, 3);
            // 96 frames. After the slow ends, move speed is back at its base.
            Seconds(3.2f);
            Assert.Null(goblin.buffManager.GetBuffByName("Slow"));
            Assert.Equal(goblin.property.baseMoveSpeed, goblin.property.moveSpeed, 3);
        }

        [Fact]
        public void ChiefCallsGoblinsToItsSide()
        {
            GameRun.EnterMain();
            Battle("Avalon");
            BaseCharactor avalon = Hero("Avalon");
            // The chief is placed 1.5 units from Avalon, where the fight reaches it.
            BaseCharactor chief = Enemy("GoblinChief", avalon.transform.position + new Vector3(1.5f, 0, 0));
            // The current wave's character list, where called units are added.
            List<BaseCharactor> wave = FBattleManager.instance.waveManager.currentMapWave.allChas;

            // c != null uses Unity's null check, so destroyed wave entries are skipped. Waits up
            // to 300 frames.
            GameRun.FramesUntil(() => wave.FindAll(c => c != null && c.isCallUnit).Count == 2, 300);

            List<BaseCharactor> called = wave.FindAll(c => c != null && c.isCallUnit);
            Assert.Equal(2, called.Count);
            Assert.All(called, c => Assert.True(c.charactorName == "Goblin" && c.camp == CampType.Tribe && c.enableCharactor));
            Assert.All(called, c => Assert.InRange(Vector2.Distance(c.transform.position, chief.transform.position), 0, 1.5f));
        }

        [Fact]
        public void ShieldSoaksDamageUntilItBreaks()
        {
            GameRun.EnterMain();
            Battle("Avalon");
            BaseCharactor avalon = Hero("Avalon");
            MagicShieldSkill shield = Learn<MagicShieldSkill>(avalon, "ManaShield");
            BaseCharactor goblin = Enemy("Goblin", new Vector3(-8, -3, 0));
            // Waits up to 150 frames for the shield to come up before health is read.
            GameRun.FramesUntil(() => shield.isActive, 150);
            float hp = avalon.property.currentHealth;
            // Holy damage from a skill, with no dodge or crit set by hand.
            System.Action<int> holy = point => CharactorUtil.Hurt(CharactorUtil.CalculateHurtData(new HurtData { from = goblin, to = avalon, point = point, hurtType = HurtType.HolyDamage, fromType = HurtFromType.ChaSkill }));

            // The first 50 is fully absorbed.
            holy(50);
            Assert.Equal(hp, avalon.property.currentHealth, 2);
            holy(50);

            // The second 50 lets 20 through, so the shield absorbed 80 in all before breaking.
            Assert.Equal(hp - 20, avalon.property.currentHealth, 2);
            Assert.False(shield.isActive);
        }

        [Fact]
        public void AuraRaisesAlliesWhileItsBearerLives()
        {
            GameRun.EnterMain();
            Battle("Avalon", "Crow");
            BaseCharactor avalon = Hero("Avalon");
            BaseCharactor crow = Hero("Crow");
            BaseCharactor goblin = Enemy("Goblin", new Vector3(-8, -3, 0));
            float crowAttack = crow.property.attackPower;
            float goblinAttack = goblin.property.attackPower;

            Learn<PropertyAuraSkill>(avalon, "WarCry");
            // WarCry adds 8 attack to an ally while the goblin on the other side is unchanged.
            Assert.Equal(crowAttack + 8, crow.property.attackPower, 3);
            Assert.Equal(goblinAttack, goblin.property.attackPower, 3);

            // The bearer's death removes the bonus.
            avalon.controller.Die();
            Assert.Equal(crowAttack, crow.property.attackPower, 3);
        }

        [Fact]
        public void WindKnocksUpAndStuns()
        {
            GameRun.EnterMain();
            Battle("Avalon");
            BaseCharactor avalon = Hero("Avalon");
            Learn<GaussWindSkill>(avalon, "WindBlast");
            BaseCharactor goblin = Enemy("Goblin", avalon.transform.position + new Vector3(0.8f, 0, 0));
            float highest = 0;

            // The rise is brief, so the lambda keeps the highest body-root height seen over the
            // frames instead of sampling once.
            GameRun.FramesUntil(() => (highest = Mathf.Max(highest, goblin.bodyAniRoot.localPosition.y)) > 0.3f, 150);

            Assert.True(highest > 0.3f, "knocked up");
            Assert.NotNull(goblin.buffManager.GetBuffByName("Stun"));
            Assert.Contains(hurts, h => h.to == goblin && h.skill is GaussWindSkill);
            Seconds(1.2f);
            // 36 frames later the body root is back on the ground.
            Assert.Equal(0, goblin.bodyAniRoot.localPosition.y);
        }

        [Fact]
        public void PhoenixPendantRevivesFromALethalBlow()
        {
            GameRun.EnterMain();
            Wear("Avalon", "PhoenixPendant", RarityType.Legend);
            Battle("Avalon");
            BaseCharactor avalon = Hero("Avalon");
            BaseCharactor goblin = Enemy("Goblin", new Vector3(-8, -3, 0));
            // Holy damage of current health plus 100 kills from any health.
            System.Action lethal = () => CharactorUtil.Hurt(CharactorUtil.CalculateHurtData(new HurtData { from = goblin, to = avalon, point = avalon.property.currentHealth + 100, hurtType = HurtType.HolyDamage, fromType = HurtFromType.ChaSkill }));

            lethal();
            Assert.True(avalon.dead && avalon.reborning);
            // 120 frames. The revival restores full health and leaves the battle running.
            Seconds(4);
            Assert.False(avalon.dead || avalon.reborning);
            Assert.Equal(avalon.property.maxHealth, avalon.property.currentHealth, 2);
            Assert.Equal(FBattleState.Running, FBattleManager.instance.state);

            lethal();
            // The second lethal blow does not revive, so the pendant works only once.
            Assert.True(avalon.dead && !avalon.reborning);
        }

        [Fact]
        public void LegendItemEffectsBurnOnHitsAndBlockHits()
        {
            GameRun.EnterMain();
            Wear("Avalon", "SteelSword", RarityType.Legend);
            Wear("Avalon", "WoodenShield", RarityType.Legend);
            Battle("Avalon");
            BaseCharactor avalon = Hero("Avalon");
            BaseCharactor chief = Enemy("GoblinChief", new Vector3(-8, -3, 0));
            // With the wave at zero, unblocked non-crit hits are all the same size.
            chief.property.attackPowerWave = 0;
            List<HurtData> taken = new List<HurtData>();

            // Builds 40 of the chief's hits on Avalon and keeps the non-crits, so the shield's
            // block is the only thing that changes their size.
            for (int i = 0; i < 40; i++)
            {
                HurtData hd = CharactorUtil.CreateNormalHurtData(chief, avalon);
                if (!hd.crit)
                {
                    taken.Add(hd);
                }
            }
            // Hits until a hurt carrying an effect lands on the chief, at most 40 times. Restoring
            // health keeps the chief alive, and 33 frames pass between hits.
            for (int i = 0; i < 40 && !hurts.Exists(h => h.effect != null && h.to == chief); i++)
            {
                CharactorUtil.Hurt(CharactorUtil.CreateNormalHurtData(avalon, chief));
                chief.property.currentHealth = chief.property.maxHealth;
                Seconds(1.1f);
            }

            HurtData burn = hurts.Find(h => h.effect != null && h.effect.effectName == "burn" && h.to == chief);
            Assert.NotNull(burn);
            Assert.Equal(HurtType.MagicDamage, burn.hurtType);
            // The largest non-crit is taken as the unblocked amount.
            float full = taken.ConvertAll(h => h.point).Max();
            List<HurtData> blocked = taken.FindAll(h => h.point < full);
            Assert.NotEmpty(blocked);
            // the block takes 30% off, less what is lost to whole numbers
            Assert.All(blocked, h => Assert.InRange(h.point, full * 0.7f - 1, full * 0.8f));
        }

        [Fact]
        public void HeroesWalkTheGridToTheirTargetsAndStrikeThroughTheirClips()
        {
            GameRun.EnterMain();
            GameManager.archive.GetHero("Rachel").locked = false;
            Battle("Avalon", "Rachel");
            BaseCharactor avalon = Hero("Avalon");
            BaseCharactor rachel = Hero("Rachel");
            Dictionary<HurtData, float> distance = new Dictionary<HurtData, float>();
            // Stores the distance at the moment each hurt is raised, keyed by the HurtData
            // instance. Hurts with no source are skipped.
            HurtManager.instance.OnDoHurtDataEvent += hd => { if (hd.from != null) distance[hd] = Vector2.Distance(hd.from.transform.position, hd.to.transform.position); };
            Vector3 start = avalon.transform.position;

            // Waits up to 900 frames until each hero has landed a normal attack.
            GameRun.FramesUntil(() => hurts.Exists(h => h.from == avalon && h.fromType == HurtFromType.NormalAttack) && hurts.Exists(h => h.from == rachel && h.fromType == HurtFromType.NormalAttack), 900);

            HurtData melee = hurts.Find(h => h.from == avalon && h.fromType == HurtFromType.NormalAttack);
            HurtData shot = hurts.Find(h => h.from == rachel && h.fromType == HurtFromType.NormalAttack);
            Assert.True(Vector2.Distance(start, avalon.transform.position) > 1, "Avalon walked to his target");
            // Avalon ends on a walkable node of the map grid.
            Assert.True(Syrivel.plugins.MapGridFactory.instance.GetNode(avalon.transform.position).walkable);
            Assert.True(CharactorUtil.InAttackArea(avalon, melee.to, false));
            Assert.Equal("Goblin", melee.to.charactorName);
            // Rachel's shot travels at least 1.5 units and no more than her attack radius plus
            // 0.5.
            Assert.InRange(distance[shot], 1.5f, rachel.property.attackRadius + 0.5f);
            Assert.Equal(HurtType.MagicDamage, shot.hurtType);
        }
    }
}
