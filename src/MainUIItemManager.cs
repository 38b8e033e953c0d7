/*
 * Main-scene item tooltip manager driving two info panels: one panel for most views, and a
 * side-by-side pair comparing a hero's equipped item (panel1) with a bag item of the same type
 * (panel2). Each Show method moves panel1 to a view-specific anchor, sets its buttons, then calls
 * ShowItem; locked items have their buttons hidden. The Use button reaches UseItem through the
 * shared _currentToUseItem, and the default shop button reaches BuyItem. In comparison mode the
 * manager's own autoHide takes over: LateUpdate hides both panels on a left-button release outside
 * them, skipping the release flagged by _new.
 */
using UnityEngine;

public class MainUIItemManager : UIItemManager 
{
    /// <summary>
    /// Language key for the shop's buy button label, resolved through LanguageUtil.GetUIValue.
    /// </summary>
    public string buyBttLabelKey;
    //英雄的身体部位
    public Transform singleHeroBagItemInfo_pos;
    //商店的背包
    public Transform singleShopBagItemInfo_pos;
    //商店物品开箱
    public Transform singleShopItemInfo_pos;
    //商店仓库
    public Transform storeItemInfo_pos;
    //神秘商店物品开箱
    public Transform mysticShopItemInfo_pos;
	public Transform singleBodyItemInfo_pos;
    //装备熔炉
    public Transform towItem_body_pos;
    public Transform towItem_bag_pos;
	//手表身体部位
	public Transform watch_body_pos;
    //融炉
    public Transform funace_pos;
    //居中
    public Transform centerInfo_pos;
    /// <summary>
    /// Used alone in the single-item views and as the equipped side of a comparison.
    /// </summary>
    public UIItemInfoPanel itemInfoPanel1;
    /// <summary>
    /// Shows only the bag side of a comparison; the bag, store, hero-body and centred views hide
    /// it.
    /// </summary>
    public UIItemInfoPanel itemInfoPanel2;
    public SoundData useEquipSound;
    public SoundData useDrugSound;
    public SoundData useSoulSound;
    public SoundData buySound;

	//是否自动隐藏
	private bool autoHide = false;
	/// <summary>
	/// Set when a comparison opens so LateUpdate ignores the mouse release that opened it; that
	/// release clears it again.
	/// </summary>
	private bool _new = false;

	/// <summary>
	/// Null when the active UIItemManager is another subclass such as SUIItemManager, because of
	/// the as-cast.
	/// </summary>
	static public MainUIItemManager myInstance
	{
		get
		{
			return UIItemManager._instance as MainUIItemManager; 
		}
	}

