using System;
using UnityEngine;

/// <summary>
/// 混合移动支付
/// </summary>
public class YdPayUtil
{
    /// <summary>
    /// 初始化SDK
    /// </summary>
    public static void Init()
    {
        // Each method forwards to the singleton and creates its GameObject on first use, so call
        // these from the Unity main thread.
        YdPayStore.instance.InitApp();
    }

    /// <summary>
    /// 购买
    /// </summary>
    /// <param name="billingIndex">计费点</param>
    /// <param name="OnFinishBuy">购买回调</param>
    public static void Buy(string billingIndex, Action<bool> OnFinishBuy)
    {
        YdPayStore.instance.Buy(billingIndex, OnFinishBuy);
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    /// <param name="OnFinishExit">退出回调</param>
    public static void Exit(Action<bool> OnFinishExit)
    {
        YdPayStore.instance.Exit(OnFinishExit);
    }

    /// <summary>
    /// 显示更多游戏页面
    /// </summary>
    public static void ShowMoreGame()
    {
        YdPayStore.instance.ShowMoreGame();
    }
}
