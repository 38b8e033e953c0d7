/*
 * Shared base for item screens. Awake registers the instance as the static singleton. Drag and
 * drop buttons report themselves through the dragItemBtt and dropItemBtt setters, and Update
 * aborts any drag when more than one finger touches the screen. The setters also remember the last
 * non-null values, so callers can still read them after a drop clears the current ones. Bulk
 * selling runs as a coroutine that walks the bag and empties matching slots one per frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/**
 * 物品管理器。包含物品的使用，出售，分解，升级等功能，还包含一些特效播放等功能。
 */
public abstract class UIItemManager:MonoBehaviour {

	/** 使用装备音效  */
	public SoundData useReelSound;
	/** 装备不能装备的音效  */
	public SoundData cantUseSound;
	/** 装备按钮的名称  */
	public string useBttLabelKey;

	/** 物品跟随表现  */
	public UIItemOver itemOver;

	//当前正在拖动的物品按钮
	private UIDragItemBtt _dragItemBtt;
	//当前目标物品按钮（正在拖动放开鼠标时）
	private UIDragItemBtt _dropItemBtt;
	//当前的或最后一次拖动的物品按钮
	private UIDragItemBtt _lastOrDraggingItemBtt;
	//当前的或最后一次目标拖动对象
	private UIDragItemBtt _lastOrDroppingItemBtt;

	//当前需要使用的物品
	protected ItemEntity _currentToUseItem;


	//物品管理器的单例
	protected static UIItemManager _instance;


	/* 显示背包物品的详细信息 */
	public abstract void ShowBagItemInfo(ItemEntity item, System.Action OnLockInfoChange, bool switchShow);
	/* 隐藏所有详细信息提示面板 */
	public abstract void HideAllItemInfo();

	protected UIItemManager() {}

	/// <summary>
	/// Each instance that wakes overwrites the singleton, so the most recently awakened manager is
	/// the one returned by instance.
	/// </summary>
	void Awake () {
		_instance = this;
	}


	public static UIItemManager instance {
		get {
			return _instance;
		}
	}


	void Update () {
		//多点触碰时取消拖动
		if(Input.touchCount > 1) {
			if(_dragItemBtt != null) {
				_dragItemBtt.CancelDrag();
			}
			_dragItemBtt = null;
			_dropItemBtt = null;
			itemOver.Hide();
		}

	}

	public UIDragItemBtt dragItemBtt {
		set {
			// Assigning null clears only the current button; the remembered one stays readable
			// through lastOrDraggingItemBtt.
			if(value != null) {
				_lastOrDraggingItemBtt = value;
			}
			_dragItemBtt = value;

		}
		get {
			return _dragItemBtt;
		}
	}

	public UIDragItemBtt dropItemBtt {
		set {
			if(value != null) {
				_lastOrDroppingItemBtt = value;
			}

			_dropItemBtt = value;
		}

		get {
			return _dropItemBtt;
		}
	}


	public UIDragItemBtt lastOrDraggingItemBtt {
		get {
			return _lastOrDraggingItemBtt;
		}
	}


	public UIDragItemBtt lastOrDroppingItemBtt {
		get {
			return _lastOrDroppingItemBtt;
		}
	}

	public static bool noListenClick {
		get {
			return UIComfirmPanel.isShow;
		}
	}


	public void SellItems(List<RarityType> rarityList, List<ItemType> itemTypeList, System.Action OnFinish) {
		StartCoroutine(DoSellItems(rarityList, itemTypeList, OnFinish));

	}

	private System.Collections.IEnumerator DoSellItems(List<RarityType> rarityList, List<ItemType> itemTypeList, System.Action OnFinish) {
		// Waits one frame first. Each matching non-suit item then adds its cost to gold, has its
		// bag slot set to null in place so the indices stay stable, and yields one frame, so
		// twelve matches take twelve frames.
		yield return new WaitForEndOfFrame();
		for(int i = 0; i < GameManager.archive.bag.items.Count; i++) {
			ItemEntity item = GameManager.archive.bag.items[i];
			if(item != null && (!item.itemPre.isSuit) && rarityList.Contains(item.GetRarity()) && itemTypeList.Contains(item.type)) {
				GameManager.archive.AddGold(item.cost);
				GameManager.archive.bag.items[i] = null;
				yield return new WaitForEndOfFrame();
			}
		}

		if(OnFinish != null) {
			OnFinish();
		}

	}
}
