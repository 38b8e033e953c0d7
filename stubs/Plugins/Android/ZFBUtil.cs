// Stand-in for the Alipay (支付宝) SDK class com.soldavia.zfb.ZFBUtil: answers every buy unpaid unless a test sets answerPaid.
using com.unity3d.player;
using UnityEngine;

namespace com.soldavia.zfb
{
    public class ZFBUtil
    {
        public static bool answerPaid;

        public static void init(string pid, string seller, string rsaPrivate, string rsaPublic)
        {
        }

        public static void buy(AndroidJavaObject activity, string price, string description, string gameObjectName, string methodName)
        {
            UnityPlayer.UnitySendMessage(gameObjectName, methodName, answerPaid ? "true" : "false");
        }
    }
}
