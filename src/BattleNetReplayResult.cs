/*
 * Shows the panel that closes a replay. Show plays a win, draw or fail sound chosen from the
 * stored replay result, then waits that outcome's delay before calling DoShow. DoShow closes the
 * settings panel, fills in icons, names, outcome logos and per-hero damage bars, then activates
 * the object and sets the animator flag. Debug runs the same sound-and-delay path from a given
 * value but only reveals the panel, without filling in any data. The panel starts hidden in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BattleNetReplayResult : MonoBehaviour 
{
    public static BattleNetReplayResult instance;

    private Animator ani;

    /// <summary>
    /// 胜利展示面板前播放声音
    /// </summary>
    public SoundData winShowSound;

    /// <summary>
    /// 战斗失败声音
    /// </summary>
    public SoundData failShowSound;

    /// <summary>
    /// 战斗平局声音
    /// </summary>
    public SoundData drawShowSound;

    /// <summary>
    /// 胜利展示面板前延迟时间
    /// </summary>
    public float winShowPanelDelayTime;

    /// <summary>
    /// 战斗平局展示面板前延迟时间
    /// </summary>
    public float drawShowPanelDelayTime;

    /// <summary>
    /// 失败展示面板前延迟时间
    /// </summary>
    public float failShowPanelDelayTime;

    /// <summary>
    /// 战斗胜利
    /// </summary>
    public GameObject challengerWinLogo;

    /// <summary>
    /// 战斗失败
    /// </summary>
    public GameObject challengerFailLogo;


    public GameObject challengerDrawLogo;

    public GameObject defenderWinLogo;

    public GameObject defenderFailLogo;

    public GameObject defenderDrawLogo;

    public Text challengerName;

    public Text defenderName;

    public Image challengerIcon;

    public Image defenderIcon;

    /// <summary>
    /// Fixed slots per side. Heroes beyond the slot count are not shown, and unused slots are
    /// hidden.
    /// </summary>
    public FDetailHeroBtt[] challengerHeroBtts = new FDetailHeroBtt[5];

    public FDetailHeroBtt[] defenderHeroBtts = new FDetailHeroBtt[5];

    /// <summary>
    /// Animator bool set to true whenever the panel is revealed; nothing here sets it back to
    /// false.
    /// </summary>
    public string aniParam = "battleWin";

    private void Awake()
    {
        ani = GetComponent<Animator>();
        // Deactivated at once so the panel stays hidden until DoShow or ShowDebug. The instance is
        // still set afterwards.
        this.gameObject.SetActive(false);

        instance = this;
    }

    public void Debug(float result)
    {
        // Comparisons are exact: 1 is a win, 0.5 a draw, and any other value, such as 0, takes the
        // fail branch.
        if (result == 1)
        {
            GlobalSoundManager.instance.PlaySound(this.winShowSound);
            Invoke("ShowDebug", winShowPanelDelayTime);
        }
        else if (result == 0.5f)
        {
            GlobalSoundManager.instance.PlaySound(this.drawShowSound);
            Invoke("ShowDebug", drawShowPanelDelayTime);
        }
        else
        {
            GlobalSoundManager.instance.PlaySound(this.failShowSound);
            Invoke("ShowDebug", failShowPanelDelayTime);
        }
    }

    private void ShowDebug()
    {
        this.gameObject.SetActive(true);
        ani.SetBool(aniParam, true);
    }

    /// <summary>
    /// 展示回放结果面板
    /// </summary>
    public void Show()
    {
        // Same branching as Debug, but on the result stored in GameVedioManager.vedioData.
        if (GameVedioManager.vedioData.result == 1)
        {
            GlobalSoundManager.instance.PlaySound(this.winShowSound);
            Invoke("DoShow", winShowPanelDelayTime);
        }
        else if(GameVedioManager.vedioData.result == 0.5f)
        {
            GlobalSoundManager.instance.PlaySound(this.drawShowSound);
            Invoke("DoShow", drawShowPanelDelayTime);
        }
        else
        {
            GlobalSoundManager.instance.PlaySound(this.failShowSound);
            Invoke("DoShow", failShowPanelDelayTime);
        }
    }

    private void DoShow()
    {
        //隐藏设置面板
        BattleNetUI.instance.HideSetPanel();

        // The data is filled in before the object is activated, so the panel appears with its
        // content already in place.
        Render();

        this.gameObject.SetActive(true);
        ani.SetBool(aniParam, true);
    }

    private void AfterHide()
    {
        this.gameObject.SetActive(false);
    }

    private void Render()
    {
        //设置头像
        Sprite challengerSprite = UITools.GetPlayerIcon(GameVedioManager.vedioData.challengerIcon);
        // A missing sprite leaves the icon the Image already had.
        if (challengerSprite != null)
        {
            this.challengerIcon.sprite = challengerSprite;
        }

        Sprite defenderSprite = UITools.GetPlayerIcon(GameVedioManager.vedioData.defenderIcon);
        if (defenderSprite != null)
        {
            this.defenderIcon.sprite = defenderSprite;
        }

        //显示结果
        if (GameVedioManager.vedioData.result == 1)
        {
            // Each side shows exactly one of its three logos, mirrored across sides: a challenger
            // win goes with a defender fail. Any result other than 1 or 0.5 shows challenger fail
            // and defender win.
            this.challengerWinLogo.SetActive(true);
            this.challengerFailLogo.SetActive(false);
            this.challengerDrawLogo.SetActive(false);

            this.defenderWinLogo.SetActive(false);
            this.defenderFailLogo.SetActive(true);
            this.defenderDrawLogo.SetActive(false);
        }
        else if(GameVedioManager.vedioData.result == 0.5f)
        {
            this.challengerWinLogo.SetActive(false);
            this.challengerFailLogo.SetActive(false);
            this.challengerDrawLogo.SetActive(true);

            this.defenderWinLogo.SetActive(false);
            this.defenderFailLogo.SetActive(false);
            this.defenderDrawLogo.SetActive(true);
        }
        else
        {
            this.challengerWinLogo.SetActive(false);
            this.challengerFailLogo.SetActive(true);
            this.challengerDrawLogo.SetActive(false);

            this.defenderWinLogo.SetActive(true);
            this.defenderFailLogo.SetActive(false);
            this.defenderDrawLogo.SetActive(false);
        }

        //显示名称
        this.challengerName.text = GameVedioManager.vedioData.challengerName;
        this.defenderName.text = GameVedioManager.vedioData.defenderName;

        //显示英雄数据
        RenderHeroBtts();
    }

    private void RenderHeroBtts()
    {
        //渲染按钮
        BattleResultData data = GameVedioManager.vedioData.battleData;
        // Without battle data, the buttons keep whatever they showed before.
        if (data != null)
        {
            List<ChaBattleData> challengerDataList = new List<ChaBattleData>(data.allianceBattleData.chaDataList);
            List<ChaBattleData> defenderDataList = new List<ChaBattleData>(data.tribeBattleData.chaDataList);

            // All bars share one scale: max is the largest damage dealt or taken by any hero on
            // either side, starting from 0. For example, values 300, 1200 and 800 give every bar
            // the scale 1200.
            long max = 0;
            for (int i = 0; i < challengerDataList.Count; i++)
            {
                max = (long) Mathf.Max(challengerDataList[i].getHurtValue, max);
                max = (long) Mathf.Max(challengerDataList[i].outHurtValue, max);
            }

            for (int i = 0; i < defenderDataList.Count; i++)
            {
                max = (long) Mathf.Max(defenderDataList[i].getHurtValue, max);
                max = (long) Mathf.Max(defenderDataList[i].outHurtValue, max);
            }

            // Slots past the data count are hidden; with 3 challenger entries and 5 slots, slots 3
            // and 4 are hidden.
            for (int i = 0; i < challengerHeroBtts.Length; i++)
            {
                if (i < challengerDataList.Count)
                {
                    challengerHeroBtts[i].Render(challengerDataList[i].chaName, challengerDataList[i].outHurtValue, challengerDataList[i].getHurtValue, max);
                }
                else
                {
                    challengerHeroBtts[i].Hide();
                }
            }

            for (int i = 0; i < defenderHeroBtts.Length; i++)
            {
                if (i < defenderDataList.Count)
                {
                    defenderHeroBtts[i].Render(defenderDataList[i].chaName, defenderDataList[i].outHurtValue, defenderDataList[i].getHurtValue, max);
                }
                else
                {
                    defenderHeroBtts[i].Hide();
                }
            }
        }

        
    }


    public void Replay()
    {
        GameVedioManager.instance.BeginRePlayWithNewLevel();
    }
}
