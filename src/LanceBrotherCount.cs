/*
 * Adds the count passed with each CallSkullSoldierSkill activation to the archive. This happens
 * only outside replays and only for an allied character named heroName. The component is disabled
 * in the main scene and in WWWBattle mode.
 */
using UnityEngine;

public class LanceBrotherCount : MonoBehaviour
{
    public string heroName = "Lance_hero";
    private BaseCharactor hero;
    void Awake()
    {
        if (GameManager.inMainScene || GameManager.gameMode == GameMode.WWWBattle)
        {
            gameObject.SetActive(false);
        }
        else
        {
            // Plain assignment replaces whatever handler the static field held before.
            CallSkullSoldierSkill.OnActiveEvent = OnActive;
        }
    }

    private void OnActive(CallSkullSoldierSkill skill, int count)
    {
        if (GameVedioManager.instance.mode != GameVedioMode.rePlay && GameManager.archive != null && skill.cha.charactorName == heroName && skill.cha.camp == CampType.Alliance)
        {
            GameManager.archive.cj.lanceBrotherCount += count;
        }
    }
}
