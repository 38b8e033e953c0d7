/*
 * Next-level skill row that adds the required hero level and redoes its layout after the texts are
 * set.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUIHeroSkillNextLevelPropertyRect : PropertyRect
{
	public Text need;

	public void Set(string des, int needLevel)
	{
		CheckInit();
		value.text = des;
		need.text = needLevel + string.Empty;

		ResetRect();
	}
}
