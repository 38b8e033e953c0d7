/*
 * Achievement kept active only in the level levelName. It completes once the current wave index
 * plus one reaches waveCount; with waveCount 10, index 9 is enough.
 */
using UnityEngine;

public class EndLessCJItem : CJItem
{
    public int waveCount;
    public string levelName;
    void Start()
    {
        if (Application.loadedLevelName != levelName)
        {
            gameObject.SetActive(false);
        }
    }

    protected override bool DoCheck()
    {
        if (FBattleManager.instance.waveManager.currentWaveIndex + 1 >= waveCount)
        {
            return true;
        }
        return false;
    }


}
