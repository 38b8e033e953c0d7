/*
 * Shows one hero skill as a button: SetSkill stores the skill and hero and shows the object with
 * the skill icon, or hides it for a null skill. Update then fills a mask by the share of cooldown
 * left and switches the border between the normal and in-cooldown colors.
 */
using UnityEngine;
using UnityEngine.UI;

public class SUIBottomHeroSkillBtt : MonoBehaviour {
	public Image icon;
    public Image mask;
    public Image border;

    public Color normalBorderColor;
    public Color inCDBorderColor;

    private ABaseSkill _skill;
    private BaseCharactor _hero;

    public void SetSkill(ABaseSkill skill,BaseCharactor hero){
        _skill=skill;
        _hero =hero;
        if(_skill!=null){
            Show();
            icon.sprite=_skill.icon;
        }else{
            Hide();
        }
    }

	void Update () {
        // A missing or dead hero only changes the border; the mask keeps its last fill.
        if(_hero==null||_hero.dead){
            border.color=inCDBorderColor;
        }else{
            if(_skill!=null&&_skill.level>0){
                if(_skill.leftCd==0){
                    mask.fillAmount=0;
                    border.color=normalBorderColor;
                }else{
                    // Example: 3 left of a 12 cooldown gives a fill of 0.25.
                    float per=_skill.leftCd/_skill.GetCurrentLevelCD();
                    mask.fillAmount=per;
                    border.color=inCDBorderColor;
                }
            }else{
                // A missing skill or one at level 0 is drawn fully masked.
                mask.fillAmount=1;
                border.color=inCDBorderColor;
            }
        }
	}

    public void Hide(){
        gameObject.SetActive(false);
    }
    public void Show(){
        gameObject.SetActive(true);
    }
	
}
