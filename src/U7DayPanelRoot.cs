/*
 * Runs a seven-day event panel. The day index is the number of whole days since a stored start
 * midnight, and each day has a button and a goal panel. A per-day status in the archive goes from
 * 0 (not yet seen met) to 1 (goals met, collectable) to 2 (collected), and 3 marks an unfinished
 * seventh day that has expired. IsOver and Refresh both set up the start time and recompute the
 * stored index, which Collect, RefreshCollectBttLabel and ShowTip then read. Only IsOver creates
 * the status array.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 7天UI面板
/// </summary>
public class U7DayPanelRoot : MonoBehaviour
{
    public Text dayShowText;
    /// <summary>
    /// ShowTip replaces the ${param} placeholder with the one-based day number.
    /// </summary>
    public string dayShowTip = "第${param}天";
    public string finishBttTip = "领取";
    public string unFinishBttTip = "未完成";
    public string hasCollectBttTip = "已领取";
    public Text collectBttText;
    public GameObject collectBtt;
    public U7DayBtt[] dayBtts = new U7DayBtt[7];
    public U7DayBasePanel[] dayPannels = new U7DayBasePanel[7];
    public GameObject root;
    /// <summary>
    /// Whole days since the start time, clamped to at least 0; written by IsOver and Refresh.
    /// </summary>
    private int _dayIndex;
    private static U7DayPanelRoot _instance;
    public static U7DayPanelRoot instance
    {
        get { return _instance; }
    }
    public bool isShow
    {
        get
        {
            return root.activeSelf;
        }
    }
    private void Awake()
    {
        _instance = this;
    }
    private void Start()
    {
        //如果ios的话，则不让显示
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 是否已经过了7天
    /// </summary>
    public bool IsOver()
    {
        // On first use the start is stored as today's midnight, so days count from calendar
        // midnight rather than from the moment of the first call.
        DateTime nowTime = GlobalUtil.GetNowDateTime();
        if (GameManager.archive.otherData.signData.sevenDayBeginTime == null)
        {
            DateTime beginTime = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day, 0, 0, 0);
            GameManager.archive.otherData.signData.sevenDayBeginTime = GlobalUtil.FormateDateTime(beginTime);
        }
        if (GameManager.archive.otherData.signData.sevenDayStatus == null || GameManager.archive.otherData.signData.sevenDayStatus.Length != 7)
        {
            GameManager.archive.otherData.signData.sevenDayStatus = new int[7];
        }
        DateTime lastTime = GlobalUtil.ParsTime(GameManager.archive.otherData.signData.sevenDayBeginTime);
        TimeSpan ts = nowTime - lastTime;
        // Truncation gives whole days: with a start at midnight and a current time 2.5 days later,
        // the index is 2, the third day. A current time earlier than the start gives a negative
        // span, which is clamped to 0.
        _dayIndex = (int)ts.TotalDays;
        _dayIndex = _dayIndex < 0 ? 0 : _dayIndex;
        if (_dayIndex == 7)//离开始的天数为7天
        {
            if (HasFinish(6))
            {
                // A reward already collected stays collected.
                if (GameManager.archive.otherData.signData.sevenDayStatus[6] != 2)
                {
                    GameManager.archive.otherData.signData.sevenDayStatus[6] = 1;
                }
                return false;
            }
            else
            {
                // Marks the expired, unfinished seventh day with 3, which the button label treats
                // like a collected reward.
                GameManager.archive.otherData.signData.sevenDayStatus[6] = 3;
                return true;
            }
        }
        if (_dayIndex > 7)
        {
            return true;
        }
        return false;
    }
    public void Show(bool value)
    {
        root.SetActive(value);
        if (value)
        {
            Refresh();
        }
        else
        {
            // Closing also clears the highlight border on the main UI's seven-day top button.
            MainUI7DayTopBtt.instance.HideLightBorder();
        }
    }
    public void Collect()
    {
        // Only a day whose status is already 1 can be collected; RefreshCollectBttLabel or IsOver
        // sets that status once the day's goals are met.
        if (GameManager.archive.otherData.signData.sevenDayStatus[_dayIndex] == 1)
        {
            GetGift(_dayIndex);
            RefreshCollectBttLabel(_dayIndex);
        }
    }
    public void RefreshCollectBttLabel(int index)
    {
        if (index == _dayIndex)
        {
            collectBtt.SetActive(true);
            // The collect button appears only for the current day, and viewing any other day hides
            // it. Status 0 is promoted to 1 here, so the finished state is stored the first time
            // the label is refreshed with the goals met.
            if (GameManager.archive.otherData.signData.sevenDayStatus[index] == 0)
            {
                if (HasFinish(index))
                {
                    GameManager.archive.otherData.signData.sevenDayStatus[index] = 1;
                    collectBttText.text = finishBttTip;
                }
                else
                {
                    collectBttText.text = unFinishBttTip;
                }
            }
            else if (GameManager.archive.otherData.signData.sevenDayStatus[index] == 1)
            {
                collectBttText.text = finishBttTip;
            }
            else
            {
                collectBttText.text = hasCollectBttTip;
            }
        }
        else
        {
            collectBtt.SetActive(false);
        }
    }
    private void GetGift(int index)
    {
        Debug.Log("getGift:" + index);
        // Status becomes 2 only when the panel actually paid out. A refused reward, such as on a
        // full bag, leaves it at 1, so Collect can be tried again.
        if (dayPannels[index].GetRewards())
        {
            GameManager.archive.otherData.signData.sevenDayStatus[index] = 2;
            FrameTip.instance.ShowMsg("领取成功！", FrameTipIcon.Happy, 2.2f);
        }
    }
    private bool HasFinish(int index)
    {
        return dayPannels[index].IsFinished();
    }
    public void ShowDayAimAndReward(int index)
    {
        RefreshCollectBttLabel(index);
        ShowTip(index);
        dayPannels[index].Show();
    }
    private void Refresh()
    {
        DateTime nowTime = GlobalUtil.GetNowDateTime();
        if (GameManager.archive.otherData.signData.sevenDayBeginTime == null)
        {
            DateTime beginTime = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day, 0, 0, 0);
            GameManager.archive.otherData.signData.sevenDayBeginTime = GlobalUtil.FormateDateTime(beginTime);
        }
        DateTime lastTime = GlobalUtil.ParsTime(GameManager.archive.otherData.signData.sevenDayBeginTime);
        TimeSpan ts = nowTime - lastTime;
        _dayIndex = (int)ts.TotalDays;
        _dayIndex = _dayIndex < 0 ? 0 : _dayIndex;
        // Exactly 7 days past the start, day 7 stays shown while its goals are met, as in IsOver;
        // otherwise past the seventh day the whole event object is hidden instead of indexing
        // beyond the seven buttons.
        if (_dayIndex == 7 && HasFinish(6))
        {
            _dayIndex = 6;
        }
        if (_dayIndex > 6)
        {
            gameObject.SetActive(false);
            return;
        }
        dayBtts[_dayIndex].Select();
        RefreshCollectBttLabel(_dayIndex);
        ShowTip(_dayIndex);
    }
    private void ShowTip(int index)
    {
        // The number comes from _dayIndex + 1, so day index 0 shows as 1.
        string showStr = dayShowTip.Replace("${param}", (_dayIndex + 1) + string.Empty);
        dayShowText.text = showStr;
    }
}
