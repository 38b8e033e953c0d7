/*
 * Battle HUD that connects the battle flow to its panels. BattleNetGameManager calls Init to fill
 * the top panel from live or replay data, Show when the fight starts, and Win, Fail or Draw at the
 * end. The end calls open the live result panel, or BattleNetReplayResult during a replay. The
 * settings button pauses by entering the manager's Pause status and freezing Time.timeScale, and
 * resumes by restoring time and reversing the status. Leaving a recorded battle, by choice or when
 * the app is paused, records a forced loss at most once through AutoFail.
 */
using UnityEngine;

/// <summary>
/// 战斗界面
/// </summary>
public class BattleNetUI : MonoBehaviour {

    /// <summary>
    /// 设置按钮
    /// </summary>
    public FBottomBtt setBtt;

    public FSetPanel setPanel;

    /// <summary>
    /// 活动消息面板
    /// </summary>
    public BattleMsgPanel msgPanel;

    /// <summary>
    /// 顶部面板
    /// </summary>
    public BattleNetTopPanel topPanel;

    /// <summary>
    /// 是否展示胜利结果面板
    /// </summary>
    public bool debugShowWin = false;

    /// <summary>
    /// 是否展示平局结果面板
    /// </summary>
    public bool debugShowDraw = false;

    /// <summary>
    /// 是否展示失败结果面板
    /// </summary>
    public bool debugShowFail = false;

    /// <summary>
    /// 是否展示胜利回放面板
    /// </summary>
    public bool debugResultWin = false;

    /// <summary>
    /// 是否展示平局回放面板
    /// </summary>
    public bool debugResultDraw = false;

    /// <summary>
    /// 是否展示失败回放面板
    /// </summary>
    public bool debugResultFail = false;

    /// <summary>
    /// 是否已经结束
    /// </summary>
    private bool gameOver = false;

    /// <summary>
    /// 实例
    /// </summary>
    private static BattleNetUI _instance;

    public static BattleNetUI instance
    {
        get { return _instance; }
    }

    private void Update()
    {
        // Right-click test hooks. The flags are checked in declaration order, and only the first
        // one set acts.
        if (Input.GetMouseButtonDown(1))
        {
            //测试展示结果
            if (debugShowWin)
            {
                BattleNetBattleResultPanel.instance.DebugWin();
                return;
            }

            if (debugShowDraw)
            {
                BattleNetBattleResultPanel.instance.DebugDraw();
                return;
            }

            if (debugShowFail)
            {
                BattleNetBattleResultPanel.instance.DebugFail();
                return;
            }

            //测试回放
            if (debugResultWin)
            {
                BattleNetReplayResult.instance.Debug(1);
                return;
            }

            if (debugResultDraw)
            {
                BattleNetReplayResult.instance.Debug(0.5f);
                return;
            }

            if (debugResultFail)
            {
                BattleNetReplayResult.instance.Debug(0);
                return;
            }
        }
        
    }

