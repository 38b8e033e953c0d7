/*
 * Base for non-equipment items; adds a drop-rate percentage limited to 0–100.
 */
using UnityEngine;

// 其他物品抽象类
public abstract class OtherItem : BaseItem {
	[Range(0,100)]
	public float dropRatePercent;  // 动态掉落机率 

	public override bool IsEquipment { get { return false; } }
}
