/*
 * Lock toggle for one item: shows the locked or unlocked icon, flips the item's locked flag on
 * click, then runs the caller's callback. The bag manager's bulk sell and decompose skip locked
 * items.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIItemInfoLockedBtt : MonoBehaviour,IPointerClickHandler
{
    public GameObject lockedIcon;
    public GameObject unlockedIcon;
    private System.Action OnClickEvent;
    private ItemEntity _item;
    public void OnPointerClick (PointerEventData eventData)
    {
        if (_item != null)
        {
            _item.locked = !_item.locked;
            // Re-applies SetItem with the same callback so the icons match the new state.
            SetItem(_item, OnClickEvent);
        }
        if (OnClickEvent != null)
        {
            OnClickEvent();
        }
    }
    public void SetItem(ItemEntity item, System.Action onClick)
    {
        OnClickEvent = onClick;
        _item = item;
        // A null item hides the button, but the callback is still stored.
        if (item == null)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);


            if (item.locked)
            {
                lockedIcon.SetActive(true);
                unlockedIcon.SetActive(false);
            }
            else
            {
                lockedIcon.SetActive(false);
                unlockedIcon.SetActive(true);
            }
        }


    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
