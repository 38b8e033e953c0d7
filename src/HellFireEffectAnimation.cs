/*
 * Takes its camp from pSkill when activated, plays the hell_fire animator trigger and removes
 * itself after lifeTime.
 */
using System.Collections.Generic;
using UnityEngine;

public class HellFireEffectAnimation : EffectAnimation {
    private List<BaseCharactor> targets = new List<BaseCharactor>();
    public Animator ani;

    public CampType camp;

    /// <summary>
    /// 允许叠加个人效果
    /// </summary>
    public bool superPosition;

    public override void Active() {
        camp = pSkill.camp;
        ani.SetTrigger("hell_fire");
        Invoke("RemoveSelf", lifeTime);
    }

    public override void TriggerSkill(BaseCharactor target) {
        // Without superPosition each target triggers once; with it every call triggers, while the
        // list still holds each target once.
        if (superPosition || !targets.Contains(target)) {
            if (!targets.Contains(target)) {
                targets.Add(target);
            }
            base.TriggerSkill(target);
        }
    }
}
