/*
 * Controls the main menu screen. It picks the bottom bar and arrow by whether a user id exists,
 * and it opens or closes the full-screen work panel while hiding or restoring the top bar and its
 * buttons. Left clicks that miss the UI go to the hero controller. After a map is first finished,
 * Start schedules a tip naming the newly unlocked dungeon. The same noUserId check drives both the
 * bottom bar chosen in Awake and the arrow returned by bottomArrow, so the two stay matched.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class MainUICenterMenu : MonoBehaviour
{
    public GameObject externalShop;

    public MainUITopPanel topPanel;

    public MainUIWholePanel wholePanel;

    public MainUIBottomArrow zhBottomArrow;

    public MainUIBottomArrow noZhBottomArrow;

    public GameObject zhBottom;

    public GameObject noZhBottom;

    public float fbTipDelayTime;

    public string tipParam = "${param}";

    public string fbMapFinishTipKey = "fb.unlock.tip";

    public float fbTipShowTime = 3;

    public List<GameObject> uiCheckObjects;

    private static MainUICenterMenu _instance;

    public static MainUICenterMenu instance{
        get{
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
        if(GameManager.noUserId){
            zhBottom.SetActive(false);
            noZhBottom.SetActive(true);

            zhBottomArrow.gameObject.SetActive(false);
            noZhBottomArrow.gameObject.SetActive(true);
        }
        else{
            zhBottom.SetActive(true);
            noZhBottom.SetActive(false);

            zhBottomArrow.gameObject.SetActive(true);
            noZhBottomArrow.gameObject.SetActive(false);
        }
    }

    // Use this for initialization
    void Start()
    {
        // Init leaves the whole panel active, so Hide has to follow it for the screen to start
        // with the panel closed.
        wholePanel.Init();
        wholePanel.Hide();

        if(HeroController.instance!=null){
            HeroController.instance.autoPlay = false;
        }

        topPanel.Show(true);
        MainUIArchiveBtt.instance.Show(true);
        MSignTopUIBtt.instance.Show(true);
        MainUIBqBtt.instance.Show(true);
        MainUI7DayTopBtt.instance.Show(true);

        if(GameManager.firstFinishMap!=null){
            // Invoke calls the method by name, so renaming ShowFBTip would silently stop the tip.
            Invoke("ShowFBTip",fbTipDelayTime);
        }
    }

    //显示副本解锁提示
    void ShowFBTip(){
        var fbList = MainUIMapFBWorldPanel.GetAllNewFBs();
        MainUIMapBaseLevelBtt currentLevelBtt = null;
        for(int i=0; i<fbList.Count; i++){
            // Takes the first new dungeon whose required level is the map just finished.
            if(fbList[i].mapInfo!=null && fbList[i].mapInfo.needLevelName == GameManager.firstFinishMap){
                currentLevelBtt = fbList[i];
                break;
            }
        }

        if(currentLevelBtt!=null){
            // The localized text's placeholder, "${param}" by default, is replaced by the dungeon
            // button's name.
            string msg = LanguageUtil.GetUIValue(fbMapFinishTipKey).Replace(this.tipParam,currentLevelBtt.fbName.text);
            FrameTip.instance.ShowMsg(msg,FrameTipIcon.Happy, fbTipShowTime);
            // Cleared only when a match was found, so an unmatched map name stays set.
            GameManager.firstFinishMap = null;
        }
    }

    // Update is called once per frame
    void Update()
    {
        //监察是否点击到UI，不是才能触发英雄
        if(Input.GetMouseButtonDown(0) && !isOptUI){
            if(HeroController.instance!=null){
                HeroController.instance.DoUpdate();
            }
        }
    }

    public bool isOptUI{
        get{
            // True while the notice panel is up, the external shop is open, or the pointer is over
            // any of uiCheckObjects.
            if(MainUINoticePanel.instance.isShow || externalShop.activeSelf || UITools.IsPointOverGameObjects(uiCheckObjects, false)){
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// ShowWorkPanel and HideWholePanel mirror each other: one opens the panel and hides the top
    /// buttons, and the other reverses both.
    /// </summary>
    public void ShowWorkPanel(int workPanelIndex){
        wholePanel.ShowWorkPanel(workPanelIndex);
        bottomArrow.gameObject.SetActive(true);
        bottomArrow.GoTo(workPanelIndex);

        topPanel.Show(false);
        MainUIArchiveBtt.instance.Show(false);
        MSignTopUIBtt.instance.Show(false);
        MainUI7DayTopBtt.instance.Show(false);
        MainUIBqBtt.instance.Show(false);
    }

    public void HideWholePanel(){
        wholePanel.Hide();
        bottomArrow.gameObject.SetActive(false);

        topPanel.Show(true);
        MainUIArchiveBtt.instance.Show(true);
        MSignTopUIBtt.instance.Show(true);
        MainUI7DayTopBtt.instance.Show(true);
        MainUIBqBtt.instance.Show(true);
    }

    private MainUIBottomArrow bottomArrow{
        get{
            if(GameManager.noUserId){
                return noZhBottomArrow;
            }
            else{
                return zhBottomArrow;
            }
        }
    }
}
