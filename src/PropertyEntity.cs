/*
 * Stores one character's stat block as independent float fields and offers two ways to work with
 * it. Add, Set and Get map a PropertyType to its field through a switch and change or read this
 * instance in place, which suits applying one bonus at a time. The +, - and * operators instead
 * combine whole blocks field by field into a new instance, so totals from several sources can be
 * built without touching the inputs. The class is marked Serializable so Unity can store it as
 * plain fields.
 */
using UnityEngine;
using System;

[Serializable]
public class PropertyEntity : BaseEntity
{
	/// <summary>
	/// All stats are plain floats with no clamping, so Add and the operators can push any of them
	/// below zero or past whatever range the game expects.
	/// </summary>
	public float strength;
	public float agility;
	public float intelligence;
	public float magicPower;
	public float magicResistance;//法术抗性
	public float armor;//护甲
	public float attackRadius;//普攻距离
	public float attackPower;//攻击力
	public float attackSpeedPercent;//攻速
	public float crit;//暴击
	public float critAttackPercent;//暴击伤害
	/// <summary>
	/// moveSpeed has no PropertyType case in Add, Set or Get, so it changes only through direct
	/// field access or the three operators, which do carry it.
	/// </summary>
	public float moveSpeed;//移动速度
	public float moveSpeedPercent;//移动速度
	public float health; //生命值
	public float recoverHPS;
	public float phyDodge;
	public float magicDodge;
	public float damageBonus;
	public float damageReduction;
	public float treasureRate;
	public float vampiricByAttack;
	public float vampiricByTargetTotalHP;
	public float vampiricByTargetCurrentHP;
	public float cdAccelerationPercent;//cd减少

	/// <summary>
	/// Every field starts at the float default of zero, so a fresh instance adds and subtracts as a
	/// neutral block.
	/// </summary>
	public PropertyEntity()
	{
	}

	/// <summary>
	/// Increments the matching field by value, so a negative value subtracts. A PropertyType with
	/// no case here leaves the object unchanged and raises no error. Example: armor 5, then
	/// Add(Armor, 3), gives armor 8.
	/// </summary>
	public void Add(PropertyType property, float value)
	{
		switch (property)
		{
			case PropertyType.Strength:
				strength += value;
				break;
			case PropertyType.Agility:
				agility += value;
				break;
			case PropertyType.Intelligence:
				intelligence += value;
				break;
			case PropertyType.MagicPower:
				magicPower += value;
				break;
			case PropertyType.MagicResistance:
				magicResistance += value;
				break;
			case PropertyType.Armor:
				armor += value;
				break;
			case PropertyType.AttackRadius:
				attackRadius += value;
				break;
			case PropertyType.AttackPower:
				attackPower += value;
				break;
			case PropertyType.AttackSpeedPercent:
				attackSpeedPercent += value;
				break;
			case PropertyType.Crit:
				crit += value;
				break;
			case PropertyType.CritAttackPercent:
				critAttackPercent += value;
				break;
			case PropertyType.MoveSpeedPercent:
				moveSpeedPercent += value;
				break;
			case PropertyType.HP:
				health += value;
				break;
			case PropertyType.RecoverHPS:
				recoverHPS += value;
				break;
			case PropertyType.PhyDodge:
				phyDodge += value;
				break;
			case PropertyType.MagicDodge:
				magicDodge += value;
				break;
			case PropertyType.DamageBonus:
				damageBonus += value;
				break;
			case PropertyType.DamageReduction:
				damageReduction += value;
				break;
			case PropertyType.TreasureRate:
				treasureRate += value;
				break;
			case PropertyType.VampiricByAttack:
				vampiricByAttack += value;
				break;
			case PropertyType.VampiricByTargetCurrentHP:
				vampiricByTargetCurrentHP += value;
				break;
			case PropertyType.VampiricByTargetTotalHP:
				vampiricByTargetTotalHP += value;
				break;
			case PropertyType.CdAccelerationPercent:
				cdAccelerationPercent += value;
				break;
		}
	}

