/*
 * Records online wins by team size. On each win raised by the battle net manager, it adds one win
 * to the archive under heroCount, but only if the current entity has exactly heroCount heroes.
 */
using UnityEngine;

public class BattleWinsCount : MonoBehaviour
{
    public int heroCount;

    void Start()
    {
        if (BattleNetGameManager.instance != null)
        {
            BattleNetGameManager.instance.OnBattleWinEvent += OnWin;
        }
    }

    void OnWin()
    {
        if (GameManager.evbetoEntity.GetHeros().Count == heroCount)
        {
            GameManager.archive.cj.WinBattleOnNet(heroCount);
        }
    }

    void OnDestroy()
    {
        if (BattleNetGameManager.instance != null)
        {
            BattleNetGameManager.instance.OnBattleWinEvent -= OnWin;
        }
    }
}
