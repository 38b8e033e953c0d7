/*
 * A rune that gives a buff copy to the first valid, non-invincible, non-mirroring hero of a
 * matching camp inside its area, then hides.
 */
using UnityEngine;
using Syrivel.plugins;

public class BaseRune : AbstractRune {

	private BaseCharactor temp;
	
	public BaseRune (){
	}

	void Update () {
		if(_isActive){
			for(int i=0;i<GameScriptManager.instance.allChasList.Count;i++){
				temp=GameScriptManager.instance.allChasList[i];
				if(CharactorUtil.IsValid(temp) && CamIsRight(temp)
							&& InSizeArea(temp.transform.position) && !temp.iSMirroring
							&& temp.hero && !temp.invincible){
					DoBuff(temp);
					Hide();
					break;
				}
			}//end for
		}
	}
}
