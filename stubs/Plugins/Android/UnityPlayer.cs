// Stand-in for Unity's Android player class com.unity3d.player.UnityPlayer (its activity and the UnitySendMessage bridge).
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static readonly UnityPlayerActivity currentActivity = new UnityPlayerActivity();

        public static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            PlayerLoop.Post(() =>
            {
                GameObject go = GameObject.Find(gameObjectName);
                if (go == null)
                {
                    Debug.LogError("UnitySendMessage: object " + gameObjectName + " not found");
                    return;
                }
                go.SendMessage(methodName, message);
            });
        }
    }
}
