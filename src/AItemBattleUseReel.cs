/*
 * Battle reel: usable only while an FBattleManager instance exists and its game is not over.
 */
using UnityEngine;

// 战斗中可以使用的道具
public abstract class AItemBattleUseReel : AItemReel {

	public override bool CanUse(){
		if(FBattleManager.instance!=null && FBattleManager.instance.gameIsOver==false){
			return true;
		}else{
			return false;
		}
	}
}
