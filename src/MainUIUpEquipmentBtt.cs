/*
 * Furnace slot for the item being upgraded: it accepts only items whose resource is equipment, or
 * null to clear, and ChangeItem mirrors the item into bag.upEquipment.
 */
using UnityEngine;

public class MainUIUpEquipmentBtt : MainUIFurnaceItemBtt
{

    public override void ChangeItem(ItemEntity newItem)
    {
        SetItem(newItem);
        GameManager.archive.bag.upEquipment = newItem;
    }


    public override bool CanSetItem(ItemEntity newItem)
    {

        if (newItem != null)
        {
            BaseItem baseItem =ItemResourceManager.GetItem(newItem.itemName);
            if (baseItem!=null && baseItem.IsEquipment)
            {
                return true;
            }
        }
        else
        {
            return true;
        }
        return false;
    }
}
