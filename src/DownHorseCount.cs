/*
 * Counts DownHorseSkill activations by an allied character named heroName into the archive,
 * skipping replays. It subscribes to the static event on Start and unsubscribes on destroy.
 */
using UnityEngine;

public class DownHorseCount : MonoBehaviour
{
    public string heroName = "Eoghan_on_horse_hero";
    void Start()
    {
        DownHorseSkill.OnActiveEvent += OnSkillActive;
    }
    void OnDestroy()
    {
        DownHorseSkill.OnActiveEvent -= OnSkillActive;
    }

    void OnSkillActive(DownHorseSkill skill)
    {
        if (GameVedioManager.instance.mode != GameVedioMode.rePlay && skill.cha != null && skill.cha.charactorName == heroName && skill.cha.camp == CampType.Alliance && GameManager.archive != null)
        {
            GameManager.archive.cj.eoghanDownHorseCount ++;
        }
    }
}
