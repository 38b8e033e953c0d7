/*
 * Static helpers for combat and hero setup. The Create*HurtData methods build a HurtData from the
 * attacker's attack power and hand it to CalculateHurtData, which runs a fixed pipeline: a crit
 * roll and the begin-attack event, then a dodge roll, then aura, damage-type reduction and skill
 * and item wraps for the attacker and then the defender. After that come percentage bonus and
 * reduction, truncation to an integer with a floor of 1, battle statistics, property wraps, and
 * finally the attacker's after-attack event followed by the target's get-hurt event. Hurt forwards
 * a finished HurtData to HurtManager. The rest are range and facing checks, hero initialization
 * from a saved HeroEntity, level and star costs read from GameInitConfigUtil.config, and the armor
 * and resistance curves.
 */
using Syrivel.plugins;
using UnityEngine;

public static class CharactorUtil
{
    public static void Hurt(HurtData hd)
    {
        // A HurtData without a target is dropped here, so HurtManager is only ever given one with
        // a non-null to.
        if (hd.to != null)
        {
            HurtManager.instance.Hurt(hd);
        }
    }

    public static HurtData CreateCritHurtData(BaseCharactor from, BaseCharactor to)
    {
        return CreateCritHurtData(from, to, null);
    }
    public static HurtData CreateCritHurtData(BaseCharactor from, BaseCharactor to, string msg)
    {
        HurtData hd = new HurtData();
        hd.msg = msg;
        hd.from = from;
        hd.to = to;
        // The float Random.Range includes both ends, so attackPower 50 with wave 5 gives 45 to 55.
        // The next line floors the value at 1, so a large wave never yields zero or negative
        // damage.
        hd.point = from.property.attackPower + UnityEngine.Random.Range(-from.property.attackPowerWave, from.property.attackPowerWave);
        hd.point = hd.point < 1f ? 1f : hd.point;
        // The crit multiplier is applied before CalculateHurtData. Because crit is set to true
        // just below, its own crit roll is skipped and the multiplier is not applied twice. For
        // example, 50 with critAttackPercent 200 becomes 100.
        hd.point *= from.property.critAttackPercent / 100f;
        hd.crit = true;
        // Marking the damage as a normal attack makes it subject to the dodge roll in
        // CalculateHurtData.
        hd.fromType = HurtFromType.NormalAttack;

        if (from.normalAttackIsMagic)
        {
            hd.hurtType = HurtType.MagicDamage;
        }
        else
        {
            hd.hurtType = HurtType.PhysicsDamage;
        }

        CalculateHurtData(hd);
        return hd;
    }
    public static HurtData CreateNormalHurtData(BaseCharactor from, BaseCharactor to)
    {
        return CreateNormalHurtData(from, to, null);
    }
    public static HurtData CreateNormalHurtData(BaseCharactor from, BaseCharactor to, string msg)
    {
        HurtData hd = new HurtData();
        hd.msg = msg;
        hd.from = from;
        hd.to = to;
        hd.point = from.property.attackPower + UnityEngine.Random.Range(-from.property.attackPowerWave, from.property.attackPowerWave);
        hd.point = hd.point < 1f ? 1f : hd.point;
        hd.fromType = HurtFromType.NormalAttack;
        // Only the normal variant sets showBloodEXF; the crit variant leaves it at its default.
        hd.showBloodEXF = true;
        if (from.normalAttackIsMagic)
        {
            hd.hurtType = HurtType.MagicDamage;
        }
        else
        {
            hd.hurtType = HurtType.PhysicsDamage;
        }

        // Unlike the crit variant, this result can still become a crit through the crit-rate roll
        // in CalculateHurtData.
        CalculateHurtData(hd);
        return hd;
    }

