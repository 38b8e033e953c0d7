/*
 * In the battle scene named levelName, completes after a win in the configured map mode in which
 * every allied hero took part and none of them is null or dead.
 */
using UnityEngine;

public class PerfectFinishMapCJItem : CJItem 
{
	public MapMode mapMode;
	public string levelName;
	private bool _finish;
	void Awake() 
	{
		if(GameManager.inMainScene)
		{
			gameObject.SetActive(false);
			return;
		}
	}
	void Start ()
	{
		if(FBattleManager.instance != null && Application.loadedLevelName == levelName)
		{
			// The handler is attached only in the matching scene; OnDestroy detaches it again.
			FBattleManager.instance.OnWinEvent += OnWin;
		}
	}

	protected override bool DoCheck()
	{
		return _finish;
	}
	void OnWin()
	{
		bool pro = true;
		// The number of heroes in battle must equal the alliance count, so a win with a different
		// number of heroes does not count.
		if(GameManager.allianceHeros != null && FBattleManager.instance.battleHeros.Count == GameManager.allianceHeros.Count && GameManager.mapMode == mapMode)
		{
			for(int i = 0; i < FBattleManager.instance.battleHeros.Count; i ++)
			{
				if(FBattleManager.instance.battleHeros[i] == null || FBattleManager.instance.battleHeros[i].dead)
				{
					pro = false;
					break;
				}
			}
		}
		else
		{
			pro = false;
		}
		// Each win overwrites the result, so a later win that is not perfect clears an earlier
		// perfect one.
		_finish = pro;
	}
	void OnDestroy()
	{
		if(FBattleManager.instance != null)
		{
			FBattleManager.instance.OnWinEvent -= OnWin;
		}
	}
}
