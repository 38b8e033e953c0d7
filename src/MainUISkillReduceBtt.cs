/*
 * Tries to take a point off the selected skill, playing yesSound when the level drops and noSound
 * when nothing changed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MainUISkillReduceBtt : UIYesOrNoBtt, IPointerClickHandler
{
	public void OnPointerClick(PointerEventData eventData)
	{
		if (MainUIHeroPanel.instance.skillPanel.ReduceSkillPoint())
		{
			GlobalSoundManager.instance.PlaySound(yesSound);
		}
		else
		{
			GlobalSoundManager.instance.PlaySound(noSound);
		}
	}
}
