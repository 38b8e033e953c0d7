/*
 * Reel whose CanUse returns false unconditionally; Use keeps the empty base behavior.
 */
using UnityEngine;

// 不在地图中不可使用的卷轴
public class EnterMapReel : AItemReel {

	public override bool CanUse(){
		return false;
	}
}
