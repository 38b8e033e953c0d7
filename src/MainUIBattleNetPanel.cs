/*
 * Battle net main panel: loads the player's evbeto record from the server, keeps it in memory, and
 * routes between sub-panels for icons, heroes, records, ranges, matching and watching. Data
 * arrives either through Init's callback request or through OnEnable's Refresh coroutine, and both
 * deserialize the reply twice. Sub-panels edit _evbetoEntity. SaveChanges, called when sub-panels
 * are toggled and on disable, copies it to GameManager and posts any changes. Icons are shared
 * statically and looked up by sprite name.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using Syrivel.Utils;

/// <summary>
/// 主界面 战网界面
/// </summary>
public class MainUIBattleNetPanel : MainUIWorkPanel
{
    /// <summary>
    /// 战网基本信息面板
    /// </summary>
    public MainUIBattleInfoPanel infoPanel;
    /// <summary>
    /// 图片上牌界面
    /// </summary>
    public MainUIBattleIconsPanel iconsPanel;
    /// <summary>
    /// 战斗阵营配置界面(英雄)
    /// </summary>
    public MainUIBattleSelectHerosPanel selectHerosPanel;
    /// <summary>
    /// 我的挑战和防守界面
    /// </summary>
    public MainUIBattleChallengeAndDefendPanel challengeAndDefendPanel;
    /// <summary>
    /// 选择战斗区域界面
    /// </summary>
    public MainUIBattleRangePanel rangePanel;
    /// <summary>
    /// 匹配对手界面
    /// </summary>
    public MainUIBattleMatchPanel matchPanel;
    /// <summary>
    /// 观看战斗界面
    /// </summary>
    public MainUIBattleWatchPanel watchPanel;
    /// <summary>
    /// Key passed to LanguageUtil for the message shown when Refresh gets a failed status.
    /// </summary>
    public string refershFailedTipKey;
    public GameObject loadingPanel;

    /// <summary>
    /// 缓存的战神信息
    /// </summary>
    private EvbetoEntity _evbetoEntity;
    private EvbetoEntity _oldEvbetoEntity;
    /// <summary>
    /// 缓存的图标信息
    /// </summary>
    private static Sprite[] _allIcons;

    private static MainUIBattleNetPanel _instance;

    /// <summary>
    /// Fetches only when no data is held yet, so re-enabling after a successful load does not send
    /// another request.
    /// </summary>
    void OnEnable()
    {
        if (_evbetoEntity == null)
        {
            Refresh();
        }
    }

    /// <summary>
    /// Posts pending hero or icon edits and clears the loading overlay so it is not left active
    /// when the panel returns.
    /// </summary>
    void OnDisable()
    {
        SaveChanges();
        loadingPanel.SetActive(false);
    }


    public void SaveChanges()
    {
        GameManager.evbetoEntity = _evbetoEntity;
        if (WWWNetwork.instance != null)
        {
            // _oldEvbetoEntity is a second deserialized copy of the same reply, used as the last
            // state sent to the server.
            if (_oldEvbetoEntity != null && _evbetoEntity != null && _evbetoEntity.heros != null)
            {
                // Sends only when heros or icon differ from the last-sent copy, then records the
                // sent values, so repeating the call without edits posts nothing.
                if (_oldEvbetoEntity.heros != _evbetoEntity.heros || _oldEvbetoEntity.icon != _evbetoEntity.icon)
                {
                    _oldEvbetoEntity.heros = _evbetoEntity.heros;
                    _oldEvbetoEntity.icon = _evbetoEntity.icon;
                    WWWNetwork.instance.UpdateEvbetoInfo(_evbetoEntity);
                }
            }
        }
    }

    /// <summary>
    /// Resets to the info view by hiding every sub-panel; it does not activate this object.
    /// </summary>
    public override void Show()
    {
        iconsPanel.Hide();
        selectHerosPanel.Hide();
        challengeAndDefendPanel.Hide();
        rangePanel.Hide();
        matchPanel.Hide();
        watchPanel.Hide();
    }

    public override void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public override void Init()
    {
        _instance = this;

        // Caches the icon array statically; GetIcon reads this cache and cannot work until it is
        // set here or by RefreshIcons.
        _allIcons = UITools.playerIcons;
        iconsPanel.Init();
        selectHerosPanel.Init();

        // Skipped when battle net is disabled globally or when data already exists.
        if (_evbetoEntity == null && !GameManager.evbetoDisabled)
        {
            AutoGetData();
        }
    }

    void AutoGetData()
    {
        WWWForm wf = new WWWForm();
        WWWNetwork.instance.Connect(WWWUrlConst.SERVER_URL + "game/newevbeto/get", wf, OnFinishFetchData);
    }

    void OnFinishFetchData(WWWWraper wp)
    {
        // Requires a finished request with no error and a true status. Any other outcome is
        // ignored without a message, unlike in Refresh.
        if (wp.isDone && wp.error == null)
        {
            if (wp.status == true)
            {
                // The two separate deserializations make the working entity and the last-sent
                // entity distinct objects, so edits to one leave the other unchanged.
                _evbetoEntity = (EvbetoEntity)JsonUtil.DeserializeObject(wp.data, typeof(EvbetoEntity));
                _oldEvbetoEntity = (EvbetoEntity)JsonUtil.DeserializeObject(wp.data, typeof(EvbetoEntity));
                infoPanel.Show();
            }
        }
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    public void Refresh()
    {
        StartCoroutine(GetInfoIEnumerator());
    }

    /// <summary>
    /// Coroutine behind Refresh: shows the loading overlay, waits for the request, and holds 0.5 s
    /// more before hiding the overlay. It then loads the data or shows the localized failure tip.
    /// </summary>
    IEnumerator GetInfoIEnumerator()
    {
        WWWForm wf = new WWWForm();
        WWWWraper wp = new WWWWraper(WWWUrlConst.SERVER_URL + "game/newevbeto/get", wf);
        ShowLoadingPanel(true);
        yield return wp.www;
        yield return new WaitForSeconds(0.5f);
        ShowLoadingPanel(false);
        Debug.Log(wp.msg);
        if (wp.status == true)
        {
            _evbetoEntity = (EvbetoEntity)JsonUtil.DeserializeObject(wp.data, typeof(EvbetoEntity));
            _oldEvbetoEntity = (EvbetoEntity)JsonUtil.DeserializeObject(wp.data, typeof(EvbetoEntity));
            infoPanel.Show();
        }
        else
        {
            string refershFailedTip = LanguageUtil.GetUIValue(refershFailedTipKey);
            FrameTip.instance.ShowMsg(refershFailedTip);
        }
    }

    /// <summary>
    /// 战神信息
    /// </summary>
    public EvbetoEntity evbetoEntity { get { return _evbetoEntity; } }

    /// <summary>
    /// 切换图片上牌界面
    /// </summary>
    public void ToggleIconsPanel()
    {
        // Without data the toggle starts a Refresh instead, and the user must click again once the
        // data has loaded.
        if(_evbetoEntity!=null)
        {
            if(iconsPanel.gameObject.activeSelf)
            {
                //如果已经显示
                iconsPanel.Hide();
            }
            else
            {
                iconsPanel.Show();
            }
        }
        else
        {
            Refresh();
        }
    }

    /// <summary>
    /// 是否显示挑选英雄界面
    /// </summary>
    /// <param name="show"></param>
    public void ShowSelectHerosPanel(bool show)
    {
        if (_evbetoEntity != null)
        {
            if (show)
            {
                selectHerosPanel.Show();
            }
            else
            {
                selectHerosPanel.Hide();
            }
        }
        else
        {
            Refresh();
        }
        // Runs in both branches, so hero edits made in the panel are posted when it is shown or
        // closed.
        SaveChanges();
    }

    /// <summary>
    /// 是否显示图片界面
    /// </summary>
    /// <param name="show"></param>
    public void ShowIconsPanel(bool show)
    {
        if (show)
        {
            iconsPanel.Show();
        }
        else
        {
            iconsPanel.Hide();
        }
        SaveChanges();
    }

    /// <summary>
    /// 显示挑战记录界面
    /// </summary>
    public void ShowAttackRecordsPanel()
    {
        challengeAndDefendPanel.ShowChallengePanel();
        iconsPanel.Hide();
    }

    /// <summary>
    /// 显示防守记录面板
    /// </summary>
    public void ShowDefendRecordsPanel()
    {
        challengeAndDefendPanel.ShowDefendPanel();
        iconsPanel.Hide();
    }

    /// <summary>
    /// 显示选择对战区域界面
    /// </summary>
    public void ShowRangePanel()
    {
        rangePanel.Show();
        iconsPanel.Hide();
    }

    /// <summary>
    /// 显示匹配对战对手界面
    /// </summary>
    public void ShowMatchPanel()
    {
        iconsPanel.Hide();
        matchPanel.Show();
    }

    /// <summary>
    /// 是否显示等待界面
    /// </summary>
    /// <param name="show"></param>
    public void ShowLoadingPanel(bool show)
    {
        if(show)
        {
            loadingPanel.SetActive(true);
        }
        else
        {
            loadingPanel.SetActive(false);
        }
    }

    /// <summary>
    /// 刷新战斗英雄列表
    /// </summary>
    public void RefreshBattleHeroShowList()
    {
        infoPanel.RfreshBattleHeros();
    }

    /// <summary>
    /// Stores the sprite's name as the icon id, which GetIcon later maps back to a sprite. A null
    /// sprite changes nothing.
    /// </summary>
    public void SetPlayerIcon(Sprite playerIcon)
    {
        if(playerIcon!=null)
        {
            infoPanel.SetIconSprite(playerIcon);
            evbetoEntity.icon = playerIcon.name;
        }
    }

    public Sprite GetPlayerIcon()
    {
        // Throws if no data has been loaded yet, since _evbetoEntity is dereferenced directly.
        return GetIcon(_evbetoEntity.icon);
    }

    public static Sprite[] allIcons { get { return _allIcons; } }

    /// <summary>
    /// Linear search by name in the cached icon array; returns the first match, or null when none
    /// matches.
    /// </summary>
    public static Sprite GetIcon(string iconName)
    {
        Sprite icon = null;
        for (int i = 0; i < _allIcons.Length; i++)
        {
            if (_allIcons[i].name == iconName)
            {
                icon = _allIcons[i];
                break;
            }
        }

        return icon;
    }

    /// <summary>
    /// Rebuilds the shared icon list in UITools and re-caches it, so allIcons and GetIcon see the
    /// new set.
    /// </summary>
    public static void RefreshIcons()
    {
        UITools.RefreshPlayerIcons();
        _allIcons = UITools.playerIcons;
    }

    void Awake()
    {
        _instance = this;
    }

    public static MainUIBattleNetPanel instance
    {
        get
        {
            return _instance;
        }
    }

}
