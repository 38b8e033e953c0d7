// Stand-in for the SMS-carrier helper class com.soldavia.util.SmsTypeUtil: answers China Mobile ("1").
using com.unity3d.player;
using UnityEngine;

namespace com.soldavia.util
{
    public class SmsTypeUtil
    {
        public static string smsType = "1";

        public static void getSmsType(AndroidJavaObject activity, string gameObjectName, string methodName)
        {
            UnityPlayer.UnitySendMessage(gameObjectName, methodName, smsType);
        }
    }
}
