/*
 * Container panel for the battle net tab. Init prepares the inner MainUIBattleNetPanel, Show
 * displays it when UIShow reports success, and Awake publishes the instance statically.
 */
using UnityEngine;

/// <summary>
/// 战网与局域网界面
/// </summary>
public class MainUIBattleNetOrLanPanel : MainUILeftWorkPanel
{
    public MainUIBattleNetPanel battleNetPanel;

    private static MainUIBattleNetOrLanPanel _instance;

    public override void Show()
    {
        if (UIShow())
        {
            battleNetPanel.Show();

            // Selects the first left button only when the inner panel is active.
            if(battleNetPanel.gameObject.activeSelf)
            {
                _leftBtts[0].Select();
            }
        }
    }

    public override void Hide()
    {
        UIHide();
    }

    public override void Init()
    {
        base.Init();
        battleNetPanel.Init();
    }

    public static MainUIBattleNetOrLanPanel instance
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
}
