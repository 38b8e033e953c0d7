/*
 * In battle scenes other than WWWBattle, finds the hero whose name matches kanggoName, listens for
 * fatal hits it deals, and counts kills made with its fly-axe skill inside a timed window. It
 * completes when one window holds flyAxekillCount kills.
 */
using UnityEngine;

public class KanggoKillCJ : CJItem 
{
	public string kanggoName = "kanggo";
	public int flyAxekillCount;
	private BaseCharactor hero;
	private string flyAxeSkillId;

	private float _beginSkillTime;
	private int _killCount;

	/// <summary>
	/// The window length in seconds, measured from the first kill of a window; the window does not
	/// slide.
	/// </summary>
	private float checkTime = 2;
	void Awake() 
	{
		if(GameManager.inMainScene || GameManager.gameMode == GameMode.WWWBattle)
		{
			gameObject.SetActive(false);
			return;
		}
	}

	protected override bool DoCheck()
	{
		if(FBattleManager.instance != null)
		{
			// The lookup repeats on each check until the hero exists, and it subscribes only once
			// because hero stays set.
			if(hero == null)
			{
				for(int i = 0; i < FBattleManager.instance.heros.Count; i ++)
				{
					if(FBattleManager.instance.heros[i] != null && FBattleManager.instance.heros[i].charactorName == kanggoName)
					{
						hero = FBattleManager.instance.heros[i];
						hero.controller.OnCreateFatalHurtEvent += OnGetFatalHurtEvent;

						for(int j = 0; j < hero.skillManager.skills.Count; j ++)
						{
							if(hero.skillManager.skills[j] is RoFlyAxeSkill)
							{
								// If several skills match, the last one's id is kept.
								flyAxeSkillId = hero.skillManager.skills[j].id;
							}
						}
						break;
					}
				}
			}
			if(hero != null)
			{
				return _killCount >= flyAxekillCount;
			}
		}
		return false;
	}

	void OnGetFatalHurtEvent (HurtData hd)
	{
		if(hd.fromType == HurtFromType.ChaSkill && hd.skill.id == flyAxeSkillId)
		{
			// With kills at 10.0, 11.5 and 11.9 seconds the count reaches 3; a kill at 12.5 is
			// past 10.0 + 2, so it starts a new window at 1.
			if(_beginSkillTime + checkTime >= Time.time)
			{
				_killCount ++;
			}
			else
			{
				_beginSkillTime = Time.time;
				_killCount = 1;
			}
		}
	}
}
