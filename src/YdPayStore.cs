/*
 * Bridges Unity code to a Java payment class on Android through a lazily created singleton
 * component that survives scene loads. Each request is posted onto the current activity's UI
 * thread. For purchases and exit, the request also passes this object's GameObject name and a
 * handler name. The result comes back as a string to OnFinishBuy or OnSureExit, which turn it into
 * a bool for the callback stored by that request.
 */
using System;
using UnityEngine;

public class YdPayStore : MonoBehaviour
{
    /// <summary>
    /// Only this code is compared in OnFinishBuy; any other first field counts as failure.
    /// </summary>
    const string SUCCESS_CODE = "0";// 购买结果代码：成功

    const string FAILED_CODE = "1";// 购买结果代码：失败

    const string OTHER_CODE = "2";// 购买结果代码：其他(取消支付)

    static YdPayStore _instance;

    /// <summary>
    /// 单例
    /// </summary>
    public static YdPayStore instance
    {
        get
        {
            // Created on first access; DontDestroyOnLoad keeps the object, and so the callback
            // target, alive across scene loads.
            if (_instance == null)
            {
                GameObject ydPayStore = new GameObject();
                ydPayStore.name = "ydPayStore";

                _instance = ydPayStore.AddComponent<YdPayStore>();

                DontDestroyOnLoad(ydPayStore);
            }
            return _instance;
        }
    }

    AndroidJavaClass _ydPayUtil;

    AndroidJavaClass ydPayUtil
    {
        get
        {
            if (_ydPayUtil == null)
            {
                _ydPayUtil = new AndroidJavaClass("com.soldavia.ydpay.YdPayUtil");
            }
            return _ydPayUtil;
        }
    }

    #region 移动MM
    /// <summary>
    /// 初始化(在主Activity调用)
    /// </summary>
    public void InitApp()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            ydPayUtil.CallStatic("initApp", jo);
        }));
    }

    System.Action<bool> _OnFinishBuyEvent;
    /// <summary>
    /// 购买计费点(此方式使用到UnityPlayer，只能计入一笔费用后续有需求可以另行申请channelId计费点)
    /// </summary>
    /// <param name="billingIndex">计费点代码</param>
    public void Buy(string billingIndex, Action<bool> OnFinishBuyEvent)
    {
        // Stored before the Java call so the result handler can find it; a second Buy before the
        // first reports overwrites it, and the first caller is never told.
        _OnFinishBuyEvent = OnFinishBuyEvent;

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        AndroidJavaObject curActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");

        curActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            // The last two arguments must match the GameObject name set in instance and the
            // handler method below, since the result is routed back by those strings.
            ydPayUtil.CallStatic("buy", curActivity, billingIndex, "ydPayStore", "OnFinishBuy");
        }));
    }

    /// <summary>
    /// 计费完成操作
    /// </summary>
    void OnFinishBuy(string result)
    {
        // Expects at least two comma-separated fields, code first: for "0,abc" the log shows abc
        // and the callback gets true, while "1,abc" or "2,abc" give false.
        string[] results = result.Split(',');
        Debug.Log("完成购买:" + results[1] + ",购买结果:" + results[0]);
        if (_OnFinishBuyEvent != null)
        {
            if (results[0] == SUCCESS_CODE)
            {
                _OnFinishBuyEvent(true);
            }
            else
            {
                _OnFinishBuyEvent(false);
            }
        }
    }

    System.Action<bool> _OnFinishExit;
    /// <summary>
    /// 退出游戏
    /// </summary>
    /// <param name="OnFinishExit">退出回调</param>
    public void Exit(Action<bool> OnFinishExit)
    {
        _OnFinishExit = OnFinishExit;

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject curActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        curActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            ydPayUtil.CallStatic("exit", curActivity, "ydPayStore", "OnSureExit");
        }));
    }

    /// <summary>
    /// 显示更多游戏页面
    /// </summary>
    public void ShowMoreGame()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject curActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");

        curActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            ydPayUtil.CallStatic("viewMoreGames", curActivity);
        }));
    }

    /// <summary>
    /// 退出回调
    /// </summary>
    void OnSureExit(string result)
    {
        if (_OnFinishExit != null)
        {
            // Only the exact string true confirms the exit; anything else, including different
            // casing, reports false.
            if (result == "true")
            {
                _OnFinishExit(true);
            }
            else
            {
                _OnFinishExit(false);
            }
        }
    }
    #endregion
}
