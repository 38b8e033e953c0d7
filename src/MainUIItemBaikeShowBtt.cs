/*
 * An item slot button for the combination panel. It shows an item's icon with a shade color, or
 * hides both for an empty slot. When clicked it passes itself to OnClickEvent, so a listener can
 * read the item and the rarity.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class MainUIItemBaikeShowBtt : MonoBehaviour, IPointerClickHandler {
    public Image icon;
    public Image shade;
    public Action<MainUIItemBaikeShowBtt> OnClickEvent;

    BaseItem _item;
    /// <summary>
    /// The rarity reported to listeners; it can differ from the item's own rarity when the caller
    /// passes one explicitly.
    /// </summary>
    RarityType _rarity;

    public void SetItem(BaseItem item,RarityType rarity) {
        _rarity = rarity;
        _item = item;

        if (item != null) {
            icon.gameObject.SetActive(true);
            shade.gameObject.SetActive(true);
            icon.sprite = item.icon;
            if (item.special) {
                shade.color = ItemInitUtil.getSpecialShaderColor();
            } else if (item.isSuit) {
                shade.color = ItemInitUtil.GetSuitColor();
            } else {
                // The passed rarity sets the shade only for items that are neither special nor
                // suits.
                shade.color = ItemInitUtil.GetShaderColor(rarity);
            }
        } else {
            icon.gameObject.SetActive(false);
            shade.gameObject.SetActive(false);
        }
    }

    public void OnPointerClick(PointerEventData eventData) {
        if (OnClickEvent != null) {
            OnClickEvent(this);
        }
    }

    public void SetItem(BaseItem item) {
        if (item != null) {
            SetItem(item, item.rarity);
        } else {
            // A null item is stored with Common rarity, and its icon and shade are hidden.
            SetItem(item, RarityType.Common);
        }
    }

    public BaseItem item { get { return _item; } }
    public RarityType rarity { get { return _rarity; } }
}
