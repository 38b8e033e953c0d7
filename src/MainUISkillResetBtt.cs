/*
 * Resets the current hero's skill levels through the skill panel, with yesSound if any level was
 * above 0 and noSound otherwise.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MainUISkillResetBtt : UIYesOrNoBtt, IPointerClickHandler
{
	public void OnPointerClick(PointerEventData eventData)
	{
		if (MainUIHeroPanel.instance.skillPanel.RestSkillPoint())
		{
			GlobalSoundManager.instance.PlaySound(yesSound);
		}
		else
		{
			GlobalSoundManager.instance.PlaySound(noSound);
		}
	}
}
