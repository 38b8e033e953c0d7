/*
 * Moves the character to targetCamp and marks it dominated while active; Exit restores the saved
 * camp before the base Exit removes the buff.
 */
using UnityEngine;

/// <summary>
/// 支配，使得敌对关系变为同盟阵营
/// </summary>
public class DominateBuff : BaseBuff {
    public Animator anim;
    public string aniParam;

    private CampType _orignalCamp;
    public CampType targetCamp;
    protected override void Enter()
    {
        if (AnimatorExtention.HasParameter(anim,aniParam))
        {
            anim.SetBool(aniParam,true);
        }
        // Saved before being overwritten; Exit restores from this field, not from cha.orignalCamp.
        _orignalCamp=cha.camp;
        cha.orignalCamp = _orignalCamp;
        cha.dominated = true;
        cha.camp = targetCamp;
        base.Enter();
    }

    protected override void Exit()
    {
        cha.camp = _orignalCamp;
        cha.dominated = false;
        base.Exit();
    }
}
