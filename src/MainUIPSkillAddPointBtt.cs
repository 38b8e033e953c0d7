/*
 * Button that asks MainUIPSkillPanel to add a point to the selected skill, playing the yes sound
 * only when the point was added and the no sound otherwise.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MainUIPSkillAddPointBtt : UIYesOrNoBtt,IPointerClickHandler {
	public void OnPointerClick (PointerEventData eventData)
	{
		//增加技能点
        if (MainUIPSkillPanel.instance.AddSkillPoint())
        {
            GlobalSoundManager.instance.PlaySound(yesSound);
        }
        else
        {
            GlobalSoundManager.instance.PlaySound(noSound);
        }
	}
}
