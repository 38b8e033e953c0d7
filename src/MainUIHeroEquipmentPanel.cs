/*
 * Equipment tab of the hero panel that groups the worn-items panel with the bag panel and passes
 * Init and Render on to both. On every Show the bag is shown and its current page refreshed, while
 * the body panel is shown only when UIShow() returns true; Hide hides both only when UIHide()
 * returns true.
 */
using UnityEngine;

public class MainUIHeroEquipmentPanel : MainUIWorkPanel 
{
    public MainUIHeroBodyEquipmentPanel bodyPanel;
    public UIBagItemPanel bagPanel;

    public override void Show()
    {
        if (UIShow())
        {
            bodyPanel.Show();
        }
        bagPanel.Show();
        bagPanel.UpdateCurrentPage();
    }

    public override void Hide()
    {
        if (UIHide())
        {
            bodyPanel.Hide();
            bagPanel.Hide();          
        }
    }



    public override void Init()
    {	
        base.Init();
        bodyPanel.Init();
        bagPanel.Init();
    }
    public  void Render()
    {
        bodyPanel.Render();
        bagPanel.Render();
    }
}
