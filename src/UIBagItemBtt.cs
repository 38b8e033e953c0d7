/*
 * Bag slot button: shows one bag entry and tracks the selected slot in the static _currentBtt. A
 * click selects the slot and opens its tooltip through UIItemManager.instance, a second click on
 * it closes the tooltip, and a click on an empty slot drops the selection. ChangeItem writes the
 * slot back into GameManager.archive.bag at bagIndex, while SetItem only redraws. In battle
 * scenes, dragging an item out of the bag onto non-UI space spawns it into the world.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class UIBagItemBtt : UIDragItemBtt
{
	/// <summary>
	/// Played when a dragged item is thrown into the battle world.
	/// </summary>
	public  SoundData dropBgSound;

    //物品槽
    public GameObject lightBorder;
	public Image shade;
	public Image tip;
    public Image tint;
	public Text count;
	/// <summary>
	/// Parent of the five star markers; ShowIcon shows as many as the item's starCount.
	/// </summary>
	public GameObject starRoot;

	public GameObject star1;
	public GameObject star2;
	public GameObject star3;
	public GameObject star4;
	public GameObject star5;

	/// <summary>
	/// Hidden when the model is marked IsSingle.
	/// </summary>
	public GameObject countRoot;

	/// <summary>
	/// Slot index into GameManager.archive.bag that ChangeItem writes back to.
	/// </summary>
	protected int bagIndex;

	/// <summary>
	/// Shared by every slot, so selecting one slot can unhighlight another.
	/// </summary>
	protected static UIBagItemBtt _currentBtt;

	void Awake()
	{
        if(tint == null)
        {
            // Falls back to a child named "tint" when none is assigned.
            tint = this.transform.FindChild("tint").GetComponent<UnityEngine.UI.Image>();
        }
	}

	public override void OnPointerClick(PointerEventData eventData)
	{
		// Example: clicking A selects it and opens its info; clicking A again closes the info and
		// clears the selection; clicking B meanwhile unhighlights A and selects B.
		if (_itemEntity != null)
		{
			if (_currentBtt != this)
			{
				if(_currentBtt != null)
				{
						_currentBtt.SelectShow(false);
				}
				SelectShow(true);
				_currentBtt = this;
				ShowItemInfo();
				// First view of a new item hides its tip, marks it seen and fires the archive bag
				// change event.
				if (_itemEntity.newItem)
				{
					tip.gameObject.SetActive(false);
					_itemEntity.newItem = false;
					GameManager.instance.TriggerArchiveBagChangeEvent();
				}
			}
			else
			{
				HideItemInfo();
				SelectShow(false);
				_currentBtt = null;
			}
		}
		else
		{
			//如果点击的是背包是空的那么取消选择的btt
			if (_currentBtt != null)
			{
				// Only the highlight and selection are cleared; any open info panel stays as it
				// is.
				_currentBtt.SelectShow(false);
				_currentBtt = null;
			}
		}
	}

	/// <summary>
	/// 展示这个物品的info，如果需要子类可以重写该方法
	/// </summary>
	protected virtual void ShowItemInfo()
	{
        // switchShow true lets a repeated click on the same comparison close it in
        // MainUIItemManager.
        UIItemManager.instance.ShowBagItemInfo(_itemEntity, OnLockedInfoChange, true);
	}

    /// <summary>
    /// Lock callback handed to the info panel: redraws the lock overlay, then re-shows with
    /// switchShow false so the toggle-close check does not fire.
    /// </summary>
    private void OnLockedInfoChange()
    {
        //show lock
        itemLocked.SetItem(_itemEntity);
        UIItemManager.instance.ShowBagItemInfo(_itemEntity, OnLockedInfoChange, false);
    }

	/// <summary>
	/// 隐藏这个物品的info，如果需要子类可以重写该方法
	/// </summary>
	protected virtual void HideItemInfo()
	{
        UIItemManager.instance.HideAllItemInfo();
	}

	public override void OnBeginDrag(PointerEventData eventData)
	{
		base.OnBeginDrag (eventData);
		// Starting any drag cancels the current selection, even one on another slot.
		if (_currentBtt != null)
		{
			_currentBtt.SelectShow(false);
			_currentBtt = null;
		}
	}

	public override void OnDrop(PointerEventData eventData)
	{
		base.OnDrop (eventData);
	}

	public override void OnEndDrag(PointerEventData eventData)
	{
		// Items can be thrown out of the bag only outside the main scene.
		if(!GameManager.inMainScene)
		{
			//战斗中背包拖拽丢弃装备
			if (UIItemManager.instance.dragItemBtt != null && UIItemManager.instance.dropItemBtt == null && UIItemManager.instance.dragItemBtt.item != null)
			{
				// Requires a drag holding an item with no slot under the release; the pointer must
				// then be off this bag and off all UI.
				bool isInBag =false;
				UIBagItemPanel bag = base.GetComponentInParent<UIBagItemPanel>();
				if(bag != null)
				{
					isInBag = UITools.IsPointOverGameobject(bag.gameObject);
				}

				if(bag != null && isInBag == false &&  UITools.IsPointOverUI() == false)
				{
					// A fresh world item is built from the dragged entity and placed at the
					// mouse's world point.
					BaseItem bi = ItemResourceManager.NewItem(UIItemManager.instance.dragItemBtt.item);
					bi.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
					// ChangeItem(null) empties the dragged slot and its bag entry; FBattleManager,
					// when present, records the spawned item.
					UIItemManager.instance.dragItemBtt.ChangeItem(null);
					GlobalSoundManager.instance.PlaySound(dropBgSound);

					if (FBattleManager.instance != null)
						FBattleManager.instance.allDropItems.Add(bi);

				}
			}
		}

		// Base end-drag handling runs after the throw-away check.
		base.OnEndDrag(eventData);
	}

	public void SelectShow(bool show)
	{
		if (show)
		{
			lightBorder.SetActive(true);
		}
		else
		{
			lightBorder.SetActive(false);
		}
	}

	public void CancelSelect()
	{
		if (_currentBtt == this)
		{
			_currentBtt = null;
			SelectShow(false);
		}
	}



	/// <summary>
	/// Records the slot index first so a later ChangeItem writes to the right bag entry.
	/// </summary>
	public void SetItem(ItemEntity newItem,int indexOfBag)
	{
		bagIndex = indexOfBag;
		SetItem(newItem);
	}

	#region implemented abstract members of IItemBtt

	public override void SetItem(ItemEntity newItem)
	{
		_itemEntity = newItem;
		ShowIcon ();
	}

	/// <summary>
	/// Accepts any item, null included.
	/// </summary>
	public override bool CanSetItem(ItemEntity newItem)
	{
		return true;
	}

	/// <summary>
	/// If ShowIcon finds no model it nulls _itemEntity, so the bag slot receives null.
	/// </summary>
	public override void ChangeItem(ItemEntity newItem)
	{
		SetItem (newItem);
		GameManager.archive.bag.SetItem (bagIndex, _itemEntity);
		if (_itemEntity == null)
		{
			if (_currentBtt == this)
			{
				_currentBtt.SelectShow(false);
				_currentBtt = null;
			}
		}
	}

	/// <summary>
	/// Empty look: hole, lock overlay, icon, tip, count and stars hidden; shade and tint set to
	/// their default colors.
	/// </summary>
	public override void HideIcon()
	{
		itemHole.Hide ();
		itemLocked.Hide ();
		icon.gameObject.SetActive (false);
		shade.color = ItemInitUtil.initSet.noneShaderColor;
        if (tip!= null)
        {
		    tip.gameObject.SetActive (false);
        }
        if (count != null)
		    countRoot.SetActive(false);
        if (tint!=null)
            tint.color = ItemInitUtil.initSet.tintNormalColor;

		if(starRoot != null)
		    starRoot.SetActive (false);
	}

	public override void ShowIcon()
	{
		if (_itemEntity != null)
		{
			BaseItem model = ItemResourceManager.GetItem(_itemEntity.itemName);
			if (model != null)
			{
				//数量
				if (count != null)
				{
					// A stack count appears only for models not marked IsSingle.
					if(model.IsSingle)
					{
						countRoot.SetActive(false);
					}
					else
					{
						countRoot.SetActive(true);
						count.text = _itemEntity.GetCount()+"";
					}
				}
				//是否是装备
				if (!model.IsEquipment)
				{					
					if(starRoot!=null)
						starRoot.SetActive(false);
				}
				else
				{			
					if(starRoot!=null)
					{
						// Example: starCount 3 shows star1 to star3; 0 hides the row; any value
						// outside 0 to 4 reaches the last branch and shows all five.
						if(_itemEntity.starCount == 0)
						{
							starRoot.SetActive(false);
						}
						else if(_itemEntity.starCount == 1)
						{
							starRoot.SetActive(true);
							star1.SetActive(true);
							star2.SetActive(false);
							star3.SetActive(false);
							star4.SetActive(false);
							star5.SetActive(false);
						}
						else if(_itemEntity.starCount == 2)
						{
							starRoot.SetActive(true);
							star1.SetActive(true);
							star2.SetActive(true);
							star3.SetActive(false);
							star4.SetActive(false);
							star5.SetActive(false);
						}
						else if(_itemEntity.starCount == 3)
						{
							starRoot.SetActive(true);
							star1.SetActive(true);
							star2.SetActive(true);
							star3.SetActive(true);
							star4.SetActive(false);
							star5.SetActive(false);
						}
						else if(_itemEntity.starCount == 4)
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
				icon.gameObject.SetActive(true);
				icon.sprite = model.icon;
				shade.color = ItemInitUtil.GetItemShaderColor (_itemEntity);
                if (tip != null)
                {
                    if (_itemEntity.newItem)
                    {
                        tip.gameObject.SetActive(true);
                    }
                    else
                    {
                        tip.gameObject.SetActive(false);
                    }
                }
				//检查角色等级能否使用
				if (MainUIHeroPanel.instance != null && MainUIHeroPanel.instance.isShow && MainUIHeroPanel.instance.currentHero != null)
				{
					// Example: a level 10 hero with a model needing level 12 gets the can't-use
					// tint; once the level is met, the model's attack type must be None or match
					// the hero's.
					if (MainUIHeroPanel.instance.currentHero.level >= model.charactorLevelNeed)
					{
                        if (model.chaAttackType == AttackType.None || model.chaAttackType == MainUIHeroPanel.instance.currentHeroInstance.attackType)
                        {
                            tint.color = ItemInitUtil.initSet.tintNormalColor;
                        }
                        else
                        {
                            tint.color = ItemInitUtil.initSet.tintCantUseColor;
                        }
					}
					else
					{
					    tint.color = ItemInitUtil.initSet.tintCantUseColor;
					}
				}
				else
				{
					// Without an open hero panel and current hero, every item gets the normal
					// tint.
					tint.color = ItemInitUtil.initSet.tintNormalColor;
				}
			}
			else
			{
				// An entity whose name has no model is dropped from the slot and drawn empty.
				_itemEntity = null;
                if (tip != null)
                {
                    tip.gameObject.SetActive(false);
                }
				HideIcon();
			}
		}
		else
		{
			if (_currentBtt == this)
			{
				SelectShow(false);
				_currentBtt = null;
			}
            if (tip != null)
            {
                tip.gameObject.SetActive(false);
            }
			HideIcon();
		}
		// Hole and lock overlays refresh in every case, receiving null for an empty slot.
		itemHole.SetItem (_itemEntity);
		itemLocked.SetItem(_itemEntity);
	}

	#endregion

	/// <summary>
	/// Static reset for callers that have no slot reference.
	/// </summary>
	static public void CancelCurrentBttSelect()
	{
		if (_currentBtt != null)
		{
			_currentBtt.SelectShow(false);
			_currentBtt = null;
		}
	}

	static public UIBagItemBtt currentBtt
	{
		get
		{
			return _currentBtt;
		}
	}
}
