/*
 * Wraps a Java payment class for Unity on Android through a lazily created singleton that persists
 * across scenes. Init forwards four values read from PayConfigUtil.config. Buy sends a price and
 * description together with this object's name and the OnFinishBuy method name, so the result
 * string comes back to OnFinishBuy as a bool for the stored callback. The static BuyByMoney and
 * Init create the singleton on first use, so callers need no instance.
 */
using System;
using UnityEngine;

public class ZFBStore : MonoBehaviour
{
    static ZFBStore _instance;

    /// <summary>
    /// 单例
    /// </summary>
    public static ZFBStore instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject ydPayStore = new GameObject();
                ydPayStore.name = "zfbPayStore";

                _instance = ydPayStore.AddComponent<ZFBStore>();

                DontDestroyOnLoad(ydPayStore);
            }
            return _instance;
        }
    }

    AndroidJavaClass _zfbPayUtil;

    AndroidJavaClass zfbPayUtil
    {
        get
        {
            if (_zfbPayUtil == null)
            {
                _zfbPayUtil = new AndroidJavaClass("com.soldavia.zfb.ZFBUtil");
            }
            return _zfbPayUtil;
        }
    }

    #region 支付宝
    /// <summary>
    /// 初始化
    /// </summary>
    public void InitApp()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // Posted onto the activity's UI thread; the four config values are read when that runnable
        // runs, not when InitApp is called.
        jo.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            zfbPayUtil.CallStatic("init", PayConfigUtil.config.zfb_pid, PayConfigUtil.config.zfb_seller, PayConfigUtil.config.zfb_rsa_private, PayConfigUtil.config.zfb_rsa_public);
        }));
    }

    System.Action<bool> _OnFinishBuyEvent;
    /// <summary>
    /// 购买计费点(此方式使用到UnityPlayer，只能计入一笔费用后续有需求可以另行申请channelId计费点)
    /// </summary>
    public void Buy(string price, string des, Action<bool> OnFinishBuyEvent)
    {
        _OnFinishBuyEvent = OnFinishBuyEvent;

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        AndroidJavaObject curActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");

        curActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            // zfbPayStore and OnFinishBuy must stay equal to the GameObject name set in instance
            // and to the handler's name for the result to reach it.
            zfbPayUtil.CallStatic("buy", curActivity, price, des, "zfbPayStore", "OnFinishBuy");
        }));
    }

    /// <summary>
    /// 计费完成操作
    /// </summary>
    void OnFinishBuy(string result)
    {
        if (_OnFinishBuyEvent != null)
        {
            // Only the exact string true counts as success; because there is a single stored
            // callback, a newer Buy replaces the handler of an unfinished one.
            if (result == "true")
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
    /// 购买
    /// </summary>
    public static void BuyByMoney(string price, string des, Action<bool> OnFinishBuyEvent)
    {
        instance.Buy(price, des, OnFinishBuyEvent);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public static void Init()
    {
        instance.InitApp();
    }
    #endregion
}
