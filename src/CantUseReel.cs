/*
 * Reel whose CanUse returns false unconditionally, so it is never usable.
 */
using UnityEngine;

// 不能使用的废熟物品（makeImm）
public class CantUseReel : AItemReel {

	public override bool CanUse(){
		return false;
	}
}
