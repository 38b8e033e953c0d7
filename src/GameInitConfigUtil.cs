/*
 * Lazily loads the GameInitConfig component from the Init/GameInitConfig prefab in Resources and
 * caches it, loading again whenever the cache is null.
 */
using UnityEngine;

public class GameInitConfigUtil
{
    static GameInitConfig _config;

    public static void LoadConfig()
    {
        GameObject rootPrefab = (GameObject)Resources.Load("Init/GameInitConfig");
        // If the prefab is absent, Resources.Load returns null and this line throws a
        // NullReferenceException.
        _config = rootPrefab.GetComponent<GameInitConfig>();
    }

    public static GameInitConfig config
    {
        get
        {
            if (_config == null)
            {
                LoadConfig();
            }
            return _config;
        }
    }
}
