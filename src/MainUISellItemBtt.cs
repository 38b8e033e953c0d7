/*
 * Slot for one item offered by a shop. Clicking a filled slot plays a sound and moves the shared
 * selection (the static _currentBtt) to this slot. It then shows the item's details with this
 * slot's price multiplier and currency, and starting a drag clears that selection. The shop list
 * fills slots through SetItem and indexOfShop, and the slot refuses any item dropped onto it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MainUISellItemBtt : UIDragItemBtt {

    public SoundData clickSound;
    public SoundData noClickSound;

    public GameObject lightBorder;
    public Image shade;
    /// <summary>
    /// Copied from the owning list in its Init rather than serialized, and passed to the item info
    /// panel on click.
    /// </summary>
    [System.NonSerialized]
    public float costMul = 2f;

    [System.NonSerialized]
    public bool useDiamond = false;

    private int _indexOfShop;
    private bool _isSelect = false;

    public override void OnPointerClick(PointerEventData eventData)
    {
        if (_itemEntity != null)
        {
            GlobalSoundManager.instance.PlaySound(clickSound);
            
            // Turns off the previous slot's highlight before this one lights up.
            if (_currentBtt != null && _currentBtt != this)
            {
                _currentBtt.SelectShow(false);
            }
            _currentBtt = this;
            SelectShow(true);

            MainUIItemManager.myInstance.ShowShopItemInfo(_itemEntity, costMul, useDiamond);
        }else
        {
            GlobalSoundManager.instance.PlaySound(noClickSound);
        }
    }

    public void SelectShow(bool show)
    {
        _isSelect = show;
        if (show)
        {
            lightBorder.SetActive(true);
        }else
        {
            lightBorder.SetActive(false);
        }
    }

    public bool isSelect
    {
        get
        {
            return _isSelect;
        }
    }

    public override void SetItem(ItemEntity newItem)
    {
        _itemEntity = newItem;
        if (_itemEntity != null)
        {
            // An item whose name has no resource entry is treated as empty: the entity is dropped,
            // so clicks and purchases see no item here.
            BaseItem t = ItemResourceManager.GetItem(newItem.itemName);
            if (t != null)
            {
                icon.gameObject.SetActive(true);
                icon.sprite = t.icon;
                shade.color = ItemInitUtil.GetItemShaderColor(_itemEntity);
            }
            else
            {
                _itemEntity = null;
                icon.gameObject.SetActive(false);
                shade.color = ItemInitUtil.initSet.noneShaderColor;
            }
        }
        else
        {
            icon.gameObject.SetActive(false);
            shade.color = ItemInitUtil.initSet.noneShaderColor;
        }
        // The item hole receives the final entity, including null.
        itemHole.SetItem(_itemEntity);
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        if (_currentBtt != null)
        {
            _currentBtt.SelectShow(false);
            _currentBtt = null;
        }
    }

    public override void ChangeItem(ItemEntity newItem)
    {
        //不能改变物品
    }

    /// <summary>
    /// Returning false, together with the empty ChangeItem, keeps any drag from putting an item
    /// into a shop slot.
    /// </summary>
    public override bool CanSetItem(ItemEntity newItem)
    {
        return false;
    }

    /// <summary>
    /// 隐藏图标
    /// </summary>
    public override void HideIcon()
    {
        itemHole.Hide();
        icon.gameObject.SetActive(false);
        shade.color = ItemInitUtil.initSet.noneShaderColor;
    }

    public override void ShowIcon()
    {
        // Restores the hole and icon after HideIcon; an empty slot falls back to the hidden state.
        itemHole.SetItem(_itemEntity);
        if (_itemEntity != null)
        {
            icon.gameObject.SetActive(true);
            shade.color = ItemInitUtil.GetItemShaderColor(_itemEntity);
        }
        else
        {
            HideIcon();
        }
    }

    public int indexOfShop
    {
        get { return _indexOfShop; }
        set { _indexOfShop = value; }
    }

    /// <summary>
    /// Shared by every shop slot, so one selection spans all shop lists.
    /// </summary>
    private static MainUISellItemBtt _currentBtt;

    public static MainUISellItemBtt currentBtt
    {
        get { return _currentBtt; }
        // The setter stores null whatever value is assigned, so assigning can only clear the
        // selection.
        set { _currentBtt = null; }
    }
}
