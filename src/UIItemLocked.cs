/*
 * Toggles a lock marker on an item slot: SetItem shows lockedRoot only for a non-null locked item,
 * and lockedPre loads the shared prefab from Resources on first use and then reuses it.
 */
using UnityEngine;
public class UIItemLocked : MonoBehaviour {

	public GameObject lockedRoot;

	private static UIItemLocked _lockedPre;
	public static UIItemLocked lockedPre {
		get {
			if(_lockedPre == null) {
				GameObject prefab = Resources.Load("UI/ItemLocked") as GameObject;
				_lockedPre = prefab.GetComponent<UIItemLocked>() ;

			}

			return _lockedPre ;
		}
	}


	public void SetItem(ItemEntity item) {
		if(item != null && item.locked) {
			lockedRoot.SetActive(true);
		} else {
			lockedRoot.SetActive(false);
		}
	}

	public void Hide() {
		lockedRoot.SetActive(false);
	}
}
