/*
 * Counts NarrowSkill activations by an allied character named yanghaoName into the archive,
 * ignoring replays. It subscribes to the static event on Start and unsubscribes on destroy.
 */
using UnityEngine;

public class YangHaoNarrowCount : MonoBehaviour
{
    public string yanghaoName = "Yanghao";
    void Start()
    {
        NarrowSkill.OnActiveEvent += OnSkillActive;
    }

    void OnDestroy()
    {
        NarrowSkill.OnActiveEvent -= OnSkillActive;
    }

    void OnSkillActive(NarrowSkill skill)
    {
        if (GameVedioManager.instance.mode != GameVedioMode.rePlay && skill.cha != null && skill.cha.charactorName == yanghaoName && skill.cha.camp == CampType.Alliance && GameManager.archive != null)
        {
            GameManager.archive.cj.yanghaoNarrowCount++;
        }
    }
}
