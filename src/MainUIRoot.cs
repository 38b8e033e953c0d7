/*
 * Root of the main UI. Awake picks the tutorial variant by whether a user id exists and, in debug
 * runs in the Windows editor, loads or builds an archive. Update pays out any pending diamond
 * reward from GameManager.rewardDiamond, shows a tip, and resets the pending amount to zero. The
 * tutorial reads the static instance to check debug.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System.Security.Cryptography;

public class MainUIRoot : MonoBehaviour
{
    public bool debug;

    public bool alwaysNew;

    public MainUIGuid zhGuid;

    public MainUIGuid noZhGuid;

    public InitGameEntity debugArchive;

    public string systemRewardDiamondTipKey = "systemRewardDiamond";

    public float rewardDelayTime = 2;

    static MainUIRoot _instance;

    float startTime;

    public static MainUIRoot instance{
        get{
            return _instance;
        }
    }
    
    void Awake()
    {
        if(GameManager.noUserId){
            noZhGuid.gameObject.SetActive(true);
            zhGuid.gameObject.SetActive(false);
        }
        else{
            noZhGuid.gameObject.SetActive(false);
            zhGuid.gameObject.SetActive(true);
        }
        startTime = Time.time;
        _instance = this;
        // Outside the Windows editor the debug flag loads no archive here, though MainUIGuid still
        // checks it.
        if(debug && Application.platform == RuntimePlatform.WindowsEditor){
            if(alwaysNew){
                GameManager.archive = CreateArchive();
            }
            else{
                GameManager.archive = GameManager.GetLocalArchive();
                // Falls back to a fresh archive when no local one exists.
                if(GameManager.archive==null){
                    GameManager.archive = CreateArchive();
                }
            }
            GameManager.archive.Init();
        }
    }

    void Update(){
        if(GameManager.rewardDiamond>0){
            int diamond= GameManager.rewardDiamond;
            // A reward that arrives after the start delay is paid at once. One that arrives
            // earlier waits the full rewardDelayTime in a coroutine: with a 2 s delay, a reward
            // arriving 0.5 s in is paid at about 2.5 s.
            if(Time.time > startTime+rewardDelayTime){
                GameManager.archive.SetDiamond(GameManager.archive.GetDiamond()+diamond);
                GameManager.archive.otherData.record.gd+=diamond;
                FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(systemRewardDiamondTipKey)+diamond, FrameTipIcon.Happy);
            }
            else{
                StartCoroutine("ShowReward",GameManager.rewardDiamond);
            }
            // Reset in both branches so each reward is paid once; the coroutine has already
            // received the amount as its argument.
            GameManager.rewardDiamond = 0;
        }
    }

    IEnumerator ShowReward(int diamond){
        yield return new WaitForSeconds(rewardDelayTime);
        GameManager.archive.SetDiamond(GameManager.archive.GetDiamond()+diamond);
        GameManager.archive.otherData.record.gd+=diamond;
        FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(systemRewardDiamondTipKey)+diamond, FrameTipIcon.Happy);
    }

    //创建存档
    GameArchiveEntity CreateArchive(){
        return debugArchive.CreateArchive();
    }

    void CheckLoginOff(){
        if(LoginOffFrameManager.instance!=null){
            LoginOffFrameManager.instance.Check();
        }        
    }
}
