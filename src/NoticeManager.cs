/*
 * Exposes inspector settings for local notifications: a minute count, a notice text key and a day
 * count that defaults to 5.
 */
using UnityEngine;
using System;
using Syrivel.Utils;
/**
 * 本地通知服务管理器
 * */

public class NoticeManager : MonoBehaviour
{

    public int minute;

    public string longNoPlayTipKey = "notice.noPlay";

    public int day = 5;




    private static void IOSNotify(string msg, DateTime date)
    {
        
    }

    private static void IOSCleanNotification()
    {
    }

    void OnApplicationPause(bool pause)
    {
    }
}
