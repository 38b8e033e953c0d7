/*
 * Routes Android purchases and the exit prompt through payment SDK wrappers, gated by
 * PayConfigUtil.config.enablePay. When payment is disabled, Buy, ThirdBuy and Exit report success
 * at once without calling an SDK. A purchase stores its callback and item index in static fields.
 * YdPayUtil.Buy or ZFBStore.BuyByMoney then calls back into OnFinishSDKBuy, which passes the
 * result on and, on success, records the amount with analytics and, unless standalone, with the
 * server. Because that state is static, a second purchase started before the first returns
 * replaces the stored callback and index.
 */
using UnityEngine;
using System;
using Syrivel.Utils;

public class AndroidIapStore : MonoBehaviour {
	public const string MINI_GATE_URL = "http://203.0.113.10:6688/miniGate/";
	public const AndroidPayType payType = AndroidPayType.移动;
	public static bool canThirdPay;
	public static bool hasMoreGames = true;

	private static Action<bool> _onFinishBuy;
	private static int _index;
	private static float _money;

	private void Start ()
	{
		// Only Android initialises the SDKs; on other platforms Init is never reached from here.
		if (Application.platform != RuntimePlatform.Android)
			return;
			
		Init ();
	}
	
	private void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Escape) && !GameManager.inLoginScene)
		{
			if(UILoading.instance != null)
			{
				UILoading.instance.Show(true);
			}

			// The exit prompt runs 0.1 s later, after the loading overlay has been shown.
			Invoke("DoEscExit",0.1f);
		}
	}

	void DoEscExit()
	{
		Exit(OnSureExit);
	}

	void OnSureExit(bool value)
	{
		if(UILoading.instance != null)
		{
			UILoading.instance.Show(false);
		}

		if(value)
		{
			Application.Quit();
		}
	}


	public static void Init ()
	{
		if (!PayConfigUtil.config.enablePay)
			return;
		
		YdPayUtil.Init();
		ZFBStore.Init();
	}


	public static void Exit(Action<bool> OnFinishExit)
	{
		if(UILoading.instance != null)
		{
			UILoading.instance.Show(true);
		}

		// Saving happens before the prompt, so progress is kept whether or not the player confirms
		// the exit.
		GameManager.SaveGame (WWWNetwork.alias,true,null);

		if (PayConfigUtil.config.enablePay)
		{
			YdPayUtil.Exit(OnFinishExit);
		}
		else
		{
			OnFinishExit(true);
		}

		if(UILoading.instance != null)
		{
			UILoading.instance.Show(false);
		}
	}


	public static void ShowMoreGame()
	{
		YdPayUtil.ShowMoreGame();
	}


	public static void Buy (int index, Action<bool> OnFinishBuy)
	{
		if (!PayConfigUtil.config.enablePay)
		{
			OnFinishBuy (true);
			return;
		}
		_onFinishBuy = OnFinishBuy;
		_index = index;
		UILoading.instance.Show(false);
		DoBuy();
	}

	public static void ThirdBuy(float money,string des,Action<bool> OnFinishBuy)
	{
		if (!PayConfigUtil.config.enablePay)
		{
			OnFinishBuy (true);
			return;
		}
		_onFinishBuy = OnFinishBuy;
		// -1 marks a money-based purchase, so OnFinishSDKBuy reads _money instead of indexing the
		// moneys table.
		_index = -1;
		_money = money;
		ZFBStore.BuyByMoney(money+string.Empty,des,OnFinishSDKBuy);
	}


	private static void DoBuy ()
	{
		UILoading.instance.Show(true);
		YdPayUtil.Buy(PayConfigUtil.config.ydBItems[_index],OnFinishSDKBuy);
	}

	
	private static void OnFinishSDKBuy (bool result)
	{
		UILoading.instance.Show(false);
		// The caller learns the result before analytics and server reporting run.
		if (_onFinishBuy != null)
		{
			_onFinishBuy(result);
		}
		if (result)
		{
			double money = 0;
			// For example, ThirdBuy(6, ...) reports 6, while Buy(2, ...) reports config.moneys[2].
			if(_index == -1)
			{
				money = _money;
			}
			else
			{
				money = PayConfigUtil.config.moneys[_index];
			}
			GAUtil.PayFor(money,_index+string.Empty,Umeng.GA.PaySource.移动);

			if(!GameManager.standalone)
			{
				//向服务器报告充值数据
				WWWForm form = new WWWForm();
				// amount is fixed at 1 per report; the value paid travels in money.
				form.AddField("amount",1);
				form.AddField("mertype",_index+string.Empty);
				form.AddField("buyfrom",Umeng.GA.PaySource.移动.ToString());
				form.AddField("money",money+string.Empty);
				WWWNetwork.instance.Connect(WWWUrlConst.SERVER_URL + "game/buyrecord/save", form, null);
				GameManager.SaveGame ();
			}
		}
	}

	private static void OnGoLogin(bool value)
	{
		if(value)//切换账号
		{
			GameManager.SaveGame();
			GameLogin.directRegister = true;
			Application.LoadLevel("login");
		}
		else//重新充值
		{
			DoBuy();
		}
	}
}
