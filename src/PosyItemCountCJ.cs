/*
 * Completes once the archive's posyItemCount record reaches count. It runs only in the main scene.
 */
using UnityEngine;

public class PosyItemCountCJ : CJItem 
{
	public int count;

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
		if(GameManager.archive.otherData.record.posyItemCount >= count)
		{
			return true;
		}
		return false;
	}
}
