/*
 * Holds assorted saved settings and progress values for the player. The scroll-value list and the
 * four-entry purchase array are reached through methods that rebuild them before indexing. The
 * list is rebuilt when null; the array is rebuilt when null or not exactly four long.
 */
using System;
using System.Collections.Generic;





[Serializable]
public class ArchiveOtherDataEntity
{
    public IntroductionEntity guid = new IntroductionEntity();

    public string currentPet;

    public bool hasCommented = false;

    public int nextCommentTime = 0;

    public int powerBean = 0;

    public int bigSecneIndex = 0;

    public int bigMapIndex = 0;

    public int mapTypeIndex = 0;

    public bool finishGuid = false;

    public bool finishUIGuid = false;

    public AllFBDataEntity fbData = new AllFBDataEntity();
	public SignDataEntity signData = new SignDataEntity ();
	public UseRecordEntity record = new UseRecordEntity ();
    public List<float> fbMapScrollValues = new List<float>();

    public List<RarityType> lastSellSets = new List<RarityType>();

    public bool globalBgMusicMute = false;

    public bool globalSoundMute = false;

    public bool noNumbers = false;

    public bool autoRestar = false;
    /// <summary>
    /// 作弊
    /// </summary>
    public bool cheat = false;

    public int petStatus = 0;

    /// <summary>
    /// Four purchase flags where 1 means bought. The methods below swap in a fresh all-zero array
    /// when it is null or the wrong length, which discards whatever flags it held.
    /// </summary>
    public int[] bs = new int[4];

    /// <summary>
    /// 获得地图的滑动位置
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public float GetFbMapScrollValue(int index)
    {
        if (fbMapScrollValues == null)
        {
            fbMapScrollValues = new List<float>();
        }
        // Reading past the end grows the list with the default 1, so a read also changes saved
        // state. With two stored values and index 4, count is 3 and entries 2 to 4 are added.
        if(index >= fbMapScrollValues.Count)
        {
            int count = index + 1 - fbMapScrollValues.Count;
            for (int i = 0; i < count; i++)
            {
                fbMapScrollValues.Add(1);
            }
        }
        return fbMapScrollValues[index];
    }

    /// <summary>
    /// 设定地图的滑动的位置
    /// </summary>
    /// <param name="index"></param>
    /// <param name="value"></param>
    public void setFBMapScrollValue(int index, float value)
    {
        if (fbMapScrollValues == null)
        {
            fbMapScrollValues = new List<float>();
        }
        // Pads exactly as the getter does before storing the value.
        if (index >= fbMapScrollValues.Count)
        {
            int count = index + 1 - fbMapScrollValues.Count;
            for (int i = 0; i < count; i++)
            {
                fbMapScrollValues.Add(1);
            }
        }
        fbMapScrollValues[index] = value;
    }

    public bool HasBought(int index)
    {
        // Indexes above 3 always count as bought, and Buy ignores them.
        if (index > 3)
        {
            return true;
        }
        if(bs == null || bs.Length != 4)
        {
            bs = new int[4];
        }
        return bs[index] == 1;
    }

    public void Buy(int index)
    {
        if (index > 3)
        {
            return;
        }
        if (bs == null || bs.Length != 4)
        {
            bs = new int[4];
        }
        bs[index] = 1;
    }

    public bool HasFirstBuy()
    {
        if (bs == null || bs.Length != 4)
        {
            bs = new int[4];
        }
        // True while at least one of the four is still unbought.
        return bs[0] == 0 || bs[1] == 0 || bs[2] == 0 || bs[3] == 0;
    }


}