    /// <summary>
    /// 计算伤害数据，结果有可能为空
    /// </summary>
    public static HurtData CalculateHurtData(HurtData hd)
    {
        // With no target the data is returned untouched: no reductions, statistics or events
        // happen.
        if (hd.to == null) return hd;
        if (hd.from != null)
        {
            //还没有暴击并且不是神圣伤害的情况下，按暴击率触发暴击
            if (!hd.crit && hd.hurtType != HurtType.HolyDamage && UnityEngine.Random.Range(0f, 100f) < hd.from.property.crit)
            {
                // For example, point 40 with critAttackPercent 150 becomes 60. Holy damage and
                // already-critical data never pass through this.
                hd.point *= hd.from.property.critAttackPercent / 100f;
                hd.crit = true;
            }

            // The begin-attack event fires after the crit decision but before dodge and every
            // reduction, so listeners see the unreduced point.
            hd.from.TriggerBeginAttackEvent(hd);
        }

        //闪避判断，还没有开启无视闪避的情况下
        if (hd.fromType == HurtFromType.NormalAttack && !hd.sureHit && Random.Range(0f, 100f) <= hd.to.property.phyDodge)
        {
            // A miss only sets the flag. The point still flows through every step below, including
            // the floor of 1 and the statistics.
            hd.miss = true;
        }

        if (hd == null) return null;
        // Aura effects adjust the data before any damage-type reduction is applied.
        ChaAuraEffectManager.instance.WrapHurtData(hd);

        if (hd.hurtType == HurtType.HolyDamage)
        {
            //noting to add
        }
        else if (hd.hurtType == HurtType.PhysicsDamage)
        {
            // phyDamageReduce is a fraction: 0.25 turns 100 into 75, and a negative value raises
            // the damage.
            hd.point = hd.point * (1 - hd.to.property.phyDamageReduce);
        }
        else if (hd.hurtType == HurtType.MagicDamage)
        {
            if (hd.from != null)
            {
                if (hd.skill != null)
                {
                    float power = hd.skill.magicPowerMultiplier * hd.from.property.magicPower;
                    hd.point += power;
                }
                else if (hd.effect != null)
                {
                    float power = hd.effect.magicPowerMultiplier * hd.from.property.magicPower;
                    hd.point += power;
                }
            }
            hd.point *= 1 - hd.to.property.magicDamageReduce;
        }
        else if (hd.hurtType == HurtType.Cure)
        {
            //noting to add
        }


        // The attacker's skills and items wrap the data first, then damageBonus is applied as a
        // percentage: 20 multiplies by 1.2. Holy damage skips the bonus but not the wraps.
        if (hd.from != null)
        {
            if (hd.from.skillManager != null && hd.from.skillManager.skills != null)
            {
                hd.from.skillManager.WrapHurtData(hd);
            }

            if (hd.from.itemManager != null && hd.from.itemManager.items != null)
            {
                hd.from.itemManager.WrapHurtData(hd);
            }


            if (hd.hurtType != HurtType.HolyDamage)
            {
                hd.point *= 1 + hd.from.property.damageBonus / 100f;
            }
        }

        // The defender's wraps run after the attacker's. damageReduction is a percentage (10
        // multiplies by 0.9) that holy damage skips, and getHurtMul is a final multiplier that
        // applies to every type, cures included.
        if (hd.to != null)
        {
            if (hd.to.skillManager != null && hd.to.skillManager.skills != null)
            {
                hd.to.skillManager.WrapHurtData(hd);
            }

            if (hd.to.itemManager != null && hd.to.itemManager.items != null)
            {
                hd.to.itemManager.WrapHurtData(hd);
            }

            if (hd.hurtType != HurtType.HolyDamage)
            {
                hd.point *= 1 - hd.to.property.damageReduction / 100f;
            }

            hd.point *= hd.to.property.getHurtMul;
        }

        // The cast truncates toward zero and the floor then lifts the result to 1: 12.9 becomes
        // 12, and 0.7 becomes 0 and then 1. So every result, misses and cures included, is at
        // least 1.
        hd.point = (int)hd.point;
        hd.point = hd.point < 1f ? 1f : hd.point;

        // Statistics are recorded only while battleData exists. They take the value at this point,
        // before the property wraps and events below, and cures are counted separately from damage
        // for both sides.
        if (GameManager.instance.battleData != null)
        {
            if (hd.from != null)
            {
                if (hd.hurtType == HurtType.Cure)
                {
                    GameManager.instance.battleData.OnOutCure(hd.from, (int)hd.point);
                }
                else
                {
                    GameManager.instance.battleData.OnOutHurt(hd.from, (int)hd.point);
                }
            }

            if (hd.to != null)
            {
                if (hd.hurtType == HurtType.Cure)
                {
                    GameManager.instance.battleData.OnGetCure(hd.to, (int)hd.point);
                }
                else
                {
                    GameManager.instance.battleData.OnGetHurt(hd.to, (int)hd.point);
                }
            }
        }

        // Property wraps run before any event. The attacker's after-attack event then fires before
        // the target's get-hurt event.
        if (hd.from != null)
        {
            hd.from.property.WrapHurtData(hd);
        }

        if (hd.to != null)
        {
            hd.to.property.WrapHurtData(hd);
        }

        if (hd.from != null)
        {
            hd.from.TriggerAfterAttackEvent(hd);
        }

        if (hd.to != null)
        {
            hd.to.TriggerGetHurtEvent(hd);
        }

        return hd;
    }
    /// <summary>
    /// 该碰撞判断需要依靠每个对象的碰撞盒 体积x大小
    /// </summary>
    /// <returns></returns>
    public static bool IsTooClose(BaseCharactor from, BaseCharactor to)
    {
        // Despite its name, speed is the sum of both body widths. Squared distances are compared,
        // so the check is true when the distance is under about 1.095 times that sum: widths 1 and
        // 1 give a threshold of about 2.19. Subtracting the positions gives a Vector3, and
        // converting it to Vector2 drops z.
        float speed = from.GetBodySize().x + to.GetBodySize().x;

        float dis = Vector2.SqrMagnitude(from.transform.position - to.transform.position);
        if (dis < speed * speed * 1.2f)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    ///用角色信息初始化
    /// </summary>
    public static void InitCharactor(BaseCharactor target, HeroEntity heroEnity)
    {
        // Progression fields are copied first and items are cleared, so slots left empty by the
        // saved data end up empty. RefreshFiled runs last so derived stats reflect the level,
        // stars and items.
        target.property.level = heroEnity.level;
        target.property.experience = heroEnity.exp;
        target.property.starCount = heroEnity.starCount;
        target.property.soulCount = heroEnity.soulcount;
        target.itemManager.ClearAll();


        target.skillManager.InstantiateSkills();

        // Skill slots are reconciled against the character's skill prefabs: the saved list is
        // repaired or extended to match. Saved entries beyond the prefab count are left untouched.
        // InitSkill reads skills[i], which InstantiateSkills has just built.
        for (int i = 0; i < target.skillManager.skillPres.Length; i++)
        {
            if (i < heroEnity.skills.Count)
            {
                // A null saved slot is filled with a level-0 entry named after the prefab, and the
                // new entry is written back into the hero data.
                if (heroEnity.skills[i] == null)
                {
                    //补足空持
                    if (target.skillManager.skillPres[i] != null)
                    {
                        SkillEntity skill = new SkillEntity();
                        skill.level = 0;
                        skill.skillName = target.skillManager.skillPres[i].skillName;
                        heroEnity.skills[i] = skill;
                        InitSkill(target.skillManager.skills[i], skill);
                    }
                }
                else if (heroEnity.skills[i] != null && target.skillManager.skills[i] != null)
                {
                    // When the saved name differs from the instantiated skill, the slot is renamed
                    // and its level reset to 0, so points from another skill never carry over.
                    if (heroEnity.skills[i] != null && heroEnity.skills[i].skillName != target.skillManager.skills[i].skillName)
                    {
                        heroEnity.skills[i].skillName = target.skillManager.skills[i].skillName;
                        heroEnity.skills[i].level = 0;
                    }
                    InitSkill(target.skillManager.skills[i], heroEnity.skills[i]);
                }
            }
            else
            {
                //如果皮肤中的技能数量比数据里的多，那么要插入新的技能
                if (target.skillManager.skillPres[i] != null)
                {
                    // Appending keeps indexes aligned, because every earlier index already exists
                    // in the saved list.
                    SkillEntity skill = new SkillEntity();
                    skill.level = 0;
                    skill.skillName = target.skillManager.skillPres[i].skillName;
                    heroEnity.skills.Add(skill);
                    InitSkill(target.skillManager.skills[i], skill);
                }
            }
        }


        // Each saved item is matched by name to a resource prefab, instantiated as a copy,
        // initialized from the saved entry and placed at the same slot index. Names with no
        // resource are skipped.
        for (int i = 0; i < heroEnity.items.Count; i++)
        {
            if (heroEnity.items[i] != null)
            {
                BaseItem ba = ItemResourceManager.GetItem(heroEnity.items[i].itemName);
                if (ba != null)
                {
                    BaseItem item = GameObject.Instantiate(ba);
                    item.Init(heroEnity.items[i]);
                    target.itemManager.SetItem(i, item);
                }
            }
        }

        target.property.RefreshFiled();
    }

    public static void InitSkill(ABaseSkill skill, SkillEntity skillEnity)
    {
        // Only the level is copied from the saved entity.
        skill.level = skillEnity.level;
    }

    /// <summary>
    /// 角色是否没有死亡等可操作状态
    /// </summary>
    public static bool IsValid(this BaseCharactor charactor)
    {
        // This is an extension method. Besides being alive and active, it also requires
        // enableCharactor; that is the one difference from IsCanGetHurt.
        if (charactor == null || charactor.dead || !charactor.enableCharactor || !charactor.gameObject.activeInHierarchy)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 角色是否还可以受伤
    /// </summary>
    public static bool IsCanGetHurt(BaseCharactor charactor)
    {
        // enableCharactor is not checked, so a disabled but live, active character can still take
        // damage.
        if (charactor == null || charactor.dead || !charactor.gameObject.activeInHierarchy)
        {
            return false;
        }
        return true;
    }

    public static bool IsFront(BaseCharactor charactor, BaseCharactor target)
    {
        // face is the sign of the facing direction. Facing left at x 5 with a target at x 3 gives
        // (3 - 5) * -1 = 2, so the result is true. Equal x always gives false.
        int face = 1;
        if (charactor.faceDirection == DirectionType.Left)
        {
            face = -1;
        }

        if ((target.transform.position.x - charactor.transform.position.x) * face > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 计算角色未分配的技能点
    /// </summary>
    public static int CalculateRestSkillPoint(HeroEntity hero)
    {
        // Each level grants one point and every skill level spends one. Level 10 with skills at
        // levels 3 and 4 leaves 3; null slots are ignored.
        int restPoint = hero.level;
        for (int i = 0; i < hero.skills.Count; i++)
        {
            if (hero.skills[i] != null)
            {
                restPoint -= hero.skills[i].level;
            }
        }

        //做一个极端数值的防错
        restPoint = restPoint < 0 ? 0 : restPoint;
        return restPoint;
    }

    /// <summary>
    /// 升级到指定等级，需要多少exp
    /// </summary>
    public static int UpLevelNeedExp(int nextLevel)
    {
        int exp = 0;
        // Any level above CHARACTOR_MAX_LEVEL needs 0 exp.
        if (nextLevel <= PropertyConst.CHARACTOR_MAX_LEVEL)
        {
            float a = 0, b = 0, c = 0;

            for (int i = 0; i < GameInitConfigUtil.config.upExpParams.Length; i++)
            {
                // The first entry whose level is at least nextLevel supplies the coefficients, so
                // entries must be in ascending level order. If none matches, a, b and c stay 0 and
                // the result is 0.
                if (nextLevel <= GameInitConfigUtil.config.upExpParams[i].level)
                {
                    a = GameInitConfigUtil.config.upExpParams[i].a;
                    b = GameInitConfigUtil.config.upExpParams[i].b;
                    c = GameInitConfigUtil.config.upExpParams[i].c;
                    break;
                }
            }

            // This is a quadratic truncated to int: a 2, b 3, c 5 at level 4 gives 32 + 12 + 5 =
            // 49.
            exp = (int)(a * nextLevel * nextLevel + b * nextLevel + c);
        }
        return exp;
    }


    /// <summary>
    /// 当前勇士升级到下一级需要多少灵魂结晶
    /// </summary>
    public static int UpStarNeedSoulCount(int currentStar)
    {
        int soulCount = 0;
        // Stars 0 to 4 index soulCounts directly; 5 or more stars cost 0.
        if (currentStar < 5)
        {
            soulCount = GameInitConfigUtil.config.soulCounts[currentStar];
        }
        return soulCount;
    }


    /// <summary>
    /// 目标角色是否在 攻击类型的可攻击范围内
    /// </summary>
    public static bool InAttackArea(BaseCharactor cha, BaseCharactor target)
    {
        // The default is the exact check, without the widened grid margin.
        return InAttackArea(cha, target, true);
    }

    /// <summary>
    /// /// 目标角色是否在 攻击类型的可攻击范围内
    /// </summary>
    /// <param name="cha"></param>
    /// <param name="target"></param>
    /// <param name="exactCheck">如果为true的话，那么会循环多加1行网格来判断</param>
    /// <returns></returns>
    public static bool InAttackArea(BaseCharactor cha, BaseCharactor target, bool exactCheck)
    {
        if (cha.attackType == AttackType.Melee)
        {
            GridNode o1 = MapGridFactory.instance.GetNode(cha.transform.position);
            GridNode o2 = MapGridFactory.instance.GetNode(target.transform.position);

            // dx is half the combined body width in grid cells, plus 1, truncated, plus 1. Widths
            // 1 and 1 with cellSize.x 0.5 give 2 / 2 / 0.5 = 2, then 3, then 4 cells. The row
            // tolerance is 1.
            int dx = (int)((cha.GetBodySize().x + target.GetBodySize().x) / 2 / MapGridFactory.instance.cellSize.x + 1) + 1;
            int dy = 1;

            // A non-exact check widens both tolerances by one cell.
            if (!exactCheck)
            {
                dx++;
                dy++;
            }

            if (Mathf.Abs(o1.x - o2.x) <= dx && Mathf.Abs(o1.y - o2.y) <= dy)
            {
                return true;
            }
        }
        else if (cha.attackType == AttackType.LongRange)
        {
            // Ranged attackers use a circle of radius attackRadius, comparing squared distances.
            // Attack types other than melee and ranged always fall through to false.
            return Vector2.SqrMagnitude(cha.transform.position - target.transform.position) <= cha.property.attackRadius * cha.property.attackRadius;
        }
        return false;
    }
    /// <summary>
    /// 该位置是否在y同侧
    /// </summary>
    public static bool InSameDirection(BaseCharactor cha, Vector2 pos)
    {
        // The result is true when pos lies on the side the character faces. Facing left at x 5, a
        // point at x 3 gives 2 > 0, which is true. Equal x gives false.
        if (cha.faceDirection == DirectionType.Left)
        {
            return cha.transform.position.x - pos.x > 0;
        }
        return cha.transform.position.x - pos.x < 0;
    }

    /// <summary>
    /// 给物理护盾值计算出减伤比例
    /// 
    /// 0及以上 ，伤害减免值=护盾值×护盾正区间权值B/(护盾正区间权值A+护盾值×护盾正区间权值B)
    /// 负数    ，伤害减免值=-（1 -护盾负区间权值A^ (-max(护盾下界，护盾值))）
    /// </summary>
    public static float CalculatePhyDamageReduce(float shiled)
    {
        float damageReduce = 0;
        // Non-negative values follow s*B/(A+s*B), which approaches 1 but never reaches it: A 100,
        // B 1 and shield 50 give 50/150 ≈ 0.33.
        if (shiled >= 0)
        {
            damageReduce = shiled * GameInitConfigUtil.config.armorPB / (GameInitConfigUtil.config.armorPA + shiled * GameInitConfigUtil.config.armorPB);
        }
        else
        {
            // Values below armorLowest are raised to it, which caps the penalty. With armorNA 0.9
            // and shield -2, 0.9^2 = 0.81 gives -0.19.
            float shiledNeed = Mathf.Max(GameInitConfigUtil.config.armorLowest, shiled);
            damageReduce = -(1 - Mathf.Pow(GameInitConfigUtil.config.armorNA, -shiledNeed));
        }
        return damageReduce;
    }

    /// <summary>
    /// 给魔法抗性计算出减免比例
    /// 0及以上 ，伤害减免值=魔法抗性值×魔法抗性正区间权值B/(魔法抗性正区间权值A+魔法抗性值×魔法抗性正区间权值B)
    /// 负数    ，伤害减免值=-（1 -魔法抗性负区间权值A^ (-max(魔法抗性下界，魔法抗性值))）
    /// </summary>
    public static float CalculateMagicReduce(float magicResistance)
    {
        float damageReduce = 0;
        // This is the same curve as the physical one, using the magic resistance config: A 100, B
        // 1 and resistance 100 give 0.5.
        if (magicResistance >= 0f)
        {
            damageReduce = magicResistance * GameInitConfigUtil.config.magicResistancePB / (GameInitConfigUtil.config.magicResistancePA + magicResistance * GameInitConfigUtil.config.magicResistancePB);
        }
        else
        {
            // Values below magicResistanceLowest are raised to it. With magicResistanceNA 0.9 and
            // -1, 0.9^1 gives -0.1.
            float shiledNeed = Mathf.Max(GameInitConfigUtil.config.magicResistanceLowest, magicResistance);
            damageReduce = -(1 - Mathf.Pow(GameInitConfigUtil.config.magicResistanceNA, -shiledNeed));
        }
        return damageReduce;
    }

}
