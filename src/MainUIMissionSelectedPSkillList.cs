/*
 * Renders the selected-skill slots from the archive's lastPSkills, after pruning names whose skill
 * has no level.
 */
using UnityEngine;

public class MainUIMissionSelectedPSkillList : MonoBehaviour
{

    public MainUIMissionSelectedPSkillBtt[] selectedPSkillBtts = new MainUIMissionSelectedPSkillBtt[3];

    #region 公共方法
    public void Render(){
        //首先检查缓存中的开启技能是否有效
        for(int i=GameManager.archive.lastPSkills.Count-1;i>=0;i--){
            // The loop runs backward so RemoveAt does not shift entries still to be checked.
            if(GameManager.archive.GetPskill(GameManager.archive.lastPSkills[i]).level <=0){
                GameManager.archive.lastPSkills.RemoveAt(i);
            }
        }
        //渲染技能
        for(int i =0;i<selectedPSkillBtts.Length;i++){
            // Names beyond the slot count stay in lastPSkills but are not shown; slots past the
            // list end are cleared with null.
            if(i < GameManager.archive.lastPSkills.Count){
                selectedPSkillBtts[i].SetPSkill(GameManager.archive.GetPskill(GameManager.archive.lastPSkills[i]));
            }else{
                selectedPSkillBtts[i].SetPSkill(null);
            }
        }
    }
    #endregion
}
