/*
 * Bridges the game to a second native Android payment library using the same pattern as
 * DxPayStore, with only the direct purchase path and no server order step. Native calls are posted
 * to the Android UI thread. Results come back by name to the persistent "ltPayStore" object, which
 * turns them into bool callbacks held in fields.
 */
using UnityEngine;
using System;
using Syrivel.Utils;

public class LtPayStore : MonoBehaviour 
{
	private const string SUCCESS_CODE = "0";
	private const string FAILED_CODE = "1";
	private const string OTHER_CODE = "2";

	private static LtPayStore _instance;

	/// <summary>
	/// The object name set here must match the name passed to the native calls, since that is how
	/// results reach OnFinishBuy and OnSureExit.
	/// </summary>
	public static LtPayStore instance
	{
		get 
		{
			if(_instance == null)
			{
				GameObject go = new GameObject ();
				go.name = "ltPayStore";
				_instance = go.AddComponent<LtPayStore> ();
				DontDestroyOnLoad (go);
			}

			return _instance; 
		}
	}

	private AndroidJavaClass _ltPayUtil;
	/// <summary>
	/// Holds one purchase callback at a time; a new Buy replaces it.
	/// </summary>
	private Action<bool> _OnFinishBuyEvent;

	private AndroidJavaClass ltPayUtil
	{
		get 
		{
			if(_ltPayUtil == null)
			{
				_ltPayUtil = new AndroidJavaClass("com.soldavia.ltpay.LtPayUtil");
			}
			
			return _ltPayUtil;
		}
	}

	public void InitApp()
	{
		AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject curActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
		
		curActivity.Call ("runOnUiThread", new AndroidJavaRunnable (()=>
			{
				ltPayUtil.CallStatic("initApp", curActivity);
			})
		);
	}

	public void Buy(string billingIndex, Action<bool> OnFinishBuyEvent)
	{
		_OnFinishBuyEvent = OnFinishBuyEvent;

		AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject curActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
		
		curActivity.Call ("runOnUiThread", new AndroidJavaRunnable (()=>
			{
				ltPayUtil.CallStatic("buy", curActivity, billingIndex, "ltPayStore", "OnFinishBuy");
			})
		);
	}
	
	/// <summary>
	/// Splits the result on commas: field 0 is the code and field 1 is only logged. Code "0"
	/// reports true and anything else reports false. Nothing is reported if no callback was set.
	/// </summary>
	private void OnFinishBuy(string result)
	{
		string[] p = result.Split (',');
		Debug.Log ("完成购买:" + p[1] + ",购买结果:" + p[0]);
		if(_OnFinishBuyEvent != null)
		{
			if(p[0] == SUCCESS_CODE)
			{
				_OnFinishBuyEvent(true);
			}
			else
			{
				_OnFinishBuyEvent(false);
			}
		}
	}

	private Action<bool> _OnFinishExit;

	public void Exit(Action<bool> OnFinishExit)
	{
		_OnFinishExit = OnFinishExit;
		
		AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject curActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");

		curActivity.Call ("runOnUiThread", new AndroidJavaRunnable (()=>
			{
				ltPayUtil.CallStatic("exit", curActivity, "ltPayStore", "OnSureExit");
			})
		);
	}

	public void ShowMoreGame()
	{
		AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject curActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
		
		curActivity.Call ("runOnUiThread", new AndroidJavaRunnable (()=>
			{
				ltPayUtil.CallStatic("viewMoreGames", curActivity);
			})
		);
	}

	/// <summary>
	/// Only the exact string "true" confirms the exit.
	/// </summary>
	private void OnSureExit(string result)
	{
		if(_OnFinishExit != null)
		{
			if(result == "true")
			{
				_OnFinishExit(true);
			}
			else
			{
				_OnFinishExit(false);
			}
		}
	}
}
