/*
 * Stackable, non-equipment material item with a sort number used only in the editor.
 */
using UnityEngine;

// 典型材料物品   可查查看和丢弃 
public class StuffItem : OtherItem {
	public override bool IsSingle { get { return false; } }

	[Header("排序号，仅用于编辑器中")]
	public int sortNum;
}
