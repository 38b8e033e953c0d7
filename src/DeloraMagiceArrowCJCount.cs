/*
 * Counts kills by the magic arrow skill. When the battle begins, it finds the first hero named
 * heroName, listens to that hero's fatal-hurt event and remembers the id of its DeloraMagicArrow
 * skill. Each fatal hurt whose skill has that id then adds one to the archive counter.
 */
using UnityEngine;

public class DeloraMagiceArrowCJCount : MonoBehaviour
{
    public string heroName = "Delora";
    private string skillId = string.Empty;
	void Start ()
	{
	    if (FBattleManager.instance != null)
	    {
            FBattleManager.instance.OnBeginEvent += OnBeginBattle;
	    }
	}

    private void OnBeginBattle()
    {
        for (int i = 0; i < FBattleManager.instance.heros.Count; i++)
        {
            if (FBattleManager.instance.heros[i] != null && FBattleManager.instance.heros[i].charactorName == heroName)
            {
                BaseCharactor hero = FBattleManager.instance.heros[i];
                hero.controller.OnCreateFatalHurtEvent += OnGetFatalHurtEvent;

                // If the hero has several DeloraMagicArrow skills, the id of the last one is kept.
                for (int j = 0; j < hero.skillManager.skills.Count; j++)
                {
                    if (hero.skillManager.skills[j] is DeloraMagicArrow)
                    {
                        skillId = hero.skillManager.skills[j].id;
                    }
                }
                break;
            }
        }
    }

    private void OnGetFatalHurtEvent(HurtData hd)
    {
        if (hd.skill != null && hd.skill.id == skillId && GameManager.archive != null)
        {
            GameManager.archive.cj.deloraMagicArrowKillCount ++;
        }
    }
}
