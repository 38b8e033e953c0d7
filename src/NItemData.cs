/*
 * Serializable item save records; the equipment record stores s and exposes it read-only as seed.
 */
using UnityEngine;

// 物品存档数据基类
[System.Serializable]
public abstract class NABaseItemData {
	public string itemName;
}

// 装备存档数据
[System.Serializable]
public class NEquipItemData : NABaseItemData {
	public int s;	// 种子

	public int seed{
		get{
			return s;
		}
	}
}
