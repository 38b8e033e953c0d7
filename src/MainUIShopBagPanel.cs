/*
 * Shows the player's bag beside the shop and turns bag slots into drop targets. Init hooks every
 * child drag slot, inactive ones included, so that dropping a dragged shop item onto the bag opens
 * the current shop's buy confirmation.
 */
using UnityEngine;

public class MainUIShopBagPanel : MainUIWorkPanel {

    public UIBagItemPanel bagPanel;

    public override void Show()
    {
        if (UIShow())
        {
            bagPanel.gameObject.SetActive(true);
            bagPanel.UpdateCurrentPage();
        }
    }

    public override void Hide()
    {
        if (UIHide())
        {
            bagPanel.Hide();
        }
    }

    public override void Init()
    {
        bagPanel.Init();
        UIDragItemBtt[] btts = GetComponentsInChildren<UIDragItemBtt>(true);
        for (int i = 0; i < btts.Length; i++)
        {
            btts[i].OnDropEvent += OnDrop;
        }
    }

    private void OnDrop(UIDragItemBtt dropBtt)
    {
        if (UIItemManager.instance.dragItemBtt is MainUISellItemBtt)
        {
            // Relies on currentShop having been set by MainUIShopPanel.Show.
            MainUIShopPanel.currentShop.ShowBuySurePanel();
        }
    }
}
