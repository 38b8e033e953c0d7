/*
 * Main-scene-only achievement that completes when the battle net panel's entity reports a ranking
 * from 1 up to the configured ranking.
 */
using UnityEngine;

public class BattleNetRankingCJ : CJItem
{
    public int ranking;

	void Awake ()
	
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
            // A ranking of 0 or below never passes; with ranking set to 10, values 1 through 10
            // complete it.
            if (MainUIBattleNetPanel.instance.evbetoEntity.ranking > 0 && MainUIBattleNetPanel.instance.evbetoEntity.ranking <= ranking)
            {
                return true;
            }
        }
        return false;
    }
}
