/*
 * Loads the DecomposeConfig component from the "Init/DecomposeConfig" prefab in Resources on first
 * access and serves that cached instance through the static config property.
 */
using UnityEngine;

/// <summary>
/// 分解配置工具
/// </summary>
public class DecomposeConfigUtil : MonoBehaviour
{
    /// <summary>
    /// 分解配置对象
    /// </summary>
    private static DecomposeConfig _config;

    public static DecomposeConfig config
    {
        get
        {
            // Every access goes through Load, which does nothing once a config is cached and debug
            // is off.
            Load();
            return _config;
        }
    }

    /// <summary>
    /// 加载
    /// </summary>
    private static void Load()
    {
        // With debug on, each access reloads the prefab; outside the Windows editor the flag is
        // cleared after loading, so reloading stops there.
        if (_config == null || _config.debug)
        {
            GameObject item = (GameObject)Resources.Load("Init/DecomposeConfig");
            // The component is read straight from the loaded prefab, without instantiating it.
            _config = item.GetComponent<DecomposeConfig>();
            if (Application.platform != RuntimePlatform.WindowsEditor)
            {
                _config.debug = false;
            }
        }
    }
}
