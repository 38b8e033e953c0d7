/*
 * Caches each BaseItem under the Resources folder "Items" in three static views: a name map, a
 * flat list and per-type lists. GetItem, allItems and GetItemsByType load on first use. NewItem
 * clones the cached item by name and initializes the clone from an ItemEntity. AddItem inserts or
 * replaces an item by name and keeps all three views in step.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemResourceManager : MonoBehaviour
{

	public static BaseItem GetItem (string itemName)
	{
		LoadAll ();
		BaseItem baseItem = null;
		// A null name returns null instead of reaching the dictionary lookup.
		if (itemName != null && _loadedItems.ContainsKey (itemName)) {
			baseItem = _loadedItems [itemName];
		}
		return baseItem;
	}

	public static BaseItem NewItem (ItemEntity entity)
	{
		BaseItem nItem = null;
		BaseItem baseItem = GetItem (entity.itemName);
		if (baseItem != null) {
			// Instantiate returns a copy, so Init configures the new instance and the cached item
			// stays unchanged.
			nItem = Instantiate (baseItem);
			nItem.Init (entity);
		}
		return nItem;
	}

	private static bool loadedAll = false;
	private static Dictionary<string,BaseItem> _loadedItems = new Dictionary<string, BaseItem> ();
	private static List<BaseItem> _allItems = new List<BaseItem> ();
	private static Dictionary<ItemType,List<BaseItem>> _allItemsByItem = new Dictionary<ItemType,List<BaseItem>> ();

	public static void ForceReloadAll ()
	{
		_loadedItems.Clear ();
		_allItems.Clear ();
		_allItemsByItem.Clear ();
		loadedAll = false;
		LoadAll ();
	}

	public static void LoadAll ()
	{
		if (loadedAll) {
			return;
		}
		loadedAll = true;
		Object[] objects = Resources.LoadAll ("Items", typeof(BaseItem));
		foreach (BaseItem baseItem in objects) {
			if (baseItem != null) {
				// For duplicate names the first loaded item wins, and later ones are left out of
				// all three views.
				if (!_loadedItems.ContainsKey (baseItem.itemName)) {
					_loadedItems.Add (baseItem.itemName, baseItem);
					_allItems.Add (baseItem);
					AddItemByItem (baseItem);
				}
			}
		}
	}

	/**
	 * 返回已加载的道具集合，最好不要修改改集合，否则会导致获取道具失败，使用allItem
	 */
	public static Dictionary<string,BaseItem> loadedItems {
		// Unlike allItems, this getter does not call LoadAll, so it stays empty until another
		// accessor has loaded the items.
		get { 
			return _loadedItems;
		}
	}

	public static List<BaseItem> allItems {
		get { 
			LoadAll ();
			return _allItems;
		}
	}

	/**
	 * 添加一个道具，如果道具名称相同，则覆盖之前的
	 */
	public static void AddItem (BaseItem item)
	{
		if (!_loadedItems.ContainsKey (item.itemName)) {
			_loadedItems.Add (item.itemName, item);
			_allItems.Add (item);
			AddItemByItem (item);
		} else {
			// When replacing, the old item is removed from the flat list and from the list of its
			// own type, which can differ from the new item's type, before the new one is added.
			if (_allItems.Contains (_loadedItems [item.itemName])) {
				_allItems.Remove (_loadedItems [item.itemName]);
			}
			if (_allItemsByItem.ContainsKey (_loadedItems [item.itemName].type)) {
				_allItemsByItem [_loadedItems [item.itemName].type].Remove (_loadedItems [item.itemName]);
			}
			_loadedItems [item.itemName] = item;
			_allItems.Add (item);
			AddItemByItem (item);
		}
	}

	private static void AddItemByItem (BaseItem item)
	{
		if (!_allItemsByItem.ContainsKey (item.type)) {
			_allItemsByItem.Add (item.type, new List<BaseItem> ());
		}
		// This check keeps an item from appearing twice in its type list.
		if (!_allItemsByItem [item.type].Contains (item)) {
			_allItemsByItem [item.type].Add (item);
		}
	}
	
	public static List<BaseItem> GetItemsByType (ItemType type)
	{
		LoadAll ();
		if (_allItemsByItem.ContainsKey (type)) {
			return _allItemsByItem [type];
		}
		// Unknown types get a fresh empty list; stored lists are returned directly, so changing
		// them changes the cache.
		return new List<BaseItem> ();
	}

}
