/*
 * Completes once the archive's upGem record reaches count. It runs only in the main scene.
 */
using UnityEngine;

public class GemUseCJ : CJItem 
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
		if(GameManager.archive.otherData.record.upGem >= count)
		{
			return true;
		}
		return false;
	}
}
