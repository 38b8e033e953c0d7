/*
 * Completes once the achievement star counter reaches count, with a progress bar. It runs only in
 * the main scene.
 */
using UnityEngine;

public class UseStarCountCJ : CJItem 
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
		if(GameManager.archive != null && GameManager.archive.cj.starCount >= count)
		{
			return true;
		}
		return false;
	}

	public override int finishCount
	{
		get
		{
			return GameManager.archive.cj.starCount;
		}
	}
	public override int totalCount
	{
		get
		{
			return count;
		}
	}
	public override bool hasProgress
	{
		get
		{
			return true;
		}
	}
}
