/*
 * Skill icon button on the hero panel. SetSkill shows the skill's icon, or hides the whole button
 * when given null. A click opens the panel's skill tooltip positioned for this button's index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class MainUIBaikeSkillShowBtt : MonoBehaviour ,IPointerClickHandler
{
    public Image icon;
    private int _index;
    private ABaseSkill skill;
    
    public void SetSkill(ABaseSkill newSkill)
    {
        skill = newSkill;
        if (skill != null)
        {
            gameObject.SetActive(true);
            icon.gameObject.SetActive(true);
            icon.sprite = skill.icon;
        }
        else
        {
            icon.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }
    }

    public int index
    {
        get { return _index;
        }
        set { _index = value;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // A click on a button without a skill does nothing.
        if (skill != null)
        {
            MainUIBaikePanel.instance.skillInfoTipPanel.ShowSkill(_index, skill);
        }
    }
}
