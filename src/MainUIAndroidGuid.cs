/*
 * Guides the player through pet, day task, month sign and newbie gift in that order, and keeps
 * progress in flags under GameManager.archive.otherData.guid. While none of the guided panels is
 * open, Update lights the arrow of the first unfinished step. Each Show method hides its arrow,
 * opens its panel and sets its flag, so the next arrow appears once that panel closes.
 */
using UnityEngine;

public class MainUIAndroidGuid : MonoBehaviour
{
	public GameObject petArrow;
	public GameObject dayTaskArrow;
	public GameObject monthSignArrow;
	public GameObject noobGiftArrow;
	public GameObject bqPanel;

	public USignManager uSignManager;

	public GameObject root;

	void Awake()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			gameObject.SetActive(false);
		}
	}

	void Start()
	{
		// The guide runs only after the earlier UI guide has finished and before this guide's own
		// fAGuid flag is set.
		if (GameManager.archive.otherData.guid.fAGuid || !GameManager.archive.otherData.finishUIGuid)
		{
			gameObject.SetActive(false);
		}
		else
		{
			root.SetActive(true);

			// With no 7-day panel, or one that is over, the day-task step is marked done so that
			// step is skipped.
			if (U7DayPanelRoot.instance == null || U7DayPanelRoot.instance.IsOver())
			{
				GameManager.archive.otherData.guid.dayTask = true;
			}
		}
	}

	public void ShowPetPanel()
	{
		petArrow.SetActive(false);
		MainUIPetPanel.instance.Show(true);

		GameManager.archive.otherData.guid.pet = true;
	}

	public void ShowDayTaskPanel()
	{
		dayTaskArrow.SetActive(false);
		U7DayPanelRoot.instance.Show(true);

		GameManager.archive.otherData.guid.dayTask = true;
	}

	public void ShowMonthSignPanel()
	{
		monthSignArrow.SetActive(false);
		uSignManager.Show();

		GameManager.archive.otherData.guid.mSign = true;
	}

	public void ShowGiftPanel()
	{
		noobGiftArrow.SetActive(false);

		bqPanel.SetActive(true);

		GameManager.archive.otherData.guid.noobGift = true;
		GameManager.archive.otherData.guid.fAGuid = true;
		gameObject.SetActive(false);
	}

	void Update()
	{
			if (!MainUIPetPanel.instance.isShow && (U7DayPanelRoot.instance == null || !U7DayPanelRoot.instance.isShow) && !uSignManager.gameObject.activeSelf && !bqPanel.activeSelf)
			{
				if (!GameManager.archive.otherData.guid.pet)
				{
					petArrow.SetActive(true);
				}
				else if (!GameManager.archive.otherData.guid.dayTask)
				{
					dayTaskArrow.SetActive(true);
				}
				else if (!GameManager.archive.otherData.guid.mSign)
				{
					monthSignArrow.SetActive(true);
				}
				else if (!GameManager.archive.otherData.guid.noobGift)
				{
					noobGiftArrow.SetActive(true);
				}
				else
				{
					// Reached when all four step flags are already set, e.g. from a loaded
					// archive.
					GameManager.archive.otherData.guid.fAGuid = true;
					gameObject.SetActive(false);
				}
			}
	}
}
