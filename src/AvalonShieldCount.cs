/*
 * Counts shield activations into the archive: it adds a handler to the static MagicShieldSkill
 * event on Start and removes it on destroy. Each activation adds one, but only outside replay mode
 * and only for an allied caster whose charactorName equals avalonName.
 */
using UnityEngine;

public class AvalonShieldCount : MonoBehaviour
{
    public string avalonName = "Avalon";
    void Start()
    {
        MagicShieldSkill.OnActiveEvent += OnSkillActive;
    }

    void OnDestroy()
    {
        MagicShieldSkill.OnActiveEvent -= OnSkillActive;
    }

    void OnSkillActive(MagicShieldSkill skill)
    {
        if (GameVedioManager.instance.mode != GameVedioMode.rePlay && skill.cha != null && skill.cha.charactorName == avalonName && skill.cha.camp == CampType.Alliance && GameManager.archive != null)
        {
            GameManager.archive.cj.avalonShieldCount ++;
        }
    }
}
