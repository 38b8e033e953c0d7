/*
 * Bag slot button base for furnace panels: a click selects this slot through the static
 * _currentBtt shared with other UIBagItemBtt buttons, and a click on an empty slot clears that
 * selection. An item selected or placed here loses its new flag, and a bag change event is fired.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public  abstract class MainUIFurnaceItemBtt : UIBagItemBtt
{
	bool _inited;


	public override void  OnPointerClick(PointerEventData eventData)
	{
		if(_itemEntity!=null)
		{
			if(_currentBtt!=this)
			{
				if(_currentBtt!=null)
				{
					_currentBtt.SelectShow(false);
				}

				SelectShow(true);
				UIBagItemBtt._currentBtt = this;
				MainUIItemManager.myInstance.ShowFunaceItem(_itemEntity);


				if(_itemEntity.newItem)
				{
					this.tip.gameObject.SetActive(false);
					_itemEntity.newItem = false;
					GameManager.instance.TriggerArchiveBagChangeEvent();
				}
				
			}else
			{
				// Clicking the slot that is already selected toggles it off and hides the item
				// info.
				UIItemManager.instance.HideAllItemInfo();
				SelectShow(false);
				_currentBtt=null;
			}
		}else
		{
			if(_currentBtt!=null)
			{
				_currentBtt.SelectShow(false);
				_currentBtt=null;
			}
		}
	}

	public override void SetItem(ItemEntity newItem)
	{
		base.SetItem(newItem);
		if(_itemEntity!=null && _itemEntity.newItem)
		{
			_itemEntity.newItem = false;
			GameManager.instance.TriggerArchiveBagChangeEvent();
			if(tip!=null)
			{
				tip.gameObject.SetActive(false);
			}
		}
	}

}
