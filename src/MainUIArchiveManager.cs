/*
 * Runs the sub-archive panel. The first Show posts to the getSubList endpoint, parses the reply
 * into a UISubArchiveListModel and fills the fixed records slots. The parsed list is cached, so
 * later shows skip the request. From the panel a sub-archive can be loaded by alias, or created
 * for createDiamondCost diamonds. The current archive can also be saved before quitting, with a
 * 30-second timeout that shares _waitFinishArchive with the save reply, so only the first of the
 * two is acted on.
 */
using UnityEngine;
using Syrivel.Utils;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class MainUIArchiveManager : MonoBehaviour
{
    public GameObject panelRoot;
    public GameObject loadingBar;

    public GameObject newPanel;
    public GameObject recordsRoot;
    public UISubArchiveRecord[] records;

    /// <summary>
    /// Cached server list; it stays null after a failed load, so the next Show requests it again.
    /// </summary>
    UISubArchiveListModel subList;

    private static MainUIArchiveManager _instance;
    public InputField aliasInput;

    public Text diamondCostLabel;
    public int createDiamondCost = 3000;

    public string noAliasTipKey = "login.noalias";
    public string noDiamondTipKey = "noDiamond";
    public string errorLoadTipKey = "subarchive.load.error";
    public string errorNewTipKey = "subarchive.new.error";
    public string errorMulAliasTipKey = "subarchive.new.mulalias";
    public string saveCurrentArchiveSuccessTipKey = "set.saveCurrentArchive.success";
    public string saveCurrentArchiveErrorTipKey = "set.saveCurrentArchive.error";
    public string saveCurrentArchiveOutTimeTipKey = "set.saveCurrentArchive.outtime";

	public string mulAliasTipKey = "alias.alreadyExists";

    /// <summary>
    /// True while a manual save awaits its reply; whichever comes first, the reply or the timeout,
    /// clears it.
    /// </summary>
    bool _waitFinishArchive;
    public static MainUIArchiveManager instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        diamondCostLabel.text = createDiamondCost + string.Empty;
    }

    void Init()
    {
        // Slots stay hidden while the request runs; InitList reveals them only when a list was
        // parsed.
        recordsRoot.SetActive(false);
        loadingBar.SetActive(true);
        WWWForm sendForm = new WWWForm();
        WWWNetwork.instance.Connect(WWWUrlConst.SERVER_URL + "game/newarchive/getSubList", sendForm, OnFinishLoadList);
    }

    void OnFinishLoadList(WWWWraper wp)
    {
        loadingBar.SetActive(false);
        // Failures are only logged, and subList stays null, so the panel shows no slots and the
        // loading bar is off.
        if (wp.error != null)
        {
            Debug.Log("加载进度列表失败：" + wp.error);
        }
        else
        {
            if (wp.status)
            {
                subList = JsonUtil.DeserializeObject<UISubArchiveListModel>(wp.data);
                InitList();
            }
            else
            {
                Debug.Log("加载进度列表失败：" + wp.msg);
            }
        }
    }

    void InitList()
    {
        if (subList != null)
        {
            recordsRoot.SetActive(true);
            // Slots are filled in list order: with 4 slots and 2 entries, slots 2 and 3 get
            // Init(null) and show as empty. Entries beyond the slot count are not shown.
            for (int i = 0; i < records.Length; i++)
            {
                if (subList.list.Count > i)
                {
                    records[i].Init(subList.list[i]);
                }
                else
                {
                    records[i].Init(null);
                }
            }
        }
        else
        {
            recordsRoot.SetActive(false);
        }
    }

    public void Show()
    {
        panelRoot.SetActive(true);
        loadingBar.SetActive(false);
        if (subList == null)
        {
            Init();
        }
    }

    public void Hide()
    {
        panelRoot.SetActive(false);
        loadingBar.SetActive(false);
        MainUIArchiveBtt.instance.HideLightBorder();
    }

    public void Load(string alias)
    {
        loadingBar.SetActive(true);
        GameManager.LoadSubArchive(alias, OnFinishLoad);
    }

    void OnFinishLoad(bool value)
    {
        loadingBar.SetActive(false);
        if (!value)
        {
            FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(errorLoadTipKey));
        }
    }

    public void ShowNewPanel(bool value)
    {
        newPanel.SetActive(value);
    }

    public void NewSub()
    {
        string alias = aliasInput.text.Trim();
        // The ignore-word check runs on the trimmed alias before the empty check. Its failure
        // shows mulAliasTipKey through LoginMsgPanel rather than FrameTip.
        if (!LanguageUtil.ValidateIgnoreWords(alias))
        {
            LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(mulAliasTipKey));
            return;
        }
        if (aliasInput.text != null && aliasInput.text.Trim() != string.Empty)
        {
            if (GameManager.archive.GetDiamond() < createDiamondCost)
                FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noDiamondTipKey));
            else
                StartCoroutine(DoNewSub());
        }
        else
        {
            FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noAliasTipKey));
        }
    }

    IEnumerator DoNewSub()
    {
        loadingBar.SetActive(true);
        // The loading bar is activated and the frame finishes before CreateSubArchive is called;
        // the alias is read from the field again at that point.
        yield return new WaitForEndOfFrame();
        GameManager.CreateSubArchive(aliasInput.text.Trim(), createDiamondCost, OnFinishNew);
    }

    void OnFinishNew(bool value, int code)
    {
        loadingBar.SetActive(false);
        if (!value)
        {
            // Error code 4 maps to errorMulAliasTipKey; every other failure code gets
            // errorNewTipKey.
            if (code == 4)
                FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(errorMulAliasTipKey));
            else
                FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(errorNewTipKey));
        }
    }

    public void SaveStandaloneArchive()
    {
        if (GameManager.archive == null)
        {
            return;
        }
        // Only Android does anything here; on other platforms this returns without saving.
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidIapStore.Exit(OnFinishExitStandalone);
        }
    }

    void OnFinishExitStandalone(bool result)
    {
        if (result)
        {
            // Runs only when AndroidIapStore.Exit reports true; the game is saved before quitting.
            GameManager.SaveGame();
            Application.Quit();
        }
    }

    public void SaveCurrentArchive()
    {
        if (GameManager.archive == null)
        {
            return;
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidIapStore.Exit(OnFinishExitZH);
        }
        else
        {
            loadingBar.SetActive(true);
            // Invoke finds its target by name, so renaming DoSaveZHArchive stops the save with no
            // compile error.
            Invoke("DoSaveZHArchive", 0.1f);
        }
    }

    void OnFinishExitZH(bool value)
    {
        if (value)
        {
            loadingBar.SetActive(true);
            Invoke("DoSaveZHArchive", 0.1f);
        }
    }

    void DoSaveZHArchive()
    {
        loadingBar.SetActive(true);
        _waitFinishArchive = true;
        // The 30-second watchdog starts before the request, so SaveOutTime runs if no reply comes.
        Invoke("SaveOutTime", 30);
        GameManager.SaveGame(WWWNetwork.alias, true, OnFinishDoSaveZHArchive);
    }

    void OnFinishDoSaveZHArchive(WWWWraper wp)
    {
        loadingBar.SetActive(false);
        // A reply that arrives after SaveOutTime has run is dropped here, apart from hiding the
        // bar.
        if (!_waitFinishArchive)
        {
            return;
        }
        _waitFinishArchive = false;
        // CancelInvoke with no name cancels every pending Invoke on this component, including the
        // SaveOutTime watchdog.
        CancelInvoke();
        if (wp.error != null)
        {
            Debug.Log("手动保存共享与子存档出错:" + wp.error);
            FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(saveCurrentArchiveErrorTipKey), FrameTipIcon.Sad);
        }
        else
        {
            if (wp.status)
            {
                Debug.Log("手动保存共享与子存档成功");
                AutoSaveManager.autoSaveGame = false;
                Application.Quit();
            }
            else
            {
                Debug.Log("保存共享与子存档失败:" + wp.msg);

                int code = wp.errorCode;
                // Error code 9 opens LoginOffFrameManager when it exists. Without it, and for any
                // other code, the generic save error tip is shown.
                if (code == 9)
                {
                    if (LoginOffFrameManager.instance != null)
                    {
                        LoginOffFrameManager.instance.Show();
                        LoginOffFrameManager.instance.Check();
                    }
                    else
                        FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(saveCurrentArchiveErrorTipKey), FrameTipIcon.Sad);
                }
                else
                    FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(saveCurrentArchiveErrorTipKey), FrameTipIcon.Sad);
            }
        }
    }

    void SaveOutTime()
    {
        loadingBar.SetActive(false);
        // Clearing the flag makes OnFinishDoSaveZHArchive ignore a later reply.
        _waitFinishArchive = false;
        FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(saveCurrentArchiveOutTimeTipKey), FrameTipIcon.Sad);
    }
}
