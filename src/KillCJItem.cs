/*
 * Completes once the achievement kill counter reaches killCount, with a progress bar.
 */
using UnityEngine;

public class KillCJItem : CJItem 
{
	public int killCount;
	protected override bool DoCheck()
	{
		if(GameManager.archive.cj.killCount >= killCount)
		{
			return true;
		}
		return false;
	}
	public override int finishCount
	{
		get
		{
			return GameManager.archive.cj.killCount;
		}
	}
	public override int totalCount
	{
		get
		{
			return killCount;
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
