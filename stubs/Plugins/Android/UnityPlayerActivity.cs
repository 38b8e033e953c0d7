// Stand-in for Unity's Android activity com.unity3d.player.UnityPlayerActivity: runs UI-thread work at once.
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayerActivity
    {
        public void runOnUiThread(AndroidJavaRunnable runnable)
        {
            runnable();
        }
    }
}
