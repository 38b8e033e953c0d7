/*
 * Tries to add a point to the skill panel's selected skill, playing yesSound on success and
 * noSound when refused.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MainUISkillAddBtt : UIYesOrNoBtt, IPointerClickHandler
{
	public void OnPointerClick(PointerEventData eventData)
	{	
		if (MainUIHeroPanel.instance.skillPanel.AddSkillPoint())
		{
			GlobalSoundManager.instance.PlaySound(yesSound);
		}
		else
		{
			GlobalSoundManager.instance.PlaySound(noSound);
		}
	}
}
