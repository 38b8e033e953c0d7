/*
 * Completes once the archive's upPosy record reaches count. It runs only in the main scene.
 */
using UnityEngine;

public class PosyUseCJ : CJItem 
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
		if(GameManager.archive.otherData.record.upPosy >= count)
		{
			return true;
		}
		return false;
	}
}