    private void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // A live match reads names and icons from the player and the matched opponent; a replay
        // reads those saved with the recording.
        if (GameVedioManager.instance.mode != GameVedioMode.rePlay)
        {
            topPanel.Init(GameManager.evbetoEntity.icon, GameManager.matchEntity.evbeto.icon, GameManager.evbetoEntity.chaName,
                          GameManager.matchEntity.evbeto.chaName);
        }
        else
        {
            topPanel.Init(GameVedioManager.vedioData.challengerIcon, GameVedioManager.vedioData.defenderIcon, GameVedioManager.vedioData.challengerName,
                          GameVedioManager.vedioData.defenderName);
        }
    }

    /// <summary>
    /// 展示
    /// </summary>
    public void Show()
    {
        topPanel.Show();
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    public void Hide()
    {
        topPanel.Hide();
    }

    public void ToggleSetPanel()
    {
        // Cancels a pending Pause, so closing the panel within 0.2 s does not freeze time after it
        // has been restored.
        CancelInvoke();

        // The value returned by Toggle is taken as whether the panel is now open.
        bool state = setBtt.Toggle();

        if (!state)
        {
            Time.timeScale = 1;

            // Restores the status saved by EnterState, such as Running. Because ReverseState
            // swaps, opening and closing must alternate.
            BattleNetGameManager.instance.ReverseState();
        }
        else
        {
            BattleNetGameManager.instance.EnterState(BattleNetGameStatus.Pause);

            // Status becomes Pause at once, which stops result checks, while Time.timeScale drops
            // to 0 only after 0.2 s.
            Invoke("Pause", 0.2f);
        }
    }

    /// <summary>
    /// 隐藏设置面板
    /// </summary>
    public void HideSetPanel()
    {
        // Only an open panel is toggled, so calling this with the panel closed does not pause the
        // game.
        if (this.setPanel.gameObject.activeSelf)
        {
            this.ToggleSetPanel();
        }
    }

    private void Pause()
    {
        Time.timeScale = 0;
    }

    private void OnApplicationPause(bool pause)
    {
        // Skipped in the Windows editor. Elsewhere, pausing the application sends the player to
        // the main menu through TurnToMainMenu, which calls AutoFail.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            return;
        }

        //暂停则判断失败
        if(pause)
        {
            TurnToMainMenu();
        }
    }

    /// <summary>
    /// 自动判负
    /// </summary>
    public void AutoFail()
    {
        // Acts at most once and only while recording. Win, Fail and Draw set gameOver first, so a
        // battle that ended normally is left alone.
        if (!this.gameOver && BattleNetGameManager.instance.vedioMode == GameVedioMode.record)
        {
            gameOver = true;
            // The result is set to 0, a loss. errorEnd then marks the battle data as ended
            // abnormally before it is saved locally.
            GameVedioManager.vedioData.result = 0;
            GameVedioManager.instance.EndRecord();

            //标记错误信息
            GameVedioManager.vedioData.battleData.errorEnd = true;
            GameVedioManager.instance.SaveVedioDataToLocal();
        }
    }

    public void TurnToMainMenu()
    {
        // Cancelling the pending Pause and resetting Time.timeScale to 1 keeps the main menu from
        // starting frozen. AutoFail runs before StopGame so the forced loss is recorded first.
        CancelInvoke();
        AutoFail();
        this.setPanel.gameObject.SetActive(false);
        GameManager.instance.StopGame();
        Time.timeScale = 1;
        GameManager.instance.TurnToMainMenu();
    }

    public void Restart()
    {
        GameVedioManager.instance.BeginRePlayWithNewLevel();
    }

    /// <summary>
    /// 胜利
    /// </summary>
    public void Win()
    {
        // Setting gameOver here stops a later TurnToMainMenu from overwriting the result with a
        // forced loss.
        gameOver = true;

        if (BattleNetGameManager.instance.vedioMode == GameVedioMode.rePlay)
        {
            ShowViedoResult();
        }
        else
        {
            BattleNetBattleResultPanel.instance.Win();
        }
    }

    /// <summary>
    /// 失败
    /// </summary>
    public void Fail()
    {
        gameOver = true;

        if (BattleNetGameManager.instance.vedioMode == GameVedioMode.rePlay)
        {
            ShowViedoResult();
        }
        else
        {
            BattleNetBattleResultPanel.instance.Fail();
        }
    }

    /// <summary>
    /// 平局
    /// </summary>
    public void Draw()
    {
        gameOver = true;

        if (BattleNetGameManager.instance.vedioMode == GameVedioMode.rePlay)
        {
            ShowViedoResult();
        }
        else
        {
            BattleNetBattleResultPanel.instance.Draw();
        }
    }

    public void ShowMsgPanel()
    {
        msgPanel.Show();
    }

    /// <summary>
    /// 展示回放结果面板
    /// </summary>
    public void ShowViedoResult()
    {
        BattleNetReplayResult.instance.Show();
    }

    /// <summary>
    /// 退出
    /// </summary>
    public void Quit()
    {
        //如果录像模式，首先保存到本地
        if (BattleNetGameManager.instance.vedioMode == GameVedioMode.record && !GameInitConfigUtil.config.noCalculateEvbeToScore)
        {
            // Saved locally only while recording, and only when the config does not set
            // noCalculateEvbeToScore.
            GameVedioManager.instance.SaveVedioDataToLocal();
        }

        TurnToMainMenu();
    }

    /// <summary>
    /// 重新播放动画
    /// </summary>
    public void Replay()
    {
        //播放的瞬间保存录像
        if (BattleNetGameManager.instance.vedioMode == GameVedioMode.record && !GameInitConfigUtil.config.noCalculateEvbeToScore)
        {
            GameVedioManager.instance.SaveVedioDataToLocal();
        }

        GameVedioManager.instance.BeginRePlayWithNewLevel();
    }
}
