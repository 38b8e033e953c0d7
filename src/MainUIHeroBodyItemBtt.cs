/*
 * Shows one hero equipment slot: its item icon, quality shade colour and up to five stars, and
 * decides whether a dragged item may be placed in it. The static currentBtt holds the one slot
 * shown as selected. Clicking a filled slot takes that role, opens the item info panel and clears
 * the bag selection, and Update drops the role once the info panel no longer shows this slot's
 * item. Placing an item goes through CanSetItem, then ChangeItem, which stores it through SetItem,
 * equips it on the current hero and refreshes the hero's properties.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MainUIHeroBodyItemBtt : UIDragItemBtt
{
    /// <summary>
    /// Placeholder child named Bg, shown while the slot is empty; it may be null, so each use
    /// checks it first.
    /// </summary>
    private Transform bg;
    public GameObject lightBorder;
    public Image shade;
    public ItemType itemType;
    public GameObject starRoot;
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;
    public GameObject star4;
    public GameObject star5;
    /// <summary>
    /// When set, the slot is display-only: Awake turns dragging off and CanSetItem refuses every
    /// item.
    /// </summary>
    public bool inEvbeto = false;
    /// <summary>
    /// Lets the first SetItem call redraw the slot even when the item equals the current one, e.g.
    /// null on a fresh slot.
    /// </summary>
    private bool _inited = false;
    /// <summary>
    /// Slot currently showing the selection border, shared by all slots; null when none is
    /// selected.
    /// </summary>
    public static MainUIHeroBodyItemBtt currentBtt;



    void Awake()
    {
        bg = transform.FindChild("Bg");
        if (inEvbeto)
        {
            enbaleDrag = false;
        }
    }
    void Update()
    {
        if (currentBtt == this)
        {//首先自己必须处于选中状态
            //然后 自己必须有一些条件才能保持选中的
            bool haveRight = false;
            // Selection holds only while info panel 1 is open, panel 2 is closed and panel 1 shows
            // this slot's own item; closing the panel or showing another item ends it.
            if (_itemEntity != null && MainUIItemManager.myInstance.itemInfoPanel1.IsShow && !MainUIItemManager.myInstance.itemInfoPanel2.IsShow && MainUIItemManager.myInstance.itemInfoPanel1.itemEntity == _itemEntity)
            {
                haveRight = true;
            }

            if (!haveRight)
            {
                currentBtt = null;
                SelectShow(false);
            }
        }


    }
    public override void OnPointerClick(PointerEventData eventData)
    {
        // Clicks on an empty slot are ignored and leave any current selection as it was.
        if (_itemEntity != null)
        {
            // Clear the border of the previously selected slot so only one slot is highlighted at
            // a time.
            if (currentBtt != null && currentBtt != this)
            {
                currentBtt.SelectShow(false);
            }
            currentBtt = this;
            SelectShow(true);
            MainUIItemManager.myInstance.ShowHeroBodyItemInfo(_itemEntity);
            UIBagItemBtt.CancelCurrentBttSelect();//同时也取消了背包中的所有选中

        }

    }

    public void SelectShow(bool value)
    {
        lightBorder.SetActive(value);
    }


    public override void SetItem(ItemEntity newItem)
    {
        // Setting the same item again skips all work; the _inited flag forces the first call
        // through so the icon is drawn at least once.
        if (newItem != _itemEntity || !_inited)
        {
            _inited = true;
            _itemEntity = newItem;
            // Placing an item that is still marked new clears the mark and raises the archive bag
            // change event.
            if (_itemEntity != null && _itemEntity.newItem)
            {//如果物品的状态是new的，就要将其设置为不.new
                _itemEntity.newItem = false;
                GameManager.instance.TriggerArchiveBagChangeEvent();
            }
            ShowIcon();
        }

    }

    /// <summary>
    /// 身体穿戴栏位和物品类型字段一致
    /// </summary>
    public override bool CanSetItem(ItemEntity newItem)
    {
      
        // Slots in the evbeto view never accept items, and dragging is also turned off in Awake.
        if (inEvbeto)
        {
            return false;
        }

        // Without a current hero every item, even null, is refused; with one, null is accepted,
        // which lets the slot be emptied.
        if (MainUIHeroPanel.instance != null && MainUIHeroPanel.instance.currentHero != null)
        {
            if (newItem != null)
            {
                BaseItem item = ItemResourceManager.GetItem(newItem.itemName);
                if (item != null)
                {
                    // An item fits when it is unrestricted (AttackType.None) or matches the hero's
                    // attack type, is equipment of this slot's ItemType, and its level need does
                    // not exceed the hero's level; e.g. need 10 on a level 8 hero is refused.
                    if (item.chaAttackType == AttackType.None || item.chaAttackType == MainUIHeroPanel.instance.currentHeroInstance.attackType)
                    {
                        if (item.type == itemType && item.IsEquipment && newItem.charactorLevelNeed <= MainUIHeroPanel.instance.currentHero.level)
                        {
                            return true;
                        }
                    }
                }
            }
            else
            {
                return true;
            }
        }



        return false;
    }
    public override void ChangeItem(ItemEntity newItem)
    {
        // SetItem runs first so _itemEntity holds the new item before the hero's slot for this
        // itemType is updated and its properties recomputed.
        SetItem(newItem);
        MainUIHeroPanel.instance.currentHero.AddItem(_itemEntity, itemType);
        MainUIHeroPanel.instance.RefreshHeroProperty();
        if (MainUIHeroPanel.instance != null && MainUIHeroPanel.instance.OnWearEvent != null)
        {
            MainUIHeroPanel.instance.OnWearEvent(newItem);
        }
    }

    public override void HideIcon()
    {
        itemHole.Hide();
        icon.gameObject.SetActive(false);
        if (bg != null)
        {
            bg.gameObject.SetActive(true);
        }
        // Empty slots use the configured no-item shade colour.
        shade.color = ItemInitUtil.initSet.noneShaderColor;
        if (starRoot != null)
        {
            starRoot.SetActive(false);
        }
    }
    public override void ShowIcon()
    {

        if (_itemEntity != null)
        {
            BaseItem item = ItemResourceManager.GetItem(_itemEntity.itemName);
            if (item != null)
            {
                icon.gameObject.SetActive(true);
                icon.sprite = ItemResourceManager.GetItem(_itemEntity.itemName).icon;
                shade.color = ItemInitUtil.GetItemShaderColor(_itemEntity);
                if (bg != null)
                {
                    bg.gameObject.SetActive(false);
                }

                if (starRoot != null)
                {
                    // starCount 0 hides the row, 1 to 4 light that many stars from the first, and
                    // any other value, e.g. 5 or 7, lights all five.
                    if (_itemEntity.starCount == 0)
                    {
                        starRoot.SetActive(false);
                    }
                    else if (_itemEntity.starCount == 1)
                    {
                        starRoot.SetActive(true);
                        star1.SetActive(true);
                        star2.SetActive(false);
                        star3.SetActive(false);
                        star4.SetActive(false);
                        star5.SetActive(false);
                    }
                    else if (_itemEntity.starCount == 2)
                    {
                        starRoot.SetActive(true);
                        star1.SetActive(true);
                        star2.SetActive(true);
                        star3.SetActive(false);
                        star4.SetActive(false);
                        star5.SetActive(false);
                    }
                    else if (_itemEntity.starCount == 3)
                    {
                        starRoot.SetActive(true);
                        star1.SetActive(true);
                        star2.SetActive(true);
                        star3.SetActive(true);
                        star4.SetActive(false);
                        star5.SetActive(false);
                    }
                    else if (_itemEntity.starCount == 4)
                    {
                        starRoot.SetActive(true);
                        star1.SetActive(true);
                        star2.SetActive(true);
                        star3.SetActive(true);
                        star4.SetActive(true);
                        star5.SetActive(false);
                    }
                    else
                    {
                        starRoot.SetActive(true);
                        star1.SetActive(true);
                        star2.SetActive(true);
                        star3.SetActive(true);
                        star4.SetActive(true);
                        star5.SetActive(true);
                    }
                }
            }
            else
            {//要能识别出有数据，但是其数据对应的物品不存在的情况
                // An entity whose item name has no resource definition is dropped, so the slot
                // shows as empty and itemHole below receives null.
                _itemEntity = null;
                HideIcon();
                if (bg != null)
                {
                    bg.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            HideIcon();
            if (bg != null)
            {
                bg.gameObject.SetActive(true);
            }
        }

        // itemHole is updated on every path, with null when the slot ends up empty.
        itemHole.SetItem(_itemEntity);
    }
}
