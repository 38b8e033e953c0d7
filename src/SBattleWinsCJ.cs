/*
 * Completes when the archive's online win count for heroCount heroes reaches winsCount, and shows
 * it as a progress bar. Its empty Awake leaves it active in every scene.
 */
using UnityEngine;

public class SBattleWinsCJ : CJItem 
{
	public int winsCount;
	public int heroCount;
	private bool _finish;
	void Awake() 
	{

	}

	protected override bool DoCheck()
	{
		// Reuses the finishCount getter so the check and the progress bar read the same number.
		return finishCount >= winsCount;
	}

	public override int finishCount
	{
		get
		{
			return GameManager.archive.cj.GetWinsOnNet(heroCount);
		}
	}
	public override int totalCount
	{
		get
		{
			return winsCount;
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
