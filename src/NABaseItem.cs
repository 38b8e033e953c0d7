/*
 * Abstract item base carrying name, level and icon; subclasses report their NItemType.
 */
using UnityEngine;

// 物品基类
public abstract class NABaseItem : MonoBehaviour {
	public string itemName;
	public int level;
	public Sprite icon;

	public abstract NItemType GetItemType();
}