	//在背包中展示物品;
	public override void ShowBagItemInfo(ItemEntity item, System.Action OnLockInfoChange, bool switchShow) 
	{
		// Starts in single-panel mode; only a comparison turns manager-driven hiding back on, and
		// a null item returns with just these flags changed.
		autoHide = false;
        itemInfoPanel1.autoHide = true;
        itemInfoPanel2.autoHide = true;
		//如果该物品是角色装备类型;
		if (item != null)
        {
            // With the hero panel open, an item whose slot the current hero already fills opens a
            // comparison; otherwise it gets one panel at the hero-bag anchor.
            if (MainUIHeroPanel.instance != null && MainUIHeroPanel.instance.isShow)
            {
                BaseItem model = ItemResourceManager.GetItem(item.itemName);
                if (model != null)
                {
                    //如果是装备，尝试显示身体的装备和背包的装备一起对比;
                    ItemEntity equiped = null;
                    if (MainUIHeroPanel.instance.currentHero != null)
                    {
                        // The model's type selects the hero's slot, so equiped is what the hero
                        // wears in the same slot, if anything.
                        equiped = MainUIHeroPanel.instance.currentHero.GetItem(model.type);
                    }
                    if (equiped != null)
                    {
                        //当之前的物品详细框已经开启，又要关闭
                        if (switchShow && itemInfoPanel1.IsShow && itemInfoPanel2.IsShow && equiped == itemInfoPanel1.itemEntity && item == itemInfoPanel2.itemEntity)
                        {
                            // A repeated click (switchShow true) while both panels still show this
                            // exact pair closes the comparison as a toggle.
                            itemInfoPanel1.Hide();
                            itemInfoPanel2.Hide();
                        }
                        else
                        {
                            // Unity fires the click on the same release LateUpdate checks this
                            // frame, so this flag keeps the opening click from closing the panels
                            // again.
                            _new = true;
                            //立刻删掉上一次的引用;
                            itemInfoPanel1.itemEntity = null;
                            itemInfoPanel2.itemEntity = null;
                            itemInfoPanel1.transform.position = towItem_body_pos.position;
                            itemInfoPanel2.transform.position = towItem_bag_pos.position;
                            // The equipped side never gets buttons; only the bag side offers Use.
                            itemInfoPanel1.HideBtts();

                            _currentToUseItem = item;
                            itemInfoPanel2.ShowSellBtt(LanguageUtil.GetUIValue(useBttLabelKey), UseItem);

                            itemInfoPanel1.ShowItem(equiped);
                            if (item.locked)
                            {
                                itemInfoPanel2.HideBtts();
                            }
                            itemInfoPanel2.ShowItem(item, null, 1f, false, null, OnLockInfoChange);
                            // From here both panels close together from LateUpdate, so each
                            // panel's own autoHide is switched off.
                            autoHide = true;
                            itemInfoPanel1.autoHide = false;
                            itemInfoPanel2.autoHide = false;
                        }
                    }
                    else
                    {
                        itemInfoPanel2.Hide();
                        itemInfoPanel1.transform.position = singleHeroBagItemInfo_pos.position;
                        //只是英雄背包里的物品，显示单一位置的装备
                        bool canuse = true;
                        if (item.type == ItemType.Star
                            || item.type == ItemType.Gem
                            || item.type == ItemType.Posy
                            || item.type == ItemType.Stuff)
                        {
                            canuse = false;
                        }
                        else if (item.type == ItemType.Reel)
                        {
                            ////纹章类需要在这里单独检测可用条件
                            AItemReel reel = item.itemPre as AItemReel;
                            canuse = reel.CanUse();
                        }

                        if (canuse)
                        {
                            _currentToUseItem = item;
                            itemInfoPanel1.ShowSellBtt(LanguageUtil.GetUIValue(useBttLabelKey), UseItem);
                            if (item.locked)
                            {
                                itemInfoPanel1.HideBtts();
                            }
                            // switchShow is false when re-showing after a lock change
                            // (UIBagItemBtt.OnLockedInfoChange); ShowItem then runs with the
                            // panel's autoHide off, restored right after.
                            if (switchShow)
                            {
                                itemInfoPanel1.ShowItem(item, null, 1f, false, null, OnLockInfoChange);
                            }
                            else
                            {
                                itemInfoPanel1.autoHide = false;
                                itemInfoPanel1.ShowItem(item, null, 1f, false, null, OnLockInfoChange);
                                itemInfoPanel1.autoHide = true;
                            }
                        }
                        else
                        {
                            itemInfoPanel1.ShowSellBtt();
                            if (item.locked)
                            {
                                itemInfoPanel1.HideBtts();
                            }
                            if (switchShow)
                            {
                                itemInfoPanel1.ShowItem(item, null, 1f, false, null, OnLockInfoChange);
                            }
                            else
                            {
                                itemInfoPanel1.autoHide = false;
                                itemInfoPanel1.ShowItem(item, null, 1f, false, null, OnLockInfoChange);
                                itemInfoPanel1.autoHide = true;
                            }
                        }
                    }
                }
            }
            else
            {
                // Outside the hero panel the bag item gets one panel at the shop-bag anchor with
                // the sell button only.
                itemInfoPanel2.Hide();
                itemInfoPanel1.transform.position = singleShopBagItemInfo_pos.position;
                //只是英雄背包里的物品，显示单一位置的装备
                itemInfoPanel1.ShowSellBtt();
                if (item.locked)
                {
                    itemInfoPanel1.HideBtts();
                }
                if (switchShow)
                {
                    itemInfoPanel1.ShowItem(item, null, 1f, false, null, OnLockInfoChange);
                }
                else
                {
                    itemInfoPanel1.autoHide = false;
                    itemInfoPanel1.ShowItem(item, null, 1f, false, null, OnLockInfoChange);
                    itemInfoPanel1.autoHide = true;
                }
            }
		}
	}

