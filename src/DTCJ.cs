/*
 * Battle-scene achievement for the level levelName. It completes when that battle is won without
 * any allied, non-mirrored hero landing a normal attack after the battle began. OnBegin arms the
 * attempt, each qualifying hurt clears _result, and OnWin latches _finish only if _result
 * survived. DoCheck just reports that latch.
 */
using UnityEngine;

public class DTCJ : CJItem
{
    public string levelName;
    private bool _finish;
    private bool _begin;
    private bool _result;
    void Awake()
    {
        if (GameManager.inMainScene)
        {
            gameObject.SetActive(false);
        }
    }

    void Start()
    {
        // Outside the matching level no handlers are attached, so _finish stays false.
        if (Application.loadedLevelName == levelName)
        {
            if (FBattleManager.instance != null)
            {
                FBattleManager.instance.OnBeginEvent += OnBegin;
                FBattleManager.instance.OnWinEvent += OnWin;
            }
            if (HurtManager.instance != null)
            {
                HurtManager.instance.OnDoHurtDataEvent += OnDoHurtData;
            }
        }
    }

    protected override bool DoCheck()
    {
        return _finish;
    }

    private void OnBegin()
    {
        _begin = true;
        _result = true;
    }

    private void OnWin()
    {
        if (_result && Application.loadedLevelName == levelName)
        {
            _finish = true;
        }
    }

    private void OnDoHurtData(HurtData hd)
    {
        if (_begin && _result && hd.from != null && hd.from.camp == CampType.Alliance && hd.from.hero && !hd.from.iSMirroring && hd.fromType == HurtFromType.NormalAttack)
        {
            _result = false;
        }
    }
}
