/*
 * Lays out the shop gift buttons in one row. Refresh picks which buttons are shown, widens this
 * frame to fit them and spaces them bttWidth apart. It runs on every enable, and the noob and
 * new-year package scripts call it again after a purchase.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MainUIGiftPanelList : MonoBehaviour {
	public MainUIShopGiftPackageBtt noobBtt;
	public MainUIShopGiftPackageBtt goodBtt;
	public MainUIShopGiftPackageBtt bigBtt;
	public MainUIShopGiftPackageBtt newYearBtt;

	public string newYearBegin;
	public string newYearEnd;

	//每个按钮的宽度
	public float bttWidth;
	//第一个按钮和左右边框的距离
	public float frontPadding;
	public float framePadding;

	private static MainUIGiftPanelList _instance;
	public static MainUIGiftPanelList instance {
		get {
			return _instance;
		}
	}

	void Awake () {
		_instance = this;
	}

	void OnEnable () {
		Refresh();
	}

	/// <summary>
	/// 刷新面板中出现的按钮
	/// </summary>
	public void Refresh () {
		List<MainUIShopGiftPackageBtt> btts = new List<MainUIShopGiftPackageBtt>();

		//新手礼包
		if (GameManager.archive.otherData.signData.noobGift == 2) {
			noobBtt.gameObject.SetActive(false);
		}
		else {
			noobBtt.gameObject.SetActive(true);
			btts.Add(noobBtt);
		}

		//高级礼包
		btts.Add(goodBtt);
		//豪华礼包
		btts.Add(bigBtt);

		//检查是不是在新年礼包期
		if (!GameManager.archive.otherData.signData.newYearGift) {
			DateTime b = GlobalUtil.ParsTime(newYearBegin);
			DateTime e = GlobalUtil.ParsTime(newYearEnd);
			DateTime now = GlobalUtil.GetNowDateTime();

			if (DateTime.Compare(now, b) > 0 && DateTime.Compare(now, e) < 0) {
				newYearBtt.gameObject.SetActive(true);
				btts.Add(newYearBtt);
			}
			else {
				newYearBtt.gameObject.SetActive(false);
			}
		}
		else {
			newYearBtt.gameObject.SetActive(false);
		}

		/**
		 * 设置控制区默认大小和frame的大小
		 */
		RectTransform frameTrans = base.GetComponent<RectTransform>();
		Vector2 frameSize = frameTrans.sizeDelta;
		// The width is framePadding plus one bttWidth per button, so 20 + 3 × 200 = 620.
		frameSize.x = framePadding + btts.Count * bttWidth;
		frameTrans.sizeDelta = frameSize;

		/**
		 * 设置按钮的位置
		 */
		//第一个按钮的起点
		float startX = -bttWidth * btts.Count * 0.5f + frontPadding + 0.5f * bttWidth;
		for (int i = 0; i < btts.Count; i ++) {
			RectTransform rShow = btts[i].GetComponent<RectTransform>();
			Vector2 pos = rShow.anchoredPosition;
			pos.x = startX + i * bttWidth;
			rShow.anchoredPosition = pos;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.A)) {
			Refresh();
		}
	}
}
