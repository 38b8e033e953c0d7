/*
 * Result slot of the mystic shop draw panel. It shows the drawn item's icon and rarity shade,
 * opens an info panel on click, and closes the result panel when the mouse is held down outside
 * it. Dragging is turned off in Awake and CanSetItem rejects every item, so the slot only
 * displays.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// mystic商店的抽取物品结果按钮
/// </summary>
public class MainUIMysticShopItemBtt : UIDragItemBtt
{
    public Image shade;
    public SoundData clickSound;
    public SoundData noClickSound;

    public MainUIMysticShopResultItemPanel resultItemPanel;

    void Awake()
    {
        enbaleDrag = false;
    }

    /// <summary>
    /// On each frame the left button is held, the slot and any visible item info panels count as
    /// inside. A press anywhere else hides the result panel, so using the info panels keeps it
    /// open.
    /// </summary>
    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            List<GameObject> clicks = new List<GameObject>();
            clicks.Add(gameObject);

            if (MainUIItemManager.myInstance.itemInfoPanel1.gameObject.activeInHierarchy)
            {
                clicks.Add(MainUIItemManager.myInstance.itemInfoPanel1.gameObject);
            }
            if (MainUIItemManager.myInstance.itemInfoPanel2.gameObject.activeInHierarchy)
            {
                clicks.Add(MainUIItemManager.myInstance.itemInfoPanel2.gameObject);
            }

            if (!UITools.IsPointOverGameObjects(clicks, false))
            {
                resultItemPanel.Hide();
            }
        }
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        // An empty slot only plays the no-click sound.
        if (_itemEntity != null)
        {
            GlobalSoundManager.instance.PlaySound(clickSound);
            MainUIItemManager.myInstance.ShowMysticShopItemInfo(item, null);
        }
        else
        {
            GlobalSoundManager.instance.PlaySound(noClickSound);
        }
    }

    public override void SetItem(ItemEntity newItem)
    {
        _itemEntity = newItem;

        if (_itemEntity != null)
        {
            // If the name has no BaseItem, the stored entity is dropped and the slot shows empty
            // with the none shade colour.
            BaseItem baseItem = ItemResourceManager.GetItem(newItem.itemName);
            if (baseItem != null)
            {
                icon.gameObject.SetActive(true);
                icon.sprite = baseItem.icon;
                shade.color = ItemInitUtil.GetItemShaderColor(_itemEntity);
            }
            else
            {
                Debug.Log("物品未找到:" + newItem.itemName);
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
        itemHole.SetItem(newItem);
    }

    public override bool CanSetItem(ItemEntity newItem)
    {
        return false;
    }

    public override void HideIcon()
    {
        itemHole.Hide();
        icon.gameObject.SetActive(false);
        shade.color = ItemInitUtil.initSet.noneShaderColor;
    }

    public override void ShowIcon()
    {
        // Restores the rarity shade from the stored entity, or falls back to HideIcon when the
        // slot is empty.
        if (_itemEntity != null)
        {
            icon.gameObject.SetActive(true);
            shade.color = ItemInitUtil.GetItemShaderColor(_itemEntity);
        }
        else
        {
            HideIcon();
        }
        itemHole.SetItem(_itemEntity);
        
    }

    public override void ChangeItem(ItemEntity newItem)
    {
    }
}
