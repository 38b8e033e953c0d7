/*
 * Furnace screen holding a bag panel and a set of work sub panels, with one left button per sub
 * panel at the same index; Show reopens whichever sub panel is already active, falling back to the
 * first.
 */
using UnityEngine;

public class MainUIFurnacePanel : MainUILeftWorkPanel {

    public UIBagItemPanel bagPanel;
    public MainUIWorkPanel[] panels;

    static MainUIFurnacePanel _instance;
	public static MainUIFurnacePanel instance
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

    public override void Show()
	{
        gameObject.SetActive(true);
        bagPanel.UpdateCurrentPage();
        // _leftBtts must have at least as many entries as panels, since index i selects the button
        // for panel i.
        for (int i = 0; i < panels.Length; i++)
        {
            if (panels[i].gameObject.activeSelf)
            {
                _leftBtts[i].Select();
                panels[i].Show();
                return;
            }
        }

        _leftBtts[0].Select();
        panels[0].Show();
	}

    public void UpdateBag()
    {
        bagPanel.UpdateCurrentPage();
    }

    public void ShowPanel(int index)
    {
        // Requesting the panel that is already active does nothing; otherwise every active panel
        // is hidden first.
        if (!panels[index].gameObject.activeSelf)
        {
            for (int i = 0; i < panels.Length; i++)
            {
                if (panels[i].gameObject.activeSelf)
                {
                    panels[i].Hide();
                }

            }
            panels[index].Show();
        }
    }

    public override void Hide()
	{
        UIHide();
	}

    public override void Init() 
    {
        base.Init();
        if (_instance == null)
        {
            _instance = this;
        }
        bagPanel.Init();
        for (int i = 0; i < panels.Length; i++)
        {
            panels[i].Init();
        }
    }
}