	/// <summary>
	/// Overwrites the matching field. As in Add, an unhandled PropertyType is ignored, so a caller
	/// cannot tell a missing case from a successful write.
	/// </summary>
	public void Set(PropertyType property, float value)
	{
		switch (property)
		{
			case PropertyType.Strength:
				strength = value;
				break;
			case PropertyType.Agility:
				agility = value;
				break;
			case PropertyType.Intelligence:
				intelligence = value;
				break;
			case PropertyType.MagicPower:
				magicPower = value;
				break;
			case PropertyType.MagicResistance:
				magicResistance = value;
				break;
			case PropertyType.Armor:
				armor = value;
				break;
			case PropertyType.AttackRadius:
				attackRadius = value;
				break;
			case PropertyType.AttackPower:
				attackPower = value;
				break;
			case PropertyType.AttackSpeedPercent:
				attackSpeedPercent = value;
				break;
			case PropertyType.Crit:
				crit = value;
				break;
			case PropertyType.CritAttackPercent:
				critAttackPercent = value;
				break;
			case PropertyType.MoveSpeedPercent:
				moveSpeedPercent = value;
				break;
			case PropertyType.HP:
				health = value;
				break;
			case PropertyType.RecoverHPS:
				recoverHPS = value;
				break;
			case PropertyType.PhyDodge:
				phyDodge = value;
				break;
			case PropertyType.MagicDodge:
				magicDodge = value;
				break;
			case PropertyType.DamageBonus:
				damageBonus = value;
				break;
			case PropertyType.DamageReduction:
				damageReduction = value;
				break;
			case PropertyType.TreasureRate:
				treasureRate = value;
				break;
			case PropertyType.VampiricByAttack:
				vampiricByAttack = value;
				break;
			case PropertyType.VampiricByTargetTotalHP:
				vampiricByTargetTotalHP = value;
				break;
			case PropertyType.VampiricByTargetCurrentHP:
				vampiricByTargetCurrentHP = value;
				break;
			case PropertyType.CdAccelerationPercent:
				cdAccelerationPercent = value;
				break;
		}
	}

	public float Get(PropertyType property)
	{
		// Starts at zero so any PropertyType without a case reads as 0 rather than failing.
		float value = 0;
		switch (property)
		{
			case PropertyType.Strength: 
				value = strength; 
				break;
			case PropertyType.Agility: 
				value = agility; 
				break;
			case PropertyType.Intelligence: 
				value = intelligence; 
				break;
			case PropertyType.MagicPower: 
				value = magicPower; 
				break;
			case PropertyType.MagicResistance: 
				value = magicResistance; 
				break;
			case PropertyType.Armor: 
				value = armor; 
				break;
			case PropertyType.AttackRadius: 
				value = attackRadius; 
				break;
			case PropertyType.AttackPower: 
				value = attackPower; 
				break;
			case PropertyType.AttackSpeedPercent: 
				value = attackSpeedPercent; 
				break;
			case PropertyType.Crit: 
				value = crit; 
				break;
			case PropertyType.CritAttackPercent: 
				value = critAttackPercent; 
				break;
			case PropertyType.MoveSpeedPercent: 
				value = moveSpeedPercent; 
				break;
			case PropertyType.HP: 
				value = health; 
				break;
			case PropertyType.RecoverHPS: 
				value = recoverHPS; 
				break;
			case PropertyType.PhyDodge: 
				value = phyDodge; 
				break;
			case PropertyType.MagicDodge: 
				value = magicDodge; 
				break;
			case PropertyType.DamageBonus: 
				value = damageBonus; 
				break;
			case PropertyType.DamageReduction: 
				value = damageReduction; 
				break;
			case PropertyType.TreasureRate: 
				value = treasureRate; 
				break;
			case PropertyType.VampiricByAttack: 
				value = vampiricByAttack; 
				break;
			case PropertyType.VampiricByTargetCurrentHP: 
				value = vampiricByTargetCurrentHP; 
				break;
			case PropertyType.VampiricByTargetTotalHP: 
				value = vampiricByTargetTotalHP; 
				break;
			case PropertyType.CdAccelerationPercent: 
				value = cdAccelerationPercent;
				break;
		}
		return value;
	}

	/// <summary>
	/// Adds two stat blocks field by field into a new instance. When one side is null, the other
	/// operand is returned as the same reference, not a copy, so a later Add or Set on the result
	/// also changes that operand. When both are null the result is null. Example: armor 10 plus
	/// armor 3 gives a new block with armor 13.
	/// </summary>
	public static PropertyEntity operator +(PropertyEntity p1, PropertyEntity p2)
	{
		if (p1 == null) return p2;
		if (p2 == null) return p1;
		// The initializer must list every field, moveSpeed included. A field added to the class
		// but left out here, and in the - and * initializers, comes out as zero in every result.
		PropertyEntity result = new PropertyEntity()
		{
			strength = p1.strength + p2.strength,
			agility = p1.agility + p2.agility,
			intelligence = p1.intelligence + p2.intelligence,
			magicPower = p1.magicPower + p2.magicPower,
			magicResistance = p1.magicResistance + p2.magicResistance,
			armor = p1.armor + p2.armor,
			attackRadius = p1.attackRadius + p2.attackRadius,
			attackPower = p1.attackPower + p2.attackPower,
			attackSpeedPercent = p1.attackSpeedPercent + p2.attackSpeedPercent,
			crit = p1.crit + p2.crit,
			critAttackPercent = p1.critAttackPercent + p2.critAttackPercent,
			moveSpeed = p1.moveSpeed + p2.moveSpeed,
			moveSpeedPercent = p1.moveSpeedPercent + p2.moveSpeedPercent,
			health = p1.health + p2.health,
			recoverHPS = p1.recoverHPS + p2.recoverHPS,
			phyDodge = p1.phyDodge + p2.phyDodge,
			magicDodge = p1.magicDodge + p2.magicDodge,
			damageBonus = p1.damageBonus + p2.damageBonus,
			damageReduction = p1.damageReduction + p2.damageReduction,
			treasureRate = p1.treasureRate + p2.treasureRate,
			vampiricByAttack = p1.vampiricByAttack + p2.vampiricByAttack,
			vampiricByTargetTotalHP = p1.vampiricByTargetTotalHP + p2.vampiricByTargetTotalHP,
			vampiricByTargetCurrentHP = p1.vampiricByTargetCurrentHP + p2.vampiricByTargetCurrentHP,
			cdAccelerationPercent = p1.cdAccelerationPercent + p2.cdAccelerationPercent,
		};
		return result;
	}

