/*
 * Saves the game when the app pauses or quits, and reacts to cheat callbacks from DInt and
 * GameArchiveEntity. On a cheat it stops saving, flags the archive, reports to the server, stores
 * a PlayerPrefs flag and quits. The static autoSaveGame flag gates every save, and the stored flag
 * makes later launches quit in Start.
 */
using UnityEngine;
using Syrivel.Utils;

public class AutoSaveManager : MonoBehaviour
{
    public static bool autoSaveGame;//是否需要自动保存游戏

    private static string dataErrorTipKey = "error.cheatData";
    private static string CHEAT_KEY = "cheat_client";

    // Use this for initialization
    void Start()
    {
        autoSaveGame = true;
        DInt.OnValueCheatEvent = OnCheat;
        GameArchiveEntity.OnCheatEvent = OnCheat;
        // The flag written by OnCheat survives restarts, so once it is set the app quits on every
        // launch.
        if (UnityEngine.PlayerPrefs.HasKey(CHEAT_KEY))
        {
            autoSaveGame = false;
            UnityEngine.Application.Quit();
        }
    }
    void ReportCheat()
    {

        WWWForm wForm = new WWWForm();
        wForm.AddField("username", WWWNetwork.username);
        WWWNetwork.instance.Connect(WWWUrlConst.SERVER_URL + "game/login/cheat", wForm, null);
    }
    void OnCheat()
    {
        autoSaveGame = false;
        if (GameManager.archive != null)
        {
            GameManager.archive.otherData.cheat = true;
        }
        ReportCheat();
        UnityEngine.PlayerPrefs.SetString(CHEAT_KEY, "true");
        if (FrameTip.instance != null)
        {
            FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(dataErrorTipKey), FrameTipIcon.Sad, 100f);
        }
        if (UILoading.instance != null)
        {
            UILoading.instance.Show(true);
        }

        // Invoke finds Quit by its name string, so renaming Quit breaks this call. The 2-second
        // delay keeps the tip and loading screen up before the app closes.
        Invoke("Quit", 2);
    }
    private void Quit()
    {
        UnityEngine.Application.Quit();
    }
    void SaveGame()
    {
        // No save happens after a cheat was flagged, and none happens on the login scene.
        if (autoSaveGame && UnityEngine.Application.loadedLevelName != "login")
        {
            GameManager.SaveGameDirect();
        }
    }
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            UnityEngine.Debug.Log("暂停游戏");
            SaveGame();
        }
    }
    void OnApplicationQuit()
    {
        UnityEngine.Debug.Log("退出游戏");
        SaveGame();
    }
}
