/*
 * Shows an item's icon, taken from its prefab looked up by name, or hides the icon when the item
 * is null.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultItemShowBtt : MonoBehaviour {

    public Image icon;
    public void SetItem(ItemEntity item) {
        if(item == null) {
            icon.gameObject.SetActive(false);
        } else {

            icon.gameObject.SetActive(true);

            BaseItem itemPre = ItemResourceManager.GetItem(item.itemName);
            icon.sprite = itemPre.icon;
        }
    }
}
