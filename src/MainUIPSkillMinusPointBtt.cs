/*
 * Button that starts removing a point from the selected skill. When reduction is possible it plays
 * the yes sound and opens a confirmation; the level and diamonds change only if the player
 * confirms.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MainUIPSkillMinusPointBtt : UIYesOrNoBtt,IPointerClickHandler {

	public void OnPointerClick (PointerEventData eventData)
	{
		//减少技能点
        if (MainUIPSkillPanel.instance.CanReduceSkillPoint())
        {
            GlobalSoundManager.instance.PlaySound(yesSound);
            MainUIPSkillPanel.instance.ShowMinusSurePanel();
            
        }
        else
        {
            GlobalSoundManager.instance.PlaySound(noSound);
        }
	}
}
