using UnityEngine;

/// <summary>
/// Counts player-side Crow avatar activations outside replays.
/// </summary>
public class CrowAvatarCount : MonoBehaviour
{
    public string heroName = "Crow";
    void Start()
    {
        AvatarSkill.OnActiveEvent += OnSkillActive;
    }

    void OnDestroy()
    {
        AvatarSkill.OnActiveEvent -= OnSkillActive;
    }

    void OnSkillActive(AvatarSkill skill)
    {
        if (GameVedioManager.instance.mode != GameVedioMode.rePlay && skill.cha != null && skill.cha.charactorName == heroName && skill.cha.camp == CampType.Alliance && GameManager.archive != null)
        {
            GameManager.archive.cj.crowAvatarCount ++;
        }
    }
}
