/*
 * Battle-scene achievement that completes when a win in the level levelName finds that level's
 * archived finish count at or above count. In the matching level, Start registers the win handler
 * and records this object in the static _instance. OnWin and OnDestroy act only while this object
 * is still that instance, and DoCheck reports the flag that OnWin sets.
 */
using UnityEngine;
public class FinishMapCJ : CJItem
{
    public string levelName;
    public int count;
    private bool _finish;
    private static FinishMapCJ _instance;
    void Awake()
    {
        if (GameManager.inMainScene)
        {
            gameObject.SetActive(false);
        }
    }

    void Start()
    {
        if (FBattleManager.instance != null && Application.loadedLevelName == levelName)
        {
            _instance = this;
            FBattleManager.instance.OnWinEvent += OnWin;
        }
    }

    protected override bool DoCheck()
    {
        return _finish;
    }

    private void OnWin()
    {
        // A later FinishMapCJ started in the same level takes over _instance, after which this
        // object's handler does nothing.
        if (_instance == this)
        {
            MapLevelEntity map = GameManager.archive.GetLevel(levelName);
            if (map != null && map.finishCount >= count)
            {
                _finish = true;
            }
        }
    }

    void OnDestroy()
    {
        if (FBattleManager.instance != null && _instance == this)
        {
            FBattleManager.instance.OnWinEvent -= OnWin;
        }
    }

    public override int finishCount
    {
        get
        {
            // Progress reads the archived level entry and shows 0 when none exists.
            MapLevelEntity map = GameManager.archive.GetLevel(levelName);
            if (map != null)
            {
                return map.finishCount;
            }
            return 0;
        }
    }

    public override int totalCount
    {
        get
        {
            return count;
        }
    }

    public override bool hasProgress
    {
        get
        {
            return true;
        }
    }
}
