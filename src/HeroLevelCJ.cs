/*
 * Counts archived heroes at level or above and completes as soon as heroCount of them qualify; for
 * example, with level 10 and heroCount 3, a third hero at level 10 or higher returns true.
 */
using UnityEngine;

public class HeroLevelCJ : CJItem 
{
	public int level;
	public int heroCount;
	protected override bool DoCheck () 
	{
		if(GameManager.archive == null)
		{
			return false;
		}
		// The count is compared only after an increment, so with no qualifying hero the result is
		// false even when heroCount is 0.
		int cnt = 0;
		for(int i = 0; i < GameManager.archive.heros.Count; i ++)
		{
			if(GameManager.archive.heros[i].level >= level)
			{
				cnt ++;
				if(cnt >= heroCount)
				{
					return true;
				}
			}
		}
		return false;
	}
}
