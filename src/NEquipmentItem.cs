/*
 * Equipment item carrying its equipment slot type; reports NItemType.Equipment.
 */
using UnityEngine;

public class NEquipmentItem:NABaseItem
{

	public NEquipmentType equipType;

	public override NItemType GetItemType()
	{
		return NItemType.Equipment;
	}
}
