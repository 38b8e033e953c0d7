/*
 * Handles iOS in-app diamond purchases through MiniStoreManager and keeps a per-user queue of
 * purchased product ids in PlayerPrefs until each one is recorded on the game server. Start
 * registers the store callbacks and initializes the four product ids. BuyDiamond keeps one
 * completion callback, which OnError or OnItemPurchased calls once and then clears. Every
 * successful purchase or re-verification adds its id to the end of the queue. Update sends the
 * head of the queue one request at a time and removes it only after the server reports success.
 * WebGL builds skip the store setup, the queue upload and the price lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Syrivel.Utils;

/**
 * iOS内购管理
 */
public class IOSIAPManager : MonoBehaviour
{
	private static IOSIAPManager _instance;
	/// <summary>
	/// Set while a save request is in flight so Update starts no second request; OnFinishSaveRecord
	/// clears it whatever the outcome.
	/// </summary>
	private bool _saving; //是否正在保存交易记录
	/// <summary>
	/// Only one pending callback is kept: calling BuyDiamond again before the first purchase ends
	/// replaces it, so the earlier caller is never notified.
	/// </summary>
	private Action<string> OnFinishBuy; //购买完成回调

	public string failedCheckAgainTipkey = "buy.failedCheckAgain"; //再次验证失败提示
	public string diamondTipKey = "diamond.add"; //获得钻石提示

	public static string someDiamondId = "com.example.app.some_diamond";
	public static string manyDiamondId = "com.example.app.many_diamond";
	public static string smallBagDiamondId = "com.example.app.sbag_diamond";
	public static string bigBagDiamondId = "com.example.app.bbag_diamond";

	private static string p_key = "store_p_key"; //本地缓存的购买记录

	public static IOSIAPManager instance
	{
		get { return _instance; }
	}

	private void Awake ()
	{
		// The last instance to run Awake becomes the static instance; instance is null before any
		// Awake runs.
		_instance = this;
	}

	private void Update ()
	{
		// The head of the queue is retried each frame until the server accepts it; a failed save
		// leaves it first, so the same id is sent again on the next frame.
		if (Application.platform == RuntimePlatform.WebGLPlayer || _saving) {
			return;
		}
		List<string> cachePros = GetCachePros ();
		if (cachePros.Count > 0) {
			SaveBuyProRecordToServer (cachePros [0]);
		}
	}

	private void Start ()
	{
		if (Application.platform == RuntimePlatform.WebGLPlayer) {
			return;
		}
		MiniStoreManager.instance.OnError += OnError;
		MiniStoreManager.instance.OnBuySuccess += OnItemPurchased;
		MiniStoreManager.instance.OnCheckAgain += OnCheckAgain;
		MiniStoreManager.instance.InitStore (new string[] {
			someDiamondId,
			manyDiamondId,
			smallBagDiamondId,
			bigBagDiamondId
		});
	}

	private void OnError (string code)
	{
		// Any exception, including one thrown by the caller's callback, is swallowed here, and the
		// logging below is then skipped.
		try {
			Debug.Log ("**************交易出错**************");
			// The caller gets the raw store error code before it is logged, and the callback is
			// cleared so it fires once per purchase.
			if (OnFinishBuy != null) {
				OnFinishBuy (code);
				OnFinishBuy = null;
			}
			switch (code) {
			case "2":
				Debug.Log ("取消购买");
				break;
			case "3":
				Debug.Log ("购买失败");
				break;
			case "4":
				Debug.Log ("获取商品信息失败");
				break;
			case "5":
				Debug.Log ("服务器验证出错,添加到本地缓存,稍后再次验证");
				break;
			case "1":
				Debug.Log ("无法购买该商品");
				break;
			}
		} catch {
		}
	}

	private void OnItemPurchased (string pId)
	{
		// Records the purchase first (analytics, upload queue, game save) and only then reports
		// code "0" to the caller.
		OnBuySuccess (pId);
		Debug.Log ("物品购买成功:" + pId);
		if (OnFinishBuy != null) {
			OnFinishBuy ("0");
			OnFinishBuy = null;
		}
	}

	private void OnCheckAgain (bool value, string pId, int diamond)
	{
		// A failed re-verification only shows a tip; nothing is queued or credited.
		if (!value) {
			if (FrameTip.instance != null) {
				FrameTip.instance.ShowMsg (LanguageUtil.GetUIValue (failedCheckAgainTipkey), FrameTipIcon.Sad, 3f);
			}
			return;
		}
		OnBuySuccess (pId);
		Debug.Log ("物品购买再次验证成功:" + pId);
		// Diamonds are credited only when a save archive exists; OnBuySuccess above has already
		// queued the id either way.
		if (GameManager.archive != null) {
			GameManager.archive.AddDiamond (diamond);
			if (FrameTip.instance != null) {
				FrameTip.instance.ShowMsg (LanguageUtil.GetUIValue (diamondTipKey) + diamond, FrameTipIcon.Happy, 4f);
			}
		}
	}

