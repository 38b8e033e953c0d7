/*
 * Battle reel whose use adds its waveData to the current map wave.
 */
using UnityEngine;

// 刷新物品  呼叫*波*，
public class CallChaItemReel : AItemBattleUseReel {

	public AddWaveData waveData;

	public override void Use(){
		if(CanUse()){
			// 呼叫敌人
			FBattleManager.instance.waveManager.currentMapWave.AddNewWaveData(waveData);
		}
	}
}
