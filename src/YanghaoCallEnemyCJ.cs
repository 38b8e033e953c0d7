/*
 * Completes once the archive's yanghaoNarrowCount reaches count, and shows the current count
 * against that goal as a progress bar.
 */
using UnityEngine;

public class YanghaoCallEnemyCJ : CJItem 
{
	public int count;
	protected override bool DoCheck()
	{
		if(GameManager.archive != null && GameManager.archive.cj.yanghaoNarrowCount >= count)
		{
			return true;
		}
		return false;
	}
	public override int finishCount
	{
		get
		{
			return GameManager.archive.cj.yanghaoNarrowCount;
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
