/*
 * Completes when the hero currently shown in the hero panel has a move speed percent at or above
 * moveSpeedPercent. It runs only in the main scene.
 */
using UnityEngine;

public class MoveSpeedCJ : CJItem 
{
	public float moveSpeedPercent;

	void Awake() 
	{
		if(!GameManager.inMainScene)
		{
			gameObject.SetActive(false);
			return;
		}
	}

	protected override bool DoCheck()
	{
		if(MainUIHeroPanel.instance != null 
		   && MainUIHeroPanel.instance.currentHeroInstance != null 
		   && MainUIHeroPanel.instance.currentHeroInstance.property.moveSpeedPercent >= moveSpeedPercent)
		{
			return true;
		}
		return false;
	}
}
