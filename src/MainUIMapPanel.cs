/*
 * Main map screen that switches between world panels through its left menu and remembers the
 * chosen one in the archive, plus a static handle for buttons to open the mission panel.
 */
using UnityEngine;
using UnityEngine.UI;
public class MainUIMapPanel : MainUILeftWorkPanel
{
    public MainUIMissionPanel missionPanel;

    private static int mapIndex
    {
        get
        {
            return GameManager.archive.otherData.mapTypeIndex;
        }
        set
        {
            GameManager.archive.otherData.mapTypeIndex = value;
        }
    }
    private static MainUIMapPanel _instance;

    public MainUIMapWorldPanel[] worldPanels = new MainUIMapWorldPanel[2];
    public void ShowWorldPanel(int index)
    {
        mapIndex = index;
        for (int i = 0; i < worldPanels.Length; i++)
        {
            worldPanels[i].Hide();
        }
        worldPanels[index].Show();
        missionPanel.Hide();
    }

    public override void Show()
    {
        // The left button is selected only when the panel was hidden before; a saved index outside
        // the panel range falls back to 0.
        if (UIShow())
        {
            int index  = mapIndex;
            if (index < 0 || index >= worldPanels.Length)
            {
                index = 0;
            }
            _leftBtts[index].Select();
        }
    }
    public override void Hide()
    {
        UIHide();
        missionPanel.Hide();
    }
    public void ShowMissionPanel()
    {
        missionPanel.Show();
    }
    public override void Init()
    {
        base.Init();
        for (int i = 0; i < worldPanels.Length; i++)
        {
            worldPanels[i].Init();
        }
    }
    void Awake()
    {
        // instance stays null until this Awake runs, so buttons that call it must be clicked after
        // that.
        _instance = this;
    }
    protected override void OnLeftBttSelect(MainUILeftMenuBtt btt)
    {
        base.OnLeftBttSelect(btt);
        // Menu buttons whose index has no world panel leave the current panel unchanged.
        if (btt.index < worldPanels.Length)
        {
            ShowWorldPanel(btt.index);
        }
    }
    public static MainUIMapPanel instance
    {
        get { return _instance; }
    }
}
public abstract class MainUIMapWorldPanel : MainUIWorkPanel
{
}
