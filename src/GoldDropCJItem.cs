/*
 * Completes once the achievement gold counter reaches gold, with a progress bar. Unlike most of
 * these items, it disables itself in the main scene, so it runs only outside it.
 */
using UnityEngine;

public class GoldDropCJItem : CJItem 
{
	public int gold;

	void Awake() 
	{
		if(GameManager.inMainScene)
		{
			gameObject.SetActive(false);
			return;
		}
	}

	protected override bool DoCheck()
	{
		if(GameManager.archive.cj.gold >= gold)
		{
			return true;
		}
		return false;
	}

	public override int finishCount
	{
		get
		{
			return GameManager.archive.cj.gold;
		}
	}
	public override int totalCount
	{
		get
		{
			return gold;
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
