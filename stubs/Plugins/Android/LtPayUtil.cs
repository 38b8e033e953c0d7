// Stand-in for the China Unicom (联通) billing SDK class com.soldavia.ltpay.LtPayUtil: answers every buy unpaid unless a test sets answerPaid.
using com.unity3d.player;
using UnityEngine;

namespace com.soldavia.ltpay
{
    public class LtPayUtil
    {
        public static bool answerPaid;

        public static void initApp(AndroidJavaObject activity)
        {
        }

        public static void buy(AndroidJavaObject activity, string billingIndex, string gameObjectName, string methodName)
        {
            UnityPlayer.UnitySendMessage(gameObjectName, methodName, (answerPaid ? "0," : "2,") + billingIndex);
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
