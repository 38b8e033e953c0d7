/*
 * Healing buff that always lasts 5 seconds and fires an animator trigger on Enter; each Cure call
 * heals the character by amount.
 */
using UnityEngine;

/// <summary>
/// 治疗
/// </summary>
public class CureBuff : BaseBuff
{
    public Animator anim;
    public string aniTriggerParam = "heal";

    protected override void Enter()
    {
        base.Enter();
        timeLength = 5;
        anim.SetTrigger(aniTriggerParam);

    }

    /// <summary>
    /// 治疗
    /// </summary>
    public void Cure()
    {
        if (buffManager != null)
        {
            buffManager.charactor.controller.Cure(amount);
        }
    }
}