    /// <summary>
    /// Same single-panel flow as the non-hero bag branch, anchored at the store position.
    /// </summary>
    public void ShowStoreItemInfo(ItemEntity item, System.Action OnLockInfoChange, bool switchShow)
    {
        itemInfoPanel2.Hide();
        itemInfoPanel1.transform.position = storeItemInfo_pos.position;
        //只是英雄背包里的物品，显示单一位置的装备
        itemInfoPanel1.ShowSellBtt();
        if (item.locked)
        {
            itemInfoPanel1.HideBtts();
        }
        if(switchShow)
        {
            itemInfoPanel1.ShowItem(item, null, 1f, false, null, OnLockInfoChange);
        }
        else
        {
            itemInfoPanel1.autoHide = false;
            itemInfoPanel1.ShowItem(item, null, 1f, false, null, OnLockInfoChange);
            itemInfoPanel1.autoHide = true;
        }
    }

    /// <summary>
    /// Button-less panel at the centre anchor with panel2 hidden, so only one tooltip shows.
    /// </summary>
    public void ShowCentertemInfo(ItemEntity item)
    {
        itemInfoPanel2.Hide();
        itemInfoPanel1.HideBtts();
        itemInfoPanel1.transform.position = centerInfo_pos.position;
        itemInfoPanel1.ShowItem(item);
    }

    public override void HideAllItemInfo()
	{
		itemInfoPanel1.Hide();
		itemInfoPanel2.Hide();
	}

	//在背包中展示装备;
	public void ShowHeroBodyItemInfo(ItemEntity item)
	{
        // Leaving a comparison drops panel1's entity reference, as is done before a new comparison
        // opens.
        if(itemInfoPanel2.IsShow)
        {
            itemInfoPanel1.itemEntity = null;
        }
		itemInfoPanel2.Hide();
        itemInfoPanel1.autoHide = true;
        itemInfoPanel2.autoHide = true;
		autoHide = false;
		itemInfoPanel1.HideBtts();
		//如果该物品是角色装备类型;
		if (MainUIHeroPanel.instance!=null && MainUIHeroPanel.instance.isShow)
		{
			//显示单一位置的装备
			itemInfoPanel1.transform.position = singleBodyItemInfo_pos.position;
			// With the hero panel open the body item is shown with the current hero passed along;
			// otherwise it goes to the watch anchor without a hero.
			itemInfoPanel1.ShowItem(item,MainUIHeroPanel.instance.currentHero);
		}
		else
        {
			itemInfoPanel1.transform.position = watch_body_pos.position;
			itemInfoPanel1.ShowItem(item);
        }

	}

	//在商店展示装备;
	public void ShowShopItemInfo(ItemEntity item,float costMul, bool useDiamond)
	{
		// Default buy action; the other overload lets a caller pass its own.
		ShowShopItemInfo (item, costMul, useDiamond,()=>{BuyItem();});
	}

	//在商店展示装备;
	public void ShowShopItemInfo(ItemEntity item, float costMul, bool useDiamond,System.Action buyProxy)
	{
		itemInfoPanel1.transform.position = singleShopItemInfo_pos.position;
		// costMul and useDiamond are forwarded unchanged to ShowItem.
		itemInfoPanel1.ShowOneBtt(LanguageUtil.GetUIValue(buyBttLabelKey), buyProxy);
		itemInfoPanel1.ShowItem(item, null, costMul, useDiamond);
	}

