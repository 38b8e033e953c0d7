/*
 * Reset button for skill points: it asks MainUIPSkillPanel to open the reset confirmation and
 * plays the yes sound when a dialog opened, or the no sound when no points have been spent.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MainUIPSkillResetBtt : UIYesOrNoBtt, IPointerClickHandler
{

    public void OnPointerClick(PointerEventData eventData)
    {
		
        if (MainUIPSkillPanel.instance.ShowResetSurePanel())
        {
            //表示点击了当前按钮
            GlobalSoundManager.instance.PlaySound(yesSound);
        }
        else
        {
            GlobalSoundManager.instance.PlaySound(noSound);
        }
    }
}
