/*
 * Completes once the archive's lanceBrotherCount reaches count, and shows that count against the
 * goal as a progress bar.
 */
using UnityEngine;

public class LanceBrotherCJ : CJItem 
{
	public int count;
	protected override bool DoCheck()
	{
		if(GameManager.archive != null && GameManager.archive.cj.lanceBrotherCount >= count)
		{
			return true;
		}
		return false;
	}

	public override int finishCount
	{
		get
		{
			return GameManager.archive.cj.lanceBrotherCount;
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
