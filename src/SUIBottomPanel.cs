/*
 * Panel that shows and hides by setting an animator bool. It holds arrays of SUIBottomHeroBtt and
 * SUIBottomPSkillBtt, each sized three, and its Init does nothing.
 */
using UnityEngine;

public class SUIBottomPanel : UIPanel {
    public string aniParam="on";
    public Animator ani;
    public SUIBottomHeroBtt[] heroBtts=new SUIBottomHeroBtt[3];

    public SUIBottomPSkillBtt[] pskillBtts=new SUIBottomPSkillBtt[3];

    public override void Show(){
        ani.SetBool(aniParam,true);
    }
    public override void Hide(){
        ani.SetBool(aniParam,false);
    }
    public override void Init(){

    }
}
