/*
 * Helpers for property values: one builds a PropertyEntity from a list of property/value pairs,
 * and the other formats a value for display according to its PropertyType.
 */
using System;
using System.Collections.Generic;

public class PropertyUtil  {

	public static PropertyEntity CreatePropertyEntity(List<PropertyValuePair> list)
	{
		PropertyEntity entity = new PropertyEntity ();
		// A null list yields an empty entity; otherwise pairs are added in list order, and
		// repeated properties are passed to Add as they come.
		if (list != null) 
		{
			for(int i=0;i<list.Count;i++)
			{
				entity.Add(list[i].property,list[i].value);
			}
		}
		return entity;
	}

	public static string GetPropertyShowValue(PropertyType type,float value)
	{
		// Types not listed below fall back to the value's default ToString, which follows the
		// current culture.
		string text = value + "";
		switch (type) {
		case PropertyType.Strength:
			// Casting to int truncates toward zero, so 12.9 shows as +12.
			text = (int)value + "";
			break;
		case PropertyType.Agility:
			text = (int)value + "";
			break;
		case PropertyType.Intelligence:
			text = (int)value + "";
			break;
		case PropertyType.MagicPower:
			text = value + "";
			break;
		case PropertyType.MagicResistance:
			text = value + "";
			break;
		case PropertyType.Armor:
			text = (int)value + "";
			break;
		case PropertyType.AttackRadius:
			text = value + "";
			break;
		case PropertyType.AttackPower:
			text = (int)value + "";
			break;
		case PropertyType.AttackSpeedPercent:
			// Rounded to one decimal and suffixed with %, so 12.34 shows as +12.3%.
			text = Math.Round(value,1) + "%";
			break;
		case PropertyType.Crit:
			text = Math.Round(value,1) + "%";
			break;
		case PropertyType.CritAttackPercent:
			text = Math.Round(value,1) + "%";
			break;
		case PropertyType.MoveSpeedPercent:
			text = Math.Round(value,1) + "%";
			break;
		case PropertyType.HP:
			text = (int)value + "";
			break;
		case PropertyType.DamageReduction:
			text = Math.Round(value,1) + "%";
			break;
		case PropertyType.RecoverHPS:
			text = Math.Round(value,1) + "";
			break;
		case PropertyType.PhyDodge:
			text = Math.Round(value,1) + "%";
			break;
		case PropertyType.MagicDodge:
			text = Math.Round(value,1) + "%";
			break;
		case PropertyType.DamageBonus:
			text = Math.Round(value,1) + "%";
			break;
		case PropertyType.VampiricByAttack:
			text = Math.Round(value,1) + "%";
			break;
		case PropertyType.VampiricByTargetCurrentHP:
			text = Math.Round(value,1) + "%";
			break;
		case PropertyType.VampiricByTargetTotalHP:
			text = Math.Round(value,1) + "%";
			break;
		case PropertyType.CdAccelerationPercent:
			text = Math.Round(value,1) + "%";
			break;
		}
		// Every result gets a leading + sign, whatever the sign of the value.
		return "+" + text;
	}
}
