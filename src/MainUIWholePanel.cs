/*
 * Full-screen host for the work panels. Only one panel is shown at a time, and showing one also
 * closes the external shop.
 */
using UnityEngine;

public class MainUIWholePanel : MainUIPanel
{
	public MainUIWorkPanel[] workPanels = new MainUIWorkPanel[6];

	public GameObject borderObj;

	public void ShowWorkPanel(int workPanelIndex){
		for(int i=0;i<workPanels.Length;i++){
			if(workPanels[i].isShow){
				workPanels[i].Hide();
			}
		}

        borderObj.SetActive(true);
		gameObject.SetActive(true);
		// The index must lie within workPanels, or the array access throws.
		workPanels[workPanelIndex].Show();
        MainUIBuyBtt.instance.HideExternalPanel();
	}

	/// <summary>
	/// Left empty; panels are opened through ShowWorkPanel instead.
	/// </summary>
	public override void Show(){
	}

	public override void Hide(){
		for(int i=0;i<workPanels.Length;i++){
			workPanels[i].Hide();
		}
		gameObject.SetActive(false);
        borderObj.SetActive(false);
	}

	public override void Init(){
        // Activated before the panels' Init calls; MainUICenterMenu calls Hide right afterward.
        gameObject.SetActive(true);
		for(int i=0;i<workPanels.Length;i++){
			workPanels[i].Init();
		}
	}
}
