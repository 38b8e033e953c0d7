// Stand-in for the China Telecom (电信) billing SDK class com.soldavia.dxpay.DxPayUtil: answers every buy unpaid unless a test sets answerPaid.
using com.unity3d.player;
using UnityEngine;

namespace com.soldavia.dxpay
{
    public class DxPayUtil
    {
        public static bool answerPaid;

        public static void initApp(AndroidJavaObject activity)
        {
        }

        public static void buy(AndroidJavaObject activity, string billingIndex, string gameObjectName, string methodName)
        {
            UnityPlayer.UnitySendMessage(gameObjectName, methodName, (answerPaid ? "0," : "2,") + billingIndex);
        }

        public static void buyWithNet(AndroidJavaObject activity, string orderId, string price, string gameObjectName, string methodName)
        {
            UnityPlayer.UnitySendMessage(gameObjectName, methodName, (answerPaid ? "0," : "2,") + orderId);
        }

        public static void exit(AndroidJavaObject activity, string gameObjectName, string methodName)
        {
            UnityPlayer.UnitySendMessage(gameObjectName, methodName, "true");
        }

        public static void viewMoreGames(AndroidJavaObject activity)
        {
        }
    }
}
