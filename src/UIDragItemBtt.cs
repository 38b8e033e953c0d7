/*
 * Base for item slots that play press sounds and support drag-and-drop between slots, coordinated
 * through UIItemManager's shared dragItemBtt and dropItemBtt fields and its itemOver overlay.
 * Begin drag on the source records it and moves its icon onto the overlay, and drag moves the
 * overlay. Drop on the target records the target and fires OnDropEvent. End drag on the source
 * merges stacks, swaps items or restores the icon, then clears the shared fields. Subclasses
 * supply how items are set, accepted and shown, and get lazily created hole and lock overlays.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public abstract class UIDragItemBtt : UIItemBtt, IPointerClickHandler, IPointerDownHandler, IDragHandler, IBeginDragHandler, IEndDragHandler, IDropHandler
{
    public SoundData clickDownSound;
    public SoundData clickDownNoItemSound;
    public SoundData dropSound;
    public SoundData cantDropSound;

    public Action<UIDragItemBtt> OnDropEvent;

    private UIItemHole _itemHole;
    private UIItemLocked _itemLocked;

    public abstract void OnPointerClick(PointerEventData eventData);
    public virtual void OnPointerDown(PointerEventData eventData)
    {
        if (_itemEntity != null)
        {
            GlobalSoundManager.instance.PlaySound(clickDownSound);
        }
        else
        {
            GlobalSoundManager.instance.PlaySound(clickDownNoItemSound);
        }
    }
    public abstract void ChangeItem(ItemEntity newItem);

    public abstract bool CanSetItem(ItemEntity newItem);

    public abstract void HideIcon();

    public abstract void ShowIcon();

    /// <summary>
    /// Subclasses clear this to stop the slot from starting a drag or accepting a drop.
    /// </summary>
    protected bool enbaleDrag = true;
    public virtual void OnDrag(PointerEventData eventData)
    {
        if (UIItemManager.instance.dragItemBtt == this)
        {
            UIItemManager.instance.itemOver.Follow();
        }
    }

    protected UIItemHole itemHole
    {
        get
        {
            if (_itemHole == null)
            {
                _itemHole = Instantiate(UIItemHole.holePre);
                _itemHole.transform.SetParent(transform);
                _itemHole.transform.localPosition = Vector3.zero;
                _itemHole.transform.localScale = Vector3.one;
                _itemHole.Hide();
                // SetParent puts the new child last; moving it back one place leaves the
                // previously last child drawn above it.
                int tempIndex = _itemHole.transform.GetSiblingIndex();
                if (tempIndex > 0)
                {
                    _itemHole.transform.SetSiblingIndex(tempIndex - 1);
                }
            }
            return _itemHole;
        }
    }

    protected UIItemLocked itemLocked
    {
        get
        {
            if (_itemLocked == null)
            {
                _itemLocked = Instantiate(UIItemLocked.lockedPre);
                _itemLocked.transform.SetParent(transform);
                _itemLocked.transform.localPosition = Vector3.zero;
                _itemLocked.transform.localScale = Vector3.one;
                _itemLocked.Hide();
                int tempIndex = _itemLocked.transform.GetSiblingIndex();
                if (tempIndex > 0)
                {
                    _itemLocked.transform.SetSiblingIndex(tempIndex - 1);
                }
            }
            return _itemLocked;
        }
    }

    public virtual void OnBeginDrag(PointerEventData eventData)
    {
        UIItemManager.instance.HideAllItemInfo();
        if (_itemEntity != null && enbaleDrag)
        {
            UIItemManager.instance.itemOver.SetIcon(icon.sprite);
            UIItemManager.instance.dragItemBtt = this;
            HideIcon();
        }
    }

    public virtual void OnDrop(PointerEventData eventData)
    {
        if (enbaleDrag)
        {
            UIItemManager.instance.dropItemBtt = this;
            if (OnDropEvent != null)
            {
                OnDropEvent(this);
            }
        }
    }

    public virtual void CancelDrag()
    {
        ShowIcon();
    }
    public virtual void OnEndDrag(PointerEventData eventData)
    {
        // Relies on Unity delivering OnDrop to the target before OnEndDrag to the source, so
        // dropItemBtt is already set. Both slots must accept each other's item, and dropping a
        // slot onto itself fails.
        if (enbaleDrag && UIItemManager.instance.dragItemBtt != null && UIItemManager.instance.dropItemBtt != null && UIItemManager.instance.dragItemBtt != UIItemManager.instance.dropItemBtt && UIItemManager.instance.dropItemBtt.CanSetItem(_itemEntity) && CanSetItem(UIItemManager.instance.dropItemBtt.item))
        {
            ItemEntity tempItem = UIItemManager.instance.dropItemBtt.item;
            // Stacking needs the same itemName, an item that isn't IsSingle and a combined count
            // of at most 999. Dropping 600 onto 300 gives 900 in the target and empties the
            // source; 600 onto 500 falls through to a swap.
            if (_itemEntity != null && tempItem != null && tempItem.itemName == _itemEntity.itemName && !tempItem.itemPre.IsSingle && _itemEntity.GetCount() + tempItem.GetCount() <= 999)
            {
                GlobalSoundManager.instance.PlaySound(dropSound);
                // The target's own entity is changed and reassigned, and the source is cleared
                // with ChangeItem(null).
                tempItem.SetCount(tempItem.GetCount() + _itemEntity.GetCount());
                UIItemManager.instance.dropItemBtt.ChangeItem(tempItem);
                ChangeItem(null);
            }
            else if (CanSetItem(UIItemManager.instance.dropItemBtt.item))
            {
                GlobalSoundManager.instance.PlaySound(dropSound);
                UIItemManager.instance.dropItemBtt.ChangeItem(_itemEntity);
                ChangeItem(tempItem);
            }
            else
            {
                if (item != null)
                {
                    GlobalSoundManager.instance.PlaySound(cantDropSound);
                }
                ShowIcon();
            }
        }
        else
        {
            if (item != null)
            {
                GlobalSoundManager.instance.PlaySound(cantDropSound);
            }
            ShowIcon();
        }
        // Always reset so the next drag starts with no leftover source or target.
        UIItemManager.instance.itemOver.Hide();
        UIItemManager.instance.dragItemBtt = null;
        UIItemManager.instance.dropItemBtt = null;
    }
}
