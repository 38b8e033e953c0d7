/*
 * Holds sign-in, gift and energy-refresh state. Times are kept as strings, and the arrays are
 * preallocated with fixed lengths of 7, 7, 30 and 5, all starting at zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SignDataEntity
{
    public string refreshTime;
    public bool pickUpItemSign;
    public string phyPowerLastUpdateTime;
    public int phyPowerCount;
    public int hasFixedDayCount;
    public string lastSignTime;
    public int lastSignIndex;
    public int noobGift;
    public bool jdGift;
    public bool cqGift;
    public bool newYearGift;
    public string sevenDayBeginTime;
    public int lgCount;
    public int[] signs = new int [7];
    public int[] sevenDayStatus = new int [7];
    public int[] monthSigns = new int [30];
    public int[] mRewards = new int [5];
    public string mBeginTime;
    public List<string> dropList = new List<string>();
}
