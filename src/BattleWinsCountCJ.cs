/*
 * Main-scene-only achievement that completes once the battle net panel's entity reports at least
 * winsCount wins, and shows that win total as its progress.
 */
using UnityEngine;

public class BattleWinsCountCJ : CJItem
{
    public int winsCount;

    void Awake()
    {
        if (!GameManager.inMainScene)
        {
            gameObject.SetActive(false);
        }

    }

    protected override bool DoCheck()
    {
        if (MainUIBattleNetPanel.instance != null && MainUIBattleNetPanel.instance.evbetoEntity != null)
        {
            if (MainUIBattleNetPanel.instance.evbetoEntity.wins >= winsCount)
            {
                return true;
            }
        }
        return false;
    }

    public override int finishCount
    {
        get
        {
            // Progress falls back to 0 while the panel or its entity is missing, the same case in
            // which DoCheck returns false.
            if (MainUIBattleNetPanel.instance != null && MainUIBattleNetPanel.instance.evbetoEntity != null)
            {
                return MainUIBattleNetPanel.instance.evbetoEntity.wins;
            }
            return 0;
        }
    }

    public override int totalCount
    {
        get { return winsCount; }
    }

    public override bool hasProgress
    {
        get { return true; }
    }
}
