/*
 * Each frame shows the current hero button's spare skill point count, and hides the tip root when
 * that count is 0 or less.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUISkillTip : MonoBehaviour
{
	public GameObject tipRoot;
	public Text count;

	void Update()
	{
		int restPoints = MainUIHeroPanel.instance.currentHeroBtt.restSkillPoint;
		if (restPoints > 0)
		{
			tipRoot.SetActive(true);
			count.text = restPoints + string.Empty;
		}
		else
		{
			tipRoot.SetActive(false);
		}
	}
}