    public void ShowFunaceItem(ItemEntity item)
    {
        itemInfoPanel1.transform.position = funace_pos.position;
        itemInfoPanel1.HideBtts();
        itemInfoPanel1.ShowItem(item);
    }

	//在商店展示装备;
	public void ShowMysticShopItemInfo(ItemEntity item, System.Action OnOk)
	{
		itemInfoPanel1.transform.position = mysticShopItemInfo_pos.position;
		itemInfoPanel1.HideBtts ();
		itemInfoPanel1.ShowItem (item, OnOk);
	}

    /// <summary>
    /// Reels are consumed here directly; every other type goes to MainUIHeroPanel.WearCurrentItem,
    /// which takes no item argument, so _currentToUseItem only chooses the sound.
    /// </summary>
    void UseItem()
    {
        if (_currentToUseItem != null)
        {
            SoundData useSound = useEquipSound;
            BaseItem model = _currentToUseItem.itemPre;
            if (model != null)
            {
                if (model.type == ItemType.Reel)
                {
                    //检查是纹章操作了嘛？
                    AItemReel reel = (AItemReel)model;
                    if (reel.CanUse())
                    {
                        //纹章使用成功，消耗物品，回收纹章
                        reel.Use();
                        // Example: a stack of 3 drops to 2 and stays; a stack of 1 drops to 0,
                        // leaves the bag and clears _currentToUseItem.
                        _currentToUseItem.SetCount(_currentToUseItem.GetCount() - 1);
                        //数量没了就销毁
                        if (_currentToUseItem.GetCount() <= 0)
                        {
                            GameManager.archive.bag.RemoveItem(_currentToUseItem);
                            _currentToUseItem = null;
                        }
                        //更新UI
                        UIBagItemPanel.instance.UpdateCurrentPage();
                        GlobalSoundManager.instance.PlaySound(useReelSound);
                    }
                    else
                    {
                        GlobalSoundManager.instance.PlaySound(cantUseSound);
                    }
                    // Reels never reach WearCurrentItem.
                    return ;
                }
                // Drug and Soul items have their own sounds, anything else the equip sound;
                // WearCurrentItem's result picks that sound or cantUseSound.
                if (model.type == ItemType.Drug)
                {
                    useSound = useDrugSound;
                }
                else if(model.type == ItemType.Soul)
                {
                    useSound = useSoulSound;
                }
                if (MainUIHeroPanel.instance.WearCurrentItem())
                {
                    GlobalSoundManager.instance.PlaySound(useSound);
                }
                else
                {
                    GlobalSoundManager.instance.PlaySound(cantUseSound);
                }
            }
        }
    }

	/// <summary>
	/// The buy sound plays before BuyCurrentItem is called, and panel1 closes afterwards.
	/// </summary>
	void BuyItem()
	{
		GlobalSoundManager.instance.PlaySound (buySound);
		MainUIShopPanel.currentShop.BuyCurrentItem (true);
		itemInfoPanel1.Hide ();
	}
    void LateUpdate()
	{
        // noListenClick suspends outside-click hiding entirely.
        if(UIItemManager.noListenClick)
        {
            return;
        }

        if (autoHide)
        {
            if (Input.GetMouseButtonUp(0))
            {
                //刚开始，不做处理，防止直接关闭
                if(_new)
                {
                    _new = false;
                    return;
                }

                // A release over either panel keeps both open; anywhere else closes both and
                // restores single-panel mode.
                if (!UITools.IsPointOverGameobject(itemInfoPanel1.gameObject) && !UITools.IsPointOverGameobject(itemInfoPanel2.gameObject))
                {
                    itemInfoPanel1.Hide();
                    itemInfoPanel2.Hide();
                    itemInfoPanel1.autoHide = true;
                    itemInfoPanel2.autoHide = true;
                    autoHide = false;
                }
            }
        }
	}
}
