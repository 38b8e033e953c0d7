/*
 * CallChaItemReel subclass whose Use repeats the base: adds waveData during battle.
 */
using UnityEngine;

// 可带几率的回合加怪

public class ChanceAddCallChaReel : CallChaItemReel  {

	public override void Use(){
		if(CanUse()){
			// 呼叫敌人
			FBattleManager.instance.waveManager.currentMapWave.AddNewWaveData(waveData);
		}
	}
}
