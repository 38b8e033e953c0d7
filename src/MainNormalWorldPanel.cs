/*
 * Builds and drives the buttons for the dungeon-style map lists. A world panel's Init has its list
 * collect the configured maps of one type, sort them by level and create one button per map from
 * one of two prefabs. Each button takes its map in SetMapInfo, then works out its locked state,
 * enemy level range, drop rate and countdown from the archive and the FB manager. While unlocked,
 * a button redraws its countdown about every half second, and a click stores the chosen map in
 * shared game state before opening the mission panel. A static registry of world panels lets other
 * UI ask whether any unlocked map is still new.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Holds the big-scene index for one page of level buttons; the normal world panel copies it into
/// game state once that page has finished showing.
/// </summary>
public class LevelBttPage : MonoBehaviour
{
    public int bigSceneIndex;
}
/// <summary>
/// Base for map buttons: keeps the map entry passed to SetMapInfo and exposes its level names,
/// which are null until a map is set.
/// </summary>
public class MainUIMapBaseLevelBtt : MonoBehaviour
{
    public SoundData clickSound;
    public SoundData noClickSound;
    private MapTipEntity _mapInfo;

    public Text fbName;
    public System.Action OnSelect;
    /// <summary>
    /// Subclasses override this to run their own setup after the entry is stored, so
    /// base.SetMapInfo must come first.
    /// </summary>
    public virtual void SetMapInfo(MapTipEntity mapInfo)
    {
        _mapInfo = mapInfo;
    }
    public MapTipEntity mapInfo
    {
        get { return _mapInfo; }
    }
    public string needLevelName
    {
        get
        {
            if (_mapInfo != null)
                return _mapInfo.needLevelName;
            return null;
        }
    }
    public string levelName
    {
        get
        {
            if (_mapInfo != null)
                return _mapInfo.levelName;
            return null;
        }
    }
}
/// <summary>
/// Button for an endless dungeon, whose drop rate and refresh countdown come from the FB manager
/// rather than from a finish count.
/// </summary>
public class MainUIMapEndlessFBBtt : MainUIMapBaseLevelBtt , IPointerClickHandler
{
    public string lockedTipKey = "fb.locked";
    public string dropRateTipKey = "endless.fb.label.dropRate";
    public string dropRateRereshInTipKey = "endless.fb.label.refreshin";
    public string sureRefreshTipKey = "endless.fb.label.freshSure";
    /// <summary>
    /// Placeholder in the confirm text that RefreshFB replaces with the diamond cost.
    /// </summary>
    public string diamondParam = "${param}";
    public string noDiamondTipKey = "noDiamond";

    public GameObject lockMask;
    public GameObject newTip;
    public Text dropRateAdd;
    public Text cdText;
    public Text enemyLevelValue;
    public Image icon;

    public Text needShow;

    private bool _locked;
    /// <summary>
    /// Time.time of the last countdown redraw, used to throttle FixedUpdate to about two redraws a
    /// second.
    /// </summary>
    private float _lastUpdateTime;

    private FBMapDataEntity fbData;
    /// <summary>
    /// Sets the next refresh moment by adding the remaining seconds to the current game time, then
    /// shows the rate as a percentage with one decimal: a rate of 0.1234 becomes 12.3 percent.
    /// </summary>
    private void RefreshValue()
    {
        _nextRefreshTime = FBManager.GetEndlessLeftRefreshTime(levelName) + Time.time;
        string temp = (System.Math.Round((FBManager.GetEndlessDropRate(levelName) * 100), 1)) + "%";

        dropRateAdd.text = dropRatePre + " <color=#ffffff>" + temp + "</color>";
    }

    public override void SetMapInfo(MapTipEntity mapInfo)
    {
        base.SetMapInfo(mapInfo);
        Init();
    }
    private string dropRatePre;
    private string dropRateRefreshPre;
    /// <summary>
    /// Reads the labels first because RefreshValue, called further down, needs dropRatePre. The
    /// level range starts at 100 and 0, so an empty enemy list shows "100-0", and a lone level-7
    /// enemy shows "7-7".
    /// </summary>
    private void Init()
    {
        dropRatePre = LanguageUtil.GetUIValue(dropRateTipKey);
        dropRateRefreshPre = LanguageUtil.GetUIValue(dropRateRereshInTipKey);

        int minLevel = 100;
        int maxLevel = 0;
        for (int i = 0; i < mapInfo.normal.charactors.Count; i++)
        {
            if (mapInfo.normal.charactors[i].level > maxLevel)
                maxLevel = mapInfo.normal.charactors[i].level;
            if (mapInfo.normal.charactors[i].level < minLevel)
                minLevel = mapInfo.normal.charactors[i].level;
        }
        enemyLevelValue.text = minLevel + "-" + maxLevel;

        icon.sprite = mapInfo.icon;

        MapTipEntity mapMapEntity = MapsInfoConfig.GetMapTipEntity(mapInfo.levelName);
        // If the map is missing from the map config or is not a dungeon, this logs an error and
        // returns, leaving the name, lock mask and lock state as they were.
        if (mapMapEntity == null)
        {
            Debug.LogError("副本地图" + mapInfo.levelName + "未找到，请确认名称是否正确，是否将地图信息加入到mapsInfoConfig中");
            return;
        }
        if (!mapMapEntity.isFB)
        {
            Debug.LogError("地图" + mapInfo.levelName + "不是副本，请确认");
            return;
        }
        fbName.text = mapInfo.GetShowName();
        newTip.SetActive(false);
        // The map unlocks in debug builds or once the map named as its requirement is finished;
        // the "new" badge then shows until the archive has a level entry with newMap cleared.
        if (GameInitConfigUtil.config.debugVersion || GameManager.archive.HasFinishedMap(mapInfo.needLevelName))
        {
            _locked = false;
            lockMask.SetActive(false);

            RefreshValue();
            MapLevelEntity levelData = GameManager.archive.GetLevel(mapInfo.levelName);
            if (levelData == null || levelData.newMap)
            {
                newTip.SetActive(true);
            }
        }
        else
        {
            _locked = true;
            lockMask.SetActive(true);

            cdText.text = dropRateRefreshPre + " <color=#ffffff>0</color>";
            dropRateAdd.text = dropRatePre + " <color=#ffffff>0</color>";
        }
        // The requirement hint is shown only for a locked map on non-iPhone platforms; in every
        // other case it is hidden.
        if (_locked)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                needShow.gameObject.SetActive(false);
            }
            else
            {
                needShow.text = "(" + mapMapEntity.androidNeeLevelShowName + ")";
            }
        }
        else
        {
            needShow.gameObject.SetActive(false);
        }
    }
    private float _nextRefreshTime;
    /// <summary>
    /// When the countdown reaches zero, RefreshValue asks the FB manager for a new deadline, while
    /// this tick still shows zero. Seconds split into day, hour, minute and second: 90061 gives 1
    /// day, then 01, 01 and 01, each followed by its label from the FB config.
    /// </summary>
    private void UpdateLeftCDTime()
    {
        if (dropRateAdd == null) return;
        int leftCDTimes = (int)(_nextRefreshTime - Time.time);
        if (leftCDTimes <= 0)
        {
            RefreshValue();
        }
        leftCDTimes = leftCDTimes < 0 ? 0 : leftCDTimes;
        int day = leftCDTimes / (3600 * 24);
        leftCDTimes %= (3600 * 24);
        int hour = leftCDTimes / 3600;
        leftCDTimes %= 3600;
        int minute = leftCDTimes / 60;
        int second = leftCDTimes % 60;
        string cdShow = string.Empty;
        // cdShow is empty at this point, so only a positive day count adds the day part.
        if (cdShow.Length > 1 || day > 0)
        {
            cdShow += day + FBManager.config.dayTip;
        }
        if (hour < 10)
            cdShow += "0" + hour + FBManager.config.hourTip;
        else
            cdShow += hour + FBManager.config.hourTip;
        if (minute < 10)
            cdShow += "0" + minute + FBManager.config.minuteTip;
        else
            cdShow += minute + FBManager.config.minuteTip;
        if (second < 10)
            cdShow += "0" + second + FBManager.config.secondTip;
        else
            cdShow += second + FBManager.config.secondTip;

        cdText.text = dropRateRefreshPre + " <color=#ffffff>" + cdShow + "</color>";
    }
    void FixedUpdate()
    {
        // Locked buttons never update the countdown, so the zero text set in Init stays.
        if (!_locked && _lastUpdateTime + 0.5f < Time.time)
        {
            _lastUpdateTime = Time.time;
            UpdateLeftCDTime();
        }
    }

    /// <summary>
    /// An unlocked click fires OnSelect, stores the map as the current single-battle map and
    /// dungeon, then opens the mission panel; a locked click only shows a tip and plays the refusal
    /// sound.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (!_locked)
        {
            if (OnSelect != null)
                OnSelect();
            GlobalSoundManager.instance.PlaySound(clickSound);

            GameManager.mapName = mapInfo.levelName;
            GameManager.gameMode = GameMode.SingleBattle;
            MainUIMapPanel.instance.ShowMissionPanel();
            FBManager.currentFBName = mapInfo.levelName;
        }
        else
        {
            FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(lockedTipKey));
            GlobalSoundManager.instance.PlaySound(noClickSound);
        }
    }
    /// <summary>
    /// Asks for confirmation with the configured diamond cost written into the tip; the answer
    /// comes back through SureRefresh.
    /// </summary>
    public void RefreshFB()
    {
        if (!_locked)
        {
            string tip = LanguageUtil.GetUIValue(sureRefreshTipKey);
            tip = tip.Replace(diamondParam, FBManager.config.refreshEndlessFBCost + string.Empty);
            UIComfirmPanel.ShowMsg(tip, SureRefresh);
        }
        else
        {
            FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(lockedTipKey));
        }
    }
    /// <summary>
    /// A cost of zero or less does nothing even when confirmed; otherwise diamonds are deducted
    /// before the refresh, and RefreshValue redraws the rate and resets the countdown.
    /// </summary>
    void SureRefresh(bool value)
    {
        if (value)
        {
            if (FBManager.config.refreshEndlessFBCost <= 0)
                return;
            if (GameManager.archive.GetDiamond() >= FBManager.config.refreshEndlessFBCost)
            {
                GameManager.archive.AddDiamond(-FBManager.config.refreshEndlessFBCost);
                FBManager.RereshEndLessFB(levelName);

                RefreshValue();
            }
            else
            {
                FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noDiamondTipKey), FrameTipIcon.Sad);
            }
        }
    }
}
/// <summary>
/// Button for a limited dungeon with a cooldown: after a run the finish count rises, and it resets
/// once the cooldown measured from the stored begin time has passed.
/// </summary>
public class MainUIMapFBLevelBtt : MainUIMapBaseLevelBtt, IPointerClickHandler
{
    public string lockedTipKey = "fb.locked";

    public GameObject lockMask;
    public GameObject newTip;
    public Text openCost;
    public Text openPhyPower;
    public Text chineseDropRateAdd;
    public Text englishDropRateAdd;
    public Text finishCount;
    public Text cdText;
    public Text enemyLevelValue;
    public Image icon;

    public Text needShow;

    public GameObject chineseRateRoot;
    public GameObject englishRateRoot;
    public GameObject cdRoot;

    private bool _locked;
    /// <summary>
    /// Seconds of cooldown left when Init ran, paired with _initTime so the countdown can be
    /// derived without re-reading the stored time.
    /// </summary>
    private int _initleftCDTimes;
    private int _initTime;

    private float _lastUpdateTime;

    /// <summary>
    /// Points at either the English or the Chinese rate label, picked in Init from the language
    /// setting.
    /// </summary>
    Text dropRateAdd;

    private FBMapDataEntity fbData;

    public override void SetMapInfo(MapTipEntity mapInfo)
    {
        base.SetMapInfo(mapInfo);
        Init();
    }
    private void Init()
    {
        // Only one of the two rate roots is shown, and dropRateAdd must be set before any later
        // text is written.
        if (GameInitConfigUtil.config.language == LanguageType.English)
        {
            dropRateAdd = englishDropRateAdd;
            englishRateRoot.SetActive(true);
            chineseRateRoot.SetActive(false);
        }
        else
        {
            dropRateAdd = chineseDropRateAdd;
            englishRateRoot.SetActive(false);
            chineseRateRoot.SetActive(true);
        }
        int minLevel = 100;
        int maxLevel = 0;
        for (int i = 0; i < mapInfo.normal.charactors.Count; i++)
        {
            if (mapInfo.normal.charactors[i].level > maxLevel)
                maxLevel = mapInfo.normal.charactors[i].level;
            if (mapInfo.normal.charactors[i].level < minLevel)
                minLevel = mapInfo.normal.charactors[i].level;
        }
        enemyLevelValue.text = minLevel + "-" + maxLevel;

        icon.sprite = mapInfo.icon;
        MapTipEntity mapMapEntity = MapsInfoConfig.GetMapTipEntity(mapInfo.levelName);
        if (mapMapEntity == null)
        {
            Debug.LogError("副本地图" + mapInfo.levelName + "未找到，请确认名称是否正确，是否将地图信息加入到mapsInfoConfig中");
            return;
        }
        if (!mapMapEntity.isFB)
        {
            Debug.LogError("地图" + mapInfo.levelName + "不是副本，请确认");
            return;
        }
        fbName.text = mapInfo.GetShowName();
        newTip.SetActive(false);
        if (GameInitConfigUtil.config.debugVersion || GameManager.archive.HasFinishedMap(mapInfo.needLevelName))
        {
            _locked = false;
            lockMask.SetActive(false);
        }
        else
        {
            _locked = true;
            lockMask.SetActive(true);
        }

        if (!_locked)
        {
            needShow.gameObject.SetActive(false);
            MapLevelEntity levelData = GameManager.archive.GetLevel(mapInfo.levelName);
            if (levelData == null || levelData.newMap)
            {
                newTip.SetActive(true);
            }

            fbData = FBManager.GetFBMapDataEntity(mapInfo.levelName);
            _initleftCDTimes = 0;
            _initTime = (int)Time.realtimeSinceStartup;

            // Remaining cooldown is begin time plus cd minus now. With cd 3600 and a start 1000
            // seconds ago it is 2600, which seeds the countdown; zero or less means it expired,
            // and cd or more means the begin time is not in the past, and both reset the count.
            if (fbData.count > 0)
            {
                System.DateTime beginDateTime = System.DateTime.Parse(fbData.beginTime);
                System.DateTime nowDateTime = GlobalUtil.GetNowDateTime();
                System.DateTime nowCanTime = beginDateTime.AddSeconds(mapInfo.cd);
                System.TimeSpan ts = nowCanTime - nowDateTime;
                if (ts.TotalSeconds <= 0 || ts.TotalSeconds >= mapInfo.cd)
                {
                    FBManager.ResetFbCount(mapInfo.levelName);
                }
                else
                {
                    _initleftCDTimes = (int)ts.TotalSeconds;
                }
            }
            // The countdown root appears only while the finish count is above zero.
            if (fbData.count == 0)
            {
                dropRateAdd.text = "0%";
                cdRoot.SetActive(false);
            }
            else 
            {
                cdRoot.SetActive(true);
            }
            finishCount.text = fbData.count + string.Empty;
            openPhyPower.text = mapInfo.phyPower + string.Empty;
            // The open cost comes from the FB manager using the map's opening multiplier, and the
            // rate label is then overwritten with the current addition as a one-decimal
            // percentage.
            openCost.text = FBManager.GetOpenFBMoney(mapInfo.levelName,mapInfo.fbOpenMul) + string.Empty;
            dropRateAdd.text = (System.Math.Round((FBManager.GetDropRateAddition(mapInfo.levelName) * 100), 1)) + "%";
        }
        else
        {
            openPhyPower.text = "0";
            openCost.text = "0";
            dropRateAdd.text = "0%";
            finishCount.text = "0";
            cdRoot.SetActive(false);
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                needShow.gameObject.SetActive(false);
            }
            else
            {
                needShow.text = "(" + mapMapEntity.androidNeeLevelShowName + ")";
            }
        }
    }
    /// <summary>
    /// Works from real time since startup, so time scale does not slow it. Starting from 2600 with
    /// 10.2 seconds gone, the ceiling gives 11 and 2589 is left; at zero the count is reset, the
    /// labels go back to zero and the countdown stops.
    /// </summary>
    private void UpdateLeftCDTime()
    {
        if (dropRateAdd == null) return;
        if (_initleftCDTimes > 0)
        {
            int leftCDTimes = _initleftCDTimes - Mathf.CeilToInt(Time.realtimeSinceStartup - _initTime);
            leftCDTimes = leftCDTimes < 0 ? 0 : leftCDTimes;
            if (leftCDTimes == 0)
            {
                FBManager.ResetFbCount(mapInfo.levelName);
                _initleftCDTimes = 0;
                openCost.text = FBManager.GetOpenFBMoney(mapInfo.levelName, mapInfo.fbOpenMul) + string.Empty;
                dropRateAdd.text = "0%";
                finishCount.text = "0";
                cdRoot.SetActive(false);
            }
            else
            {
                int day = leftCDTimes / (3600 * 24);
                leftCDTimes %= (3600 * 24);
                int hour = leftCDTimes / 3600;
                leftCDTimes %= 3600;
                int minute = leftCDTimes / 60;
                int second = leftCDTimes % 60;
                string cdShow = string.Empty;
                if (cdShow.Length > 1 || day > 0)
                {
                    cdShow += day + FBManager.config.dayTip;
                }
                if (hour < 10)
                    cdShow += "0" + hour + FBManager.config.hourTip;
                else
                    cdShow += hour + FBManager.config.hourTip;
                if (minute < 10)
                    cdShow += "0" + minute + FBManager.config.minuteTip;
                else
                    cdShow += minute + FBManager.config.minuteTip;
                if (second < 10)
                    cdShow += "0" + second + FBManager.config.secondTip;
                else
                    cdShow += second + FBManager.config.secondTip;

                cdText.text = cdShow;
            }
        }
    }
    /// <summary>
    /// Runs in Update, unlike the endless button, and only while unlocked, at about two redraws a
    /// second.
    /// </summary>
    void Update()
    {
        if (!_locked && _lastUpdateTime + 0.5f < Time.time)
        {
            _lastUpdateTime = Time.time;
            UpdateLeftCDTime();
        }
    }

    /// <summary>
    /// Besides the map and mode, stores the stamina need and the opening multiplier so the mission
    /// panel and FB manager use this map's values.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (!_locked)
        {
            if (OnSelect != null)
                OnSelect();
            GlobalSoundManager.instance.PlaySound(clickSound);
            GameManager.mapName = mapInfo.levelName;
            GameManager.mapNeedPhyPower = mapInfo.phyPower;
            GameManager.gameMode = GameMode.SingleBattle;
            MainUIMapPanel.instance.ShowMissionPanel();
            FBManager.currentFBName = mapInfo.levelName;
            FBManager.currentFBOpenMul = mapInfo.fbOpenMul;
        }
        else
        {
            FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(lockedTipKey));
            GlobalSoundManager.instance.PlaySound(noClickSound);
        }
    }
}
/// <summary>
/// Creates one button per configured map of the chosen type and stacks them vertically under this
/// transform.
/// </summary>
public class MainUIMapFBList : MonoBehaviour
{
    public MainUIMapFBLevelBtt fbLevelBttPre;
    public MainUIMapEndlessFBBtt endlessFBBttPre;
    public MapType type;
    public int topPadding;
    public int bottomPadding;
    public int heightPerBtt;

    private List<MainUIMapBaseLevelBtt> _allBtts;
    public void Init()
    {
        List<MapTipEntity> allMapInfos = new List<MapTipEntity>();
        _allBtts = new List<MainUIMapBaseLevelBtt>();
        // Insertion sort by level: each map goes before the first stored map with a strictly
        // greater level, so maps with equal levels keep their config order.
        for (int i = 0; i < MapsInfoConfig.config.mapInfos.Count; i++)
        {
            if (MapsInfoConfig.config.mapInfos[i].type == type)
            {
                bool foundIt = false;
                for (int j = 0; j < allMapInfos.Count; j++)
                {
                    if (MapsInfoConfig.config.mapInfos[i].level < allMapInfos[j].level)
                    {
                        allMapInfos.Insert(j, MapsInfoConfig.config.mapInfos[i]);
                        foundIt = true;
                        break;
                    }
                }
                if (!foundIt)
                {
                    allMapInfos.Add(MapsInfoConfig.config.mapInfos[i]);
                }
            }
        }
        for (int j = 0; j < allMapInfos.Count; j++)
        {
            MainUIMapBaseLevelBtt temp;
            // Forever-dungeon lists use the endless prefab, and every other type uses the limited
            // dungeon prefab.
            if (type == MapType.ForEverFB)
                temp = Instantiate(endlessFBBttPre);
            else
                temp = Instantiate(fbLevelBttPre);
            temp.SetMapInfo(allMapInfos[j]);
            temp.transform.SetParent(transform);
            temp.transform.localScale = Vector3.one;
            // Rows go downward from the top padding: with topPadding 20 and heightPerBtt 100, the
            // third button sits at y -220.
            float y = -(topPadding + heightPerBtt * j);
            temp.transform.localPosition = new Vector3(0, y, 0);
            _allBtts.Add(temp);
        }
        // The content height always counts at least two rows, so a list of one map is as tall as a
        // list of two.
        int rectCount = allMapInfos.Count;
        if (rectCount < 2)
            rectCount = 2;
        RectTransform rect = GetComponent<RectTransform>();
        Vector2 temp02 = rect.sizeDelta;
        temp02.y = topPadding + heightPerBtt * rectCount + bottomPadding;
        rect.sizeDelta = temp02;
    }
    public List<MainUIMapBaseLevelBtt> allBtt
    {
        get { return _allBtts; }
    }
}
/// <summary>
/// World panel that shows one dungeon list and keeps its scroll position in the archive under its
/// own num.
/// </summary>
public class MainUIMapFBWorldPanel : MainUIMapWorldPanel
{
    public int num;
    public UnityEngine.UI.Scrollbar scrollBar;
    private void Awake()
    {
            if (scrollBar != null )
            {
                scrollBar.value = GameManager.archive.otherData.GetFbMapScrollValue(num);              
            }
    }
    public MainUIMapFBList fbList;
    private MainUIMapBaseLevelBtt[] fbBtts;
    /// <summary>
    /// Built on the first call and cached, so later archive changes are not reflected in the
    /// returned list; the newFB property instead checks again every time.
    /// </summary>
    public List<MainUIMapBaseLevelBtt> GetNewFBs()
    {
        if (allNewFBs == null)
        {
            allNewFBs = new List<MainUIMapBaseLevelBtt>();
            for (int i = 0; i < fbBtts.Length; i++)
            {
                if (GameManager.archive.HasFinishedMap(fbBtts[i].needLevelName))
                {
                    MapLevelEntity levelData = GameManager.archive.GetLevel(fbBtts[i].levelName);
                    if (levelData == null || levelData.newMap)
                        allNewFBs.Add(fbBtts[i]);
                }
            }
        }
        return allNewFBs;
    }
    private List<MainUIMapBaseLevelBtt> allNewFBs;
    public bool newFB
    {
        get {
            for (int i = 0; i < fbBtts.Length; i++)
            {
                if (GameManager.archive.HasFinishedMap(fbBtts[i].needLevelName))
                {
                    MapLevelEntity levelData = GameManager.archive.GetLevel(fbBtts[i].levelName);
                    if (levelData == null || levelData.newMap)
                        return true;
                } 
            }
            return false;
        }
    }

    /// <summary>
    /// Saves the scroll value whenever the panel is disabled, and Awake restores it.
    /// </summary>
    private void OnDisable()
    {
        if (scrollBar != null)
        {
            GameManager.archive.otherData.setFBMapScrollValue(num,scrollBar.value);
        }
    }

    public override void Show()
    {
        gameObject.SetActive(true);
    }

    public override void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Static registry of every panel that has run Init, used by the static lookups; each Init call
    /// appends an entry.
    /// </summary>
    private static System.Collections.Generic.List<MainUIMapFBWorldPanel> allInstances = new List<MainUIMapFBWorldPanel>();
    public override void Init()
    {
        if (fbList != null)
        {
            fbList.Init();
            fbBtts = fbList.allBtt.ToArray();
        }
        else
        {
            // Without a list the panel has no buttons, so it never reports new maps.
            fbBtts = new MainUIMapFBLevelBtt[0];
        }
        allInstances.Add(this);
    }
    public static List<MainUIMapBaseLevelBtt> GetAllNewFBs()
    {
        // Removes panels that Unity has destroyed before querying the remaining ones.
        allInstances.RemoveAll(o => o == null);
        List<MainUIMapBaseLevelBtt> returnValue = new List<MainUIMapBaseLevelBtt>();
        for (int i = 0; i < allInstances.Count; i++)
        {
            returnValue.AddRange(allInstances[i].GetNewFBs());
        }

        return returnValue;
    }
    public static bool HasNewFB()
    {
        allInstances.RemoveAll(o => o == null);
        for (int i = 0; i < allInstances.Count; i++)
        {
            if (allInstances[i].newFB)
                return true;
        }
        return false;
    }
}
