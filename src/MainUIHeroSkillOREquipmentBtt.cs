/*
 * Tab button whose Animator "selected" flag marks the chosen tab, with a static field so that only
 * one tab stays selected. A burst of quick clicks also opens MainUIHeroPanel.ShowComInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainUIHeroSkillOREquipmentBtt : MainUISimpleBtt, IPointerClickHandler
{
	public Animator ani;

	static MainUIHeroSkillOREquipmentBtt currentBtt;

	string selectParam = "selected";
	float interval = 0.4f;

	int count;
	float lastClickTime;

	public void OnPointerClick(PointerEventData eventData)
	{
		// A click within 0.4 s of the last one adds to count, so 21 such clicks reach 20; Update
		// resets count after a longer pause.
		if (lastClickTime + interval > Time.time)
		{
			count++;
		}
		lastClickTime = Time.time;

		GlobalSoundManager.instance.PlaySound(clickSound);
		SelectShow(true);
	}

	public void SelectShow(bool show)
	{
		ani.SetBool(selectParam, show);
		if (currentBtt != this)
		{
			if (currentBtt != null)
			{
				currentBtt.SelectShow(false);
			}
			currentBtt = this;
		}
	}

	public bool IsShow()
	{
		return ani.GetBool(selectParam);				
	}

	void Update()
	{
		if (lastClickTime + interval < Time.time)
		{
			count = 0;
		}

		if (count >= 20)
		{
			count = 0;

			//显示调试信息
			MainUIHeroPanel.ShowComInfo();
		}
	}
}
