/*
 * Each frame while the battle manager exists, this shows the wave counter if the root UI is
 * showing and the game is not over, and hides it otherwise. SetValue writes the wave number,
 * adding the total only when the current map wave does not loop.
 */
using UnityEngine;
using UnityEngine.UI;

public class SUIRound : MonoBehaviour {

    public Text roundShow;
    public Animator ani;

    public string aniParam="on";

	
    public void SetValue(int currentRound,int totalRound){
        if(FBattleManager.instance.waveManager.currentMapWave.loop){
            roundShow.text=currentRound+string.Empty;
        }else{
            roundShow.text=currentRound+"/"+totalRound;
        }
    }

    public void Show(){
        ani.SetBool(aniParam,true);
    }
    public void Hide(){
        ani.SetBool(aniParam,false); 
    }
    
	// Update is called once per frame
	void Update () {
        if(FBattleManager.instance!=null){
            if(FUIRoot.instance!=null&&FUIRoot.instance.isShow&&!FBattleManager.instance.gameIsOver){
                Show();
                         // currentWaveIndex starts at zero, so index 2 of 5 waves shows 3/5.
                         SetValue(FBattleManager.instance.waveManager.currentWaveIndex+1 ,FBattleManager.instance.waveManager.totalWaveCount); 
            }else{
                Hide();
            }
        }
	}
}