	/// <summary>
	/// Subtracts p2 from p1 field by field into a new instance, so armor 10 minus armor 3 gives 7.
	/// A null p2 returns p1 itself, not a copy.
	/// </summary>
	public static PropertyEntity operator -(PropertyEntity p1, PropertyEntity p2)
	{
        // A null p1 is treated as an all-zero block, so the result is p2 negated through the *
        // operator. That operator reads its first operand's fields, so this path throws
        // NullReferenceException when both sides are null.
        if (p1 == null)
            return p2 * -1;
        if (p2 == null) 
            return p1;

		PropertyEntity result = new PropertyEntity()
		{
			strength = p1.strength - p2.strength,
			agility = p1.agility - p2.agility,
			intelligence = p1.intelligence - p2.intelligence,
			magicPower = p1.magicPower - p2.magicPower,
			magicResistance = p1.magicResistance - p2.magicResistance,
			armor = p1.armor - p2.armor,
			attackRadius = p1.attackRadius - p2.attackRadius,
			attackPower = p1.attackPower - p2.attackPower,
			attackSpeedPercent = p1.attackSpeedPercent - p2.attackSpeedPercent,
			crit = p1.crit - p2.crit,
			critAttackPercent = p1.critAttackPercent - p2.critAttackPercent,
			moveSpeed = p1.moveSpeed - p2.moveSpeed,
			moveSpeedPercent = p1.moveSpeedPercent - p2.moveSpeedPercent,
			health = p1.health - p2.health,
			recoverHPS = p1.recoverHPS - p2.recoverHPS,
			phyDodge = p1.phyDodge - p2.phyDodge,
			magicDodge = p1.magicDodge - p2.magicDodge,
			damageBonus = p1.damageBonus  - p2.damageBonus ,
			damageReduction = p1.damageReduction - p2.damageReduction,
			treasureRate = p1.treasureRate - p2.treasureRate,
			vampiricByAttack = p1.vampiricByAttack - p2.vampiricByAttack,
			vampiricByTargetTotalHP = p1.vampiricByTargetTotalHP - p2.vampiricByTargetTotalHP,
			vampiricByTargetCurrentHP = p1.vampiricByTargetCurrentHP - p2.vampiricByTargetCurrentHP,
			cdAccelerationPercent = p1.cdAccelerationPercent - p2.cdAccelerationPercent,
		};
		return result;
	}

	/// <summary>
	/// Scales every field by mul into a new instance and leaves p1 unchanged. A mul of -1 negates,
	/// which operator - relies on, and a mul of 0.5 turns armor 10 into 5. p1 is dereferenced with
	/// no null check.
	/// </summary>
	public static PropertyEntity operator *(PropertyEntity p1, float mul)
	{
		PropertyEntity result = new PropertyEntity()
		{
			strength = p1.strength * mul,
			agility = p1.agility * mul,
			intelligence = p1.intelligence * mul,
			magicPower = p1.magicPower * mul,
			magicResistance = p1.magicResistance * mul,
			armor = p1.armor * mul,
			attackRadius = p1.attackRadius * mul,
			attackPower = p1.attackPower * mul,
			attackSpeedPercent = p1.attackSpeedPercent * mul,
			crit = p1.crit * mul,
			critAttackPercent = p1.critAttackPercent * mul,
			moveSpeed = p1.moveSpeed * mul,
			moveSpeedPercent = p1.moveSpeedPercent * mul,
			health = p1.health * mul,
			recoverHPS = p1.recoverHPS * mul,
			phyDodge = p1.phyDodge * mul,
			magicDodge = p1.magicDodge * mul,
			damageBonus = p1.damageBonus * mul,
			damageReduction = p1.damageReduction * mul,
			treasureRate = p1.treasureRate * mul,
			vampiricByAttack = p1.vampiricByAttack * mul,
			vampiricByTargetTotalHP = p1.vampiricByTargetTotalHP * mul,
			vampiricByTargetCurrentHP = p1.vampiricByTargetCurrentHP * mul,
			cdAccelerationPercent = p1.cdAccelerationPercent * mul,
		};
		return result;
	}
}
