/*
 * Loads each ItemBag component found on GameObjects under the Resources folder "ItemBags" once, on
 * first use, into a list and a name-keyed map. GetItemBag triggers this load and returns null for
 * unknown names.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemBagResourceManager
{
    private static bool _loaded = false;

    public static List<ItemBag> itemBagList = new List<ItemBag>();
    public static Dictionary<string, ItemBag> itemBagMap = new Dictionary<string, ItemBag>();

    public static void ForceReloadAll()
    {
        // Resetting the flag before LoadAll is what makes it reload instead of returning early.
        _loaded = false;
        itemBagList.Clear();
        itemBagMap.Clear();
        LoadAll();
    }

    public static void LoadAll()
    {
        if (_loaded)
        {
            return;
        }
        _loaded = true;
        Object[] objects = Resources.LoadAll("ItemBags");
        foreach (GameObject obj in objects)
        {
            ItemBag itemBag = obj.GetComponent<ItemBag>();
            if (itemBag != null)
            {
                // When two bags share a bagName, the first one loaded is kept and later ones are
                // ignored, so the list and the map stay in step.
                if (!itemBagMap.ContainsKey(itemBag.bagName))
                {
                    itemBagMap.Add(itemBag.bagName, itemBag);
                    itemBagList.Add(itemBag);
                }
            }
        }
    }

    public static ItemBag GetItemBag(string bagName)
    {
        LoadAll();
        ItemBag itemBag = null;
        if (itemBagMap.ContainsKey(bagName))
        {
            itemBag = itemBagMap[bagName];
        }
        return itemBag;
    }
}
