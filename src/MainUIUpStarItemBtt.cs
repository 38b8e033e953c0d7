/*
 * Furnace slot for the consumable used on the equipment: it accepts Star, Gem or Posy items looked
 * up by name, or null to clear, and ChangeItem mirrors the item into bag.upStar.
 */
using UnityEngine;

public class MainUIUpStarItemBtt : MainUIFurnaceItemBtt {
    public override void ChangeItem(ItemEntity newItem)
    {
        SetItem(newItem);
        GameManager.archive.bag.upStar = newItem;
    }

    public override bool CanSetItem(ItemEntity newItem)
    {

        if (newItem != null)
        {
            BaseItem baseItem = ItemResourceManager.GetItem(newItem.itemName);
            if (baseItem != null)
            {
                if (baseItem.type == ItemType.Star || baseItem.type==ItemType.Gem || baseItem.type == ItemType.Posy)
                {
                    return true;
                }
            }
        }
        else
        {
            return true;
        }
        return false;
    }
}
