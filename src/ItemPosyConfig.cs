/*
 * Finds which item an equipment turns into when its three inlay slots hold a specific inlay
 * sequence. A singleton loaded from a Resources prefab holds the combination list. GetTargetItem
 * scans that list in order and returns the first entry whose source item and slot sequence both
 * match.
 */
using UnityEngine;

// 镶嵌物组合配置
// 各镶嵌物组合应该合成的装备

public class ItemPosyConfig : MonoBehaviour {

	const string configPath = "Init/ItemPosyConfig";
	static ItemPosyConfig _instance;
	public static ItemPosyConfig instance{
		get{
			// Loaded once, on first access, from the Init/ItemPosyConfig prefab and cached in the
			// static field.
			if(_instance==null){
				GameObject obj = (GameObject)Resources.Load(configPath);
				_instance = obj.GetComponent<ItemPosyConfig>();
			}
			return _instance;
		}
	}

	public PosyCombination[] combinations= new PosyCombination[0];

	// 根据物品实体获得相应的符文例如： 三个符文  火出血属性 + 元素 +反击乘法 ==》烈血破
	// 如果没有对应的物品 则返回null
	public BaseItem GetTargetItem(ItemEntity itemEntity){
		BaseItem tmpBI = null;
		// Only common-rarity items with exactly three filled slots qualify; anything else,
		// including a null item, yields null.
		if(itemEntity != null && itemEntity.GetRarity() == RarityType.Common && itemEntity.slots.Count==3 && itemEntity.slots[0] != null && itemEntity.slots[1] != null && itemEntity.slots[2] != null){

			for (int i = 0; i < combinations.Length; i++) {
				// An entry applies if the item's name matches either original. Slot order matters:
				// slots [A,B,C] match posy1=A, posy2=B, posy3=C, but not C,B,A.
				if( (combinations[i].orignalItem1 != null && itemEntity.itemName==combinations[i].orignalItem1.itemName)
					|| (combinations[i].orignalItem2 != null && itemEntity.itemName==combinations[i].orignalItem2.itemName)){
					// 判断镶嵌物的种类 以及顺序是否正确
					if(combinations[i].posy1.itemName==itemEntity.slots[0]
					   &&combinations[i].posy2.itemName==itemEntity.slots[1]
					   &&combinations[i].posy3.itemName==itemEntity.slots[2]){
						// The first matching combination wins; later duplicates are never reached.
						tmpBI = combinations[i].targetItem;
						break;
					}
				}
			}
		}
		return tmpBI;
	}
}

// 根据镶嵌物条件判断能合成的装备
[System.Serializable]
public class PosyCombination{
	// 原始装备
	public BaseItem orignalItem1;
	public BaseItem orignalItem2;
	// 目标装备
	public BaseItem targetItem;
	// 所需要的镶嵌物
	public ItemPosy posy1;
	public ItemPosy posy2;
	public ItemPosy posy3;
}
