/*
 * Detects the phone's SMS payment type through a native call and routes purchases, exit and "more
 * games" requests to the matching carrier helper. Init only starts detection; the answer arrives
 * later in OnFinishGetSmsType, which stores it and initializes that carrier's helper. Until then
 * the type is null, so canPay is false, Buy reports false and Exit reports true.
 */
using UnityEngine;
using System;

public class SWUtil : MonoBehaviour 
{
	public const string SMS_TYPE_NULL = "0";
	public const string SMS_TYPE_YD = "1";
	public const string SMS_TYPE_DX = "2";
	public const string SMS_TYPE_LT = "3";

	private static SWUtil _instance;

	public static SWUtil instance
	{
		get
		{
			if(_instance == null)
			{
				GameObject go = new GameObject();
				go.name = "SWUtil";
				_instance = go.AddComponent<SWUtil>();
				GameObject.DontDestroyOnLoad(go);
			}
			return _instance;
		}
	}

	private string currentSMSType;
	public string SMSType
	{
		get
		{
			return currentSMSType;
		}
	}

	/// <summary>
	/// Invoked by name from the native side using the object name passed in Init. Types other than
	/// SMS_TYPE_YD, SMS_TYPE_DX and SMS_TYPE_LT are stored without initializing any helper.
	/// </summary>
	private void OnFinishGetSmsType(string smsType)
	{
		currentSMSType = smsType;
		if(currentSMSType == SMS_TYPE_DX)
		{
			DxPayUtil.Init();
		}
		else if(currentSMSType == SMS_TYPE_LT)
		{
			LtPayUtil.Init();
		}
		else if(currentSMSType == SMS_TYPE_YD)
		{
			YdPayUtil.Init();
		}
	}

	public bool canPay
	{
		get
		{
			return (currentSMSType != null && currentSMSType != SMS_TYPE_NULL);
		}
	}

	public void Init()
	{
		AndroidJavaClass smsTypeUtilClz = new AndroidJavaClass("com.soldavia.util.SmsTypeUtil");
		AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject curActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
		// Passes this object's name and the callback name so the result can be sent back here.
		smsTypeUtilClz.CallStatic("getSmsType", curActivity, this.gameObject.name, "OnFinishGetSmsType");
	}

	public void Buy(int index, Action<bool> OnFinishBuy)
	{
		if(currentSMSType == SMS_TYPE_DX)
		{
			// The carrier paid through DxPayUtil takes a price string; for example, a
			// moneys[index] of 6 becomes "6".
			string price = PayConfigUtil.config.moneys[index] + "";
			DxPayUtil.Buy(price, OnFinishBuy);
		}
		else if(currentSMSType == SMS_TYPE_LT)
		{
			string billingId = PayConfigUtil.config.ltBItems[index];
			LtPayUtil.Buy(billingId, OnFinishBuy);
		}
		else if(currentSMSType == SMS_TYPE_YD)
		{
			string billingId = PayConfigUtil.config.ydBItems[index];
			YdPayUtil.Buy(billingId, OnFinishBuy);
		}
		else
		{
			OnFinishBuy(false);
		}
	}

	public void Exit(Action<bool> OnFinishExit)
	{
		if(currentSMSType == SMS_TYPE_DX)
		{
			DxPayUtil.Exit(OnFinishExit);
		}
		else if(currentSMSType == SMS_TYPE_LT)
		{
			LtPayUtil.Exit(OnFinishExit);
		}
		else if(currentSMSType == SMS_TYPE_YD)
		{
			YdPayUtil.Exit(OnFinishExit);
		}
		else
		{
			OnFinishExit(true);
		}
	}

	/// <summary>
	/// For any other type this does nothing.
	/// </summary>
	public void ShowMoreGame()
	{
		if(currentSMSType == SMS_TYPE_DX)
		{
			DxPayUtil.ShowMoreGame();
		}
		else if(currentSMSType == SMS_TYPE_LT)
		{
			LtPayUtil.ShowMoreGame();
		}
		else if(currentSMSType == SMS_TYPE_YD)
		{
			YdPayUtil.ShowMoreGame();
		}
	}
}
