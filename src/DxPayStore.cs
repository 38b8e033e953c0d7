/*
 * Bridges the game to a native Android payment library for one carrier, posting each native call
 * to the Android UI thread and turning the string results sent back into bool callbacks. A single
 * lazily created, scene-persistent DxPayStore object receives those results by name. Buy goes
 * straight to the native library. BuyWithNet first opens an order on the IAP server, then pays
 * natively with that order id, then closes the order on the server, and reports true only when all
 * three steps succeed. Pending callbacks and order data live in fields, so one purchase should
 * finish before the next starts.
 */
using UnityEngine;
using System;
using Syrivel.Utils;

public class DxPayStore : MonoBehaviour 
{
	/// <summary>
	/// Native results begin with one of these codes; only SUCCESS_CODE counts as a successful
	/// purchase.
	/// </summary>
	private const string SUCCESS_CODE = "0";
	private const string FAILED_CODE = "1";
	private const string OTHER_CODE = "2";

	private static DxPayStore _instance;

	/// <summary>
	/// Creates the receiving GameObject on first use. Its name must stay equal to the object name
	/// passed to the native calls below, or results cannot reach this instance.
	/// </summary>
	public static DxPayStore instance
	{
		get 
		{
			if(_instance == null)
			{
				GameObject go = new GameObject ();
				go.name = "dxPayStore";
				_instance = go.AddComponent<DxPayStore> ();
				DontDestroyOnLoad (go);
			}

			return _instance; 
		}
	}

	private AndroidJavaClass _dxPayUtil;
	/// <summary>
	/// Holds one purchase callback at a time; a new Buy or BuyWithNet replaces it, so overlapping
	/// purchases report only to the latest caller.
	/// </summary>
	private Action<bool> _OnFinishBuyEvent;

	/// <summary>
	/// Resolves the native helper class once and reuses it for all later calls.
	/// </summary>
	private AndroidJavaClass dxPayUtil
	{
		get 
		{
			if(_dxPayUtil == null)
			{
				_dxPayUtil = new AndroidJavaClass("com.soldavia.dxpay.DxPayUtil");
			}

			return _dxPayUtil;
		}
	}

	/// <summary>
	/// Fetches the current Unity Android activity and queues the native init call on its UI thread,
	/// so it runs later rather than inside this call.
	/// </summary>
	public void InitApp()
	{
		AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject curActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");

		curActivity.Call ("runOnUiThread", new AndroidJavaRunnable (()=>
			{
				dxPayUtil.CallStatic("initApp", curActivity);
			})
		);
	}

	public void Buy(string billingIndex, Action<bool> OnFinishBuyEvent)
	{
		// The callback is stored before the native call is queued, so it is already in place when
		// the result arrives.
		_OnFinishBuyEvent = OnFinishBuyEvent;

		AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject curActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");

		curActivity.Call ("runOnUiThread", new AndroidJavaRunnable (()=>
			{
				// Passes this object's name and the method to invoke with the result; the answer
				// comes back in OnFinishBuy.
				dxPayUtil.CallStatic("buy", curActivity, billingIndex, "dxPayStore", "OnFinishBuy");
			})
		);
	}

	/// <summary>
	/// Starts the three-step server flow: NewOrder, then native payment in OnFinishNewOrder, then
	/// FinishOrder. The callback fires once, at the first failure or after the last step.
	/// </summary>
	public void BuyWithNet(string price,  Action<bool> OnFinishBuyEvent)
	{
		_OnFinishBuyEvent = OnFinishBuyEvent;
		NewOrder (price);
	}

	private string _billingIndex;
	/// <summary>
	/// _price and _orderId carry values between the asynchronous steps of the server flow.
	/// </summary>
	private string _price;
	private string _orderId;

	/// <summary>
	/// Posts the account, server and amount to the order endpoint; the reply arrives in
	/// OnFinishNewOrder.
	/// </summary>
	private void NewOrder(string price)
	{
		_price = price;

		WWWForm wwwForm = new WWWForm ();
		wwwForm.AddField ("username", WWWNetwork.username);
		wwwForm.AddField ("serverName", WWWNetwork.serverName);
		wwwForm.AddField ("money", price);

		WWWNetwork.instance.Connect (WWWUrlConst.iapServerUrl + "check/newOrder", wwwForm, OnFinishNewOrder);
	}

	/// <summary>
	/// A transport error or a false status ends the purchase with false. Otherwise the orderId from
	/// the reply and the saved price are handed to native payment.
	/// </summary>
	private void OnFinishNewOrder(WWWWraper wp)
	{
		if (wp.error != null) 
		{
			_OnFinishBuyEvent (false);
		} 
		else 
		{
			if (wp.status) 
			{
				_orderId = wp.GetString ("orderId");

				AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject curActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");

				curActivity.Call ("runOnUiThread", new AndroidJavaRunnable (()=>
					{
						dxPayUtil.CallStatic("buyWithNet", curActivity, _orderId, _price, "dxPayStore", "OnFinishNetBuy");
					})
				);
			} 
			else 
			{
				_OnFinishBuyEvent (false);
			}
		}
	}

	/// <summary>
	/// Expects at least two comma-separated fields with the code first; for example, "0,abc" gives
	/// code "0". A success code does not report true yet, because the order must first be closed on
	/// the server.
	/// </summary>
	private void OnFinishNetBuy(string result)
	{
		string[] p = result.Split (',');
		Debug.Log ("完成购买:" + p[1] + ",购买结果:" + p[0]);
		if(_OnFinishBuyEvent != null)
		{
			if(p[0] == SUCCESS_CODE)
			{
				FinishOrder (_orderId);
			}
			else
			{
				_OnFinishBuyEvent(false);
			}
		}
	}

	/// <summary>
	/// Sends the order id to the finish endpoint; OnFinishOrder gives the final answer.
	/// </summary>
	private void FinishOrder(string orderId)
	{
		WWWForm wwwForm = new WWWForm ();
		wwwForm.AddField ("orderId", orderId);
		
		WWWNetwork.instance.Connect (WWWUrlConst.iapServerUrl + "check/finishOrder", wwwForm, OnFinishOrder);
	}

	/// <summary>
	/// Reports true only when the request had no error and the server set status.
	/// </summary>
	private void OnFinishOrder(WWWWraper wp)
	{
		if (wp.error != null) 
		{
			_OnFinishBuyEvent (false);
		} 
		else 
		{
			if (wp.status) 
			{
				_OnFinishBuyEvent (true);
			} 
			else 
			{
				_OnFinishBuyEvent (false);
			}
		}
	}

	/// <summary>
	/// Direct path: code "0" reports true and any other code reports false, with no server step.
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

	/// <summary>
	/// Separate slot for the exit callback, so an exit request does not replace a pending purchase
	/// callback.
	/// </summary>
	private Action<bool> _OnFinishExit;
	public void Exit(Action<bool> OnFinishExit)
	{
		_OnFinishExit = OnFinishExit;

		AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject curActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");

		curActivity.Call ("runOnUiThread", new AndroidJavaRunnable (()=>
			{
				// The native side returns its answer through OnSureExit.
				dxPayUtil.CallStatic("exit", curActivity, "dxPayStore", "OnSureExit");
			})
		);
	}

	public void ShowMoreGame()
	{
		AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject curActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
		
		curActivity.Call ("runOnUiThread", new AndroidJavaRunnable (()=>
			{
				dxPayUtil.CallStatic("viewMoreGames", curActivity);
			})
		);
	}

	/// <summary>
	/// Only the exact string "true" counts as confirmed; anything else, including null, reports
	/// false.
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
