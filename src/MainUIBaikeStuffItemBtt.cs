/*
 * A selectable list button for one item drop guide entry. It shows the target item's icon and a
 * shade color, plays a click sound, and reports selection through a callback set by the owning
 * list. Only one button is highlighted at a time across all instances, because the current button
 * is kept in a static field.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class MainUIBaikeStuffItemBtt : MonoBehaviour,IPointerClickHandler {
    public SoundData clickSound;
    public Image icon;
    public Image shade;
    public GameObject lightBorder;

    Action<MainUIBaikeStuffItemBtt> OnClickEvent;

    BaseItem _item;
    ItemDropGuidDataEntity _itemDropGuid;
    /// <summary>
    /// Shared by every instance, so selecting any button removes the highlight from the one
    /// selected before, even if that button sits in another list.
    /// </summary>
    static MainUIBaikeStuffItemBtt _currentBtt;

    public void SetOnClickProxy(Action<MainUIBaikeStuffItemBtt> clickProxy) {
        OnClickEvent = clickProxy;
    }

    public virtual void OnPointerClick(PointerEventData eventData) {
        GlobalSoundManager.instance.PlaySound(clickSound);
        
        // A click on the button that is already selected only plays the sound; the callback does
        // not fire again.
        if (_currentBtt != this) {
            Select(); 
        }
    }

    public void Select() {
        // The callback runs before the highlight moves, so the owner also learns of selections
        // made from code and not only those made by a click.
        if (OnClickEvent != null) {
            OnClickEvent(this);
        }

        if (_currentBtt != null) {
            _currentBtt.HightLight(false);
        }
        HightLight(true);
        _currentBtt = this;
    }

    public void HightLight(bool value) {
        lightBorder.SetActive(value);
    }


    public void SetItemDropGuid(ItemDropGuidDataEntity itemDropGuidData) {
        _itemDropGuid = itemDropGuidData;
        if (_itemDropGuid != null) {
            SetItem(_itemDropGuid.target);
        } else {
            SetItem(null);
        }
    }

    void SetItem(BaseItem itemPre) {
        _item = itemPre;
        if (_item != null) {
            gameObject.SetActive(true);
            ShowIcon();
        } else {
            // A null entry hides the whole button, and the stored item is cleared.
            gameObject.SetActive(false);
        }
    }

    protected virtual void ShowIcon() {
        icon.sprite = item.icon;

        // Special takes priority over suit, and only plain items are colored by their rarity.
        if (item.special) {
            shade.color = ItemInitUtil.getSpecialShaderColor();
        } else if (item.isSuit) {
            shade.color = ItemInitUtil.GetSuitColor();
        } else {
            shade.color = ItemInitUtil.GetShaderColor(item.rarity);
        }
    }

    public BaseItem item {
        get {
            return _item;
        }
    }

    public ItemDropGuidDataEntity itemDropGuid { 
        get { 
            return _itemDropGuid; 
        } 
    }

}
