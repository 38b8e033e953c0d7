/*
 * Completes once the archive's fusion counter reaches count, and shows that counter as a progress
 * bar. It exists only in the main scene.
 */
using UnityEngine;

public class FusionCountCJ : CJItem 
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
		if(GameManager.archive != null && GameManager.archive.cj.fusionCount >= count)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The current value of the progress bar; totalCount gives its goal.
	/// </summary>
	public override int finishCount
	{
		get
		{
			return GameManager.archive.cj.fusionCount;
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
