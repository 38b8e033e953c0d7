/*
 * Completes once the archive's rachelTransCount reaches count, and shows the current count against
 * the goal as a progress bar.
 */
using UnityEngine;

public class RachelTransCJ : CJItem 
{
	public int count;
	protected override bool DoCheck()
	{
		if(GameManager.archive != null && GameManager.archive.cj.rachelTransCount >= count)
		{
			return true;
		}
		return false;
	}

	public override int finishCount
	{
		get
		{
			return GameManager.archive.cj.rachelTransCount;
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
