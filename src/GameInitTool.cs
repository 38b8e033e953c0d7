/*
 * Runs once at game start through RuntimeInitializeOnLoadMethod. It instantiates the FrontUI
 * prefab from Resources and keeps it across scene loads.
 */
using UnityEngine;

public class GameInitTool : MonoBehaviour
{
    private const string FRONT_UI_PATH = "UI/FrontUI";
    /// <summary>
    /// 游戏启动初始化，加载前置UI等
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    static void InitGame()
    {
        GameObject go = (GameObject)Resources.Load(FRONT_UI_PATH);
        GameObject newUI = GameObject.Instantiate(go);
        newUI.name = "FrontUI";
        DontDestroyOnLoad(newUI);
    }

}
