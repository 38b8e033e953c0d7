/*
 * Store variant of a bag slot. Changing its item also writes that item into the archive's store at
 * this slot's index, and clears the selection when the slot becomes empty while selected. Its info
 * view opens the store panel and refreshes it when the lock changes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIStoreItemBtt: UIBagItemBtt {

	public override void ChangeItem(ItemEntity newItem) {
		SetItem(newItem);
		//保存物品到商店信息中
		GameManager.archive.store.SetItem(bagIndex, _itemEntity);

		if(_itemEntity == null && _currentBtt == this) {
			_currentBtt.SelectShow(false);
			_currentBtt = null;
		}
	}

	protected override void ShowItemInfo() {
		MainUIItemManager.myInstance.ShowStoreItemInfo(_itemEntity, OnLockedInfoChange, true);
	}

	private void OnLockedInfoChange() {
		itemLocked.SetItem(_itemEntity);
		MainUIItemManager.myInstance.ShowStoreItemInfo(_itemEntity, OnLockedInfoChange, false);
	}
}
