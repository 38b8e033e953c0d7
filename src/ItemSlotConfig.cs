/*
 * Decides how many inlay slots a dropped item gets. GetDropSlotCount first draws a candidate count
 * at random. It then rolls against a percentage looked up by that count and the item's rarity
 * through SlotChance. A successful roll returns the count; a failed one returns zero.
 */
using UnityEngine;

[System.Serializable]
public class SlotChance{
	public float common;
	public float fine;
	public float great;
	public float epic;
	public float legend;

	/// <summary>
	/// Rarity values without a case return 0, so the drop roll always fails for them.
	/// </summary>
	public float GetChance(RarityType rarity){
		float tmp = 0f;
		switch(rarity){
		case RarityType.Common:
			tmp = common;
			break;
		case RarityType.Fine:
			tmp = fine;
			break;
		case RarityType.Great:
			tmp = great;
			break;
		case RarityType.Epic:
			tmp = epic;
			break;
		case RarityType.Legend:
			tmp = legend;
			break;
		}
		return tmp;
	}
}

public class ItemSlotConfig : MonoBehaviour {
	public const int legendMaxCount = 2; // 橙色装备最大镶嵌物数量
	public const int normalMaxCount = 3; // 其他装备最大镶嵌物数量

	const string configPath = "Init/ItemSlotConfig";
	static ItemSlotConfig _instance;
	public static ItemSlotConfig instance{
		get{
			if(_instance==null){
				GameObject obj = (GameObject)Resources.Load(configPath);
				_instance = obj.GetComponent<ItemSlotConfig>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Indexed by candidate count minus one; each entry's values are percentages on a 0–100 scale.
	/// </summary>
	public SlotChance[] slotDropPercentChances = new SlotChance[3];

	// 获取掉落的镶嵌物数量
	public int GetDropSlotCount(ItemEntity item){
		int tmpInt = 0;
		if(item.GetRarity() == RarityType.Legend){
			// Integer Random.Range excludes the upper bound: legends draw 0 or 1, other items 0, 1
			// or 2.
			tmpInt = Random.Range(0,legendMaxCount); // 此处 0--max-1
		}else{
			tmpInt = Random.Range(0,normalMaxCount); // 此处 0--max-1
		}
		float chance = 0;
		// A shorter array leaves chance at 0 for out-of-range draws, which forces a result of 0.
		if(tmpInt < slotDropPercentChances.Length)
			chance = slotDropPercentChances[tmpInt].GetChance(item.GetRarity());
		// Example: a Fine item draws 2 and slotDropPercentChances[2].fine is 30. A roll of 12.5 is
		// below 30, so 3 slots are returned.
		if(Random.Range(0f,100f) < chance){
			return tmpInt+1;
		}else{
			return 0;
		}
	}
}