	//商品对应的价格
	private static double GetMoney (string pId)
	{
		if (pId == someDiamondId) {
			return 4.99;
		}
		if (pId == manyDiamondId) {
			return 13.99;
		}
		if (pId == smallBagDiamondId) {
			return 27.99;
		}
		if (pId == bigBagDiamondId) {
			return 59.99;
		}
		// Unknown ids are priced at 0, and that 0 is what goes to analytics and into the money
		// field.
		return 0d;
	}

	//保存交易记录到服务器
	private void SaveBuyProRecordToServer (string pId)
	{
		// Set before the request so Update sends nothing more until OnFinishSaveRecord runs.
		_saving = true;
		WWWForm form = new WWWForm ();
		form.AddField ("amount", 1);
		form.AddField ("mertype", pId);
		form.AddField ("buyfrom", "IOS IAP");
		form.AddField ("money", GetMoney (pId) + string.Empty);
		WWWNetwork.instance.Connect (WWWUrlConst.SERVER_URL + "game/buyrecord/save", form, new WWWNetworkRequestFinished (OnFinishSaveRecord));
	}

	private void OnBuySuccess (string pId)
	{
		GAUtil.PayForIOS (GetMoney (pId), pId);
		AddCachePro (pId);
		GameManager.SaveGame ();
	}

	private void OnFinishSaveRecord (WWWWraper wp)
	{
		_saving = false;
		// A transport error and a false server status both keep the entry so it is retried; only
		// success drops the head.
		if (wp.error != null) {
			Debug.Log ("保存交易记录出错");
		} else if (wp.status) {
			Debug.Log ("保存交易记录成功");
			// Removes the head as re-read from PlayerPrefs; ids added during the request were
			// appended at the end, so the entry just sent is still first.
			RemoveFirstCachePro ();
		} else {
			Debug.Log ("保存交易记录失败");
		}
	}

	/**
	 * 购买钻石
	 */
	public bool BuyDiamond (string pId, int diamond, Action<string> OnFinish)
	{
		try {
			// The callback is stored before Buy so it is already set if the store reports a result
			// during the call; if Buy throws, the caller gets code "3" and the method returns
			// false.
			OnFinishBuy = OnFinish;
			return MiniStoreManager.instance.Buy (pId, diamond);
		} catch {
			Debug.Log ("购买物品出错。。。。");
			if (OnFinishBuy != null) {
				OnFinishBuy ("3");
				OnFinishBuy = null;
			}
		}
		return false;
	}

	/**
	 * 获取商品本地价格
	 */
	public string GetPrice (string pId)
	{
		if (Application.platform == RuntimePlatform.WebGLPlayer) {
			return string.Empty;
		}
		string price = MiniStoreManager.instance.GetLocalPrice (pId);
		Debug.Log ("获取物品:" + pId + ",价格:" + price);
		return price;
	}

	private static string CacheKey ()
	{
		// The username prefix keeps a separate queue per account, e.g. user "a" uses the key
		// "a_store_p_key".
		return WWWNetwork.username + "_" + p_key;
	}

	private static void AddCachePro (string pId)
	{
		List<string> cachePros = GetCachePros ();
		cachePros.Add (pId);
		// The queue is stored as one comma-joined string; two buys of the same id give "x,x", and
		// both entries are kept and uploaded separately.
		PlayerPrefs.SetString (CacheKey (), string.Join (",", cachePros.ToArray ()));
	}

	private static List<string> GetCachePros ()
	{
		string value = PlayerPrefs.GetString (CacheKey ());
		// A missing key reads as an empty string, which gives an empty list rather than a list
		// with one empty id.
		if (value == null || value.Trim () == string.Empty) {
			return new List<string> ();
		}
		return new List<string> (value.Split (','));
	}

	private static void RemoveFirstCachePro ()
	{
		List<string> cachePros = GetCachePros ();
		if (cachePros.Count > 0) {
			cachePros.RemoveAt (0);
		}
		if (cachePros.Count > 0) {
			PlayerPrefs.SetString (CacheKey (), string.Join (",", cachePros.ToArray ()));
		} else {
			// The key is deleted once the last id is removed, so an empty queue leaves no stored
			// value.
			PlayerPrefs.DeleteKey (CacheKey ());
		}
	}
}
