/*
 * Left-side work panel that holds several sub-panels and shows one at a time; ShowPanel stores the
 * chosen index so that Show can restore it later.
 */
using UnityEngine;

public class MainUIBaikeCJPanel : MainUILeftWorkPanel
{
	public MainUIWorkPanel[] panels;
	int panelIndex;
	public void ShowPanel(int index) {
		panelIndex = index;
		for (int i = 0; i < panels.Length; i++)
		{
			panels [i].Hide ();
		}
		panels [index].Show ();
	}
	public override void Show() {
		if(UIShow())
		{
			int index = panelIndex;
			// An index outside the array falls back to the first sub-panel.
			if(index<0 || index>=panels.Length)
			{
				index = 0;
			}
			_leftBtts[index].Select();
			panels[index].Show();
		}
	}
	public override void Hide() {
		UIHide ();
		for(int i=0;i<panels.Length;i++)
		{
			panels[i].Hide();
		}
	}
	public override void Init() {
		base.Init ();
		for(int i=0;i<panels.Length;i++)
		{
			panels[i].Init();
		}
	}
}
