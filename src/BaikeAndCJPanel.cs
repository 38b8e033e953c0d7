/*
 * Main panel with two subpanels where only one of CJPanel and BaikePanel is visible at a time. On
 * Show, an already open CJ panel is kept; otherwise the Baike panel is opened.
 */
using UnityEngine;

public class BaikeAndCJPanel : MainPanel {
	public CJPanel cjPanel;
	public BaikePanel baikePanel;

	public void ShowCJPanel() {
		cjPanel.Show();
		baikePanel.Hide();
	}

	public void ShowBaikePanel() {
		cjPanel.Hide();
		baikePanel.Show();
	}

	/// <summary>
	/// Hides both subpanels as well, so the next Show starts from the Baike panel.
	/// </summary>
	public override void Hide() {
		base.Hide();
		baikePanel.Hide();
		cjPanel.Hide();
	}

    public override void Show()
    {
        base.Show();
		if(!cjPanel.gameObject.activeSelf) {
			baikePanel.Show();
		}
    }

	public override void Init() {
		base.Init();
		baikePanel.Init();
	}
}
