/*
 * Scene-wide UI hub for the tutorial, reached through the static instance set in Awake. It shows
 * the bottom panels, win and fail panels and the settings panel, and it drives pausing with
 * Time.timeScale. It also handles leaving to the main menu or restarting the level.
 */
using UnityEngine;

public class BattleIntroUIRoot : MonoBehaviour
{
    public BottomPanel bagBottomPanel;
    public BottomPanel heroBottomPanel;
    public BottomPanel pskillBottomPanel;

    public BattleIntroHeroList heroList;

    public BattleIntroPSkillList pskillList;

    public UIBagItemPanel bagPanel;

    public FBottomBtt setBtt;

    public GameObject setPanel;

    public BattleIntroResultPanel winPanel;
    public BattleIntroResultPanel failPanel;


    public void ToggleSetPanel()
    {
        // Cancels any pending pause first, so quickly closing the panel within 0.2 seconds does
        // not pause the game afterward.
        CancelInvoke();
        // The button's Toggle returns the new open state. Closing resumes time at once, while
        // opening pauses only after a 0.2-second delay.
        bool active = setBtt.Toggle();
        if (!active)
        {
            Time.timeScale = 1;
        }
        else
        {
            Invoke("AfterShowSetPanel", 0.2f);
        }
    }

    public void HideSetPanel()
    {
        // Only an open settings panel is toggled, so calling this when it is closed leaves the
        // time scale as it is.
        if (setPanel.gameObject.activeSelf)
            ToggleSetPanel();
    }

    public void ShowHeroBottomPanel()
    {
        heroBottomPanel.Show();
    }
    public void ShowPSkillBottomPanel()
    {
        pskillBottomPanel.Show();
    }
    public void ShowBagBottomPanel()
    {
        bagBottomPanel.Show();
    }


    public void PauseGame(bool pause)
    {
        if (pause)
            Time.timeScale = 0;
        else
            Time.timeScale = 1;
    }

    void AfterShowSetPanel()
    {
        PauseGame(true);
    }

    public void Failed()
    {
        failPanel.Show();
    }

    public void Win()
    {
        winPanel.Show();
    }

    public void TurnToMainMenu()
    {
        setPanel.gameObject.SetActive(false);
        // Time scale is reset because the menu may be opened from the paused settings panel. The
        // tutorial is recorded as finished in the archive before leaving.
        GameManager.instance.StopGame();
		Time.timeScale = 1;
		GameManager.archive.otherData.finishGuid = true;
        GameManager.instance.TurnToMainMenu();
    }

    public void Restart()
    {
        // Time scale is reset before reloading, since the game may be paused by the settings
        // panel.
        Time.timeScale = 1;
        GameManager.instance.LoadLevelByName(Application.loadedLevelName);
    }




    void Start()
    {
        bagPanel.Init();
    }


    static BattleIntroUIRoot _instance;

    public static BattleIntroUIRoot instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }
}
