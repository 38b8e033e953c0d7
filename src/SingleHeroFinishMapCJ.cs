/*
 * In the battle scene named levelName, completes after a win in which the alliance held exactly
 * one hero whose name is heroName.
 */
using UnityEngine;

public class SingleHeroFinishMapCJ : CJItem 
{
	public string levelName;
	public string heroName;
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
		if(Application.loadedLevelName == levelName && FBattleManager.instance != null)
		{
			FBattleManager.instance.OnWinEvent += OnWin;
		}
	}
	
	protected override bool DoCheck()
	{
		return _finish;
	}
	void OnWin()
	{
		if(GameManager.allianceHeros.Count == 1 && GameManager.allianceHeros[0].heroName == heroName)
		{
			// The flag is only ever set to true, so once it is earned it stays set for this
			// object's lifetime.
			_finish = true;
		}
	}
}
