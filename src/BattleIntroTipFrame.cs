/*
 * Shows a tip object, then hides it after the given seconds; zero or less keeps it until Hide is
 * called.
 */
using UnityEngine;

public class BattleIntroTipFrame : MonoBehaviour {
	
	public void Show( float time ){
		gameObject.SetActive(true);
		if( time>0 ){
			Invoke("Hide", time);
		}
	}

	public void Hide(){
		gameObject.SetActive(false);
	}
}
