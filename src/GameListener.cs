/*
 * Sends the player back to the login scene when the app resumes more than LOSE_FOCUS_INTERVAL
 * seconds after it was paused. Before loading the scene it calls AutoFail on any live network
 * battle UI. On quit it signs the analytics profile off.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 游戏监听类，可监听失去焦点，焦点获得，游戏退出等
/// </summary>
public class GameListener : MonoBehaviour
{

    public const float LOSE_FOCUS_INTERVAL = 300;
    /// <summary>
    /// Static and starting at zero, so a resume with no earlier pause is measured from app startup.
    /// </summary>
    public static float lastLoseFocuseTime;
    
    private void OnApplicationPause(bool pause)
    {
        if (GameManager.standalone)
        {
            return;
        }

        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            return;
        }

        if (!pause)
        {
            // Example: paused at 100 s of real time and resumed at 450 s; 450 > 100 + 300, so the
            // login scene loads.
            if (Time.realtimeSinceStartup > lastLoseFocuseTime + LOSE_FOCUS_INTERVAL)
            {
                if (BattleNetUI.instance != null)
                {
                    BattleNetUI.instance.AutoFail();
                }

                Application.LoadLevel("login");
            }
        }
        else
        {
            lastLoseFocuseTime = Time.realtimeSinceStartup;
        }
    }

    private void OnApplicationQuit()
    {
        GAUtil.ProfileSignOff();
    }

}
