/*
 * Moves the player toward a target area. Each frame while shown, it checks whether the target's
 * position is inside its RectSize area. When it is, it fires OnHitEvent once and hides itself,
 * which stops further checks.
 */
using UnityEngine;
using System;

public class BattleIntroMoveTarget : RectSize {
	[HideInInspector]
	public Transform target;
	public Action<BattleIntroMoveTarget> OnHitEvent;

	public void Show(){
		gameObject.SetActive(true);
	}
	// Update is called once per frame
	void Update () {
		if( target != null && InRectSize(target.position) ){

			if( OnHitEvent!=null ) OnHitEvent( this );
			
			Hide();
		}
	}
	
	public void Hide(){
		gameObject.SetActive(false);
	}
}
