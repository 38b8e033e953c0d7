/*
 * Work panel for the resource tab; showing it also hides the shop's bag panel.
 */
using UnityEngine;

public class MainUIResourcePanel : MainUIWorkPanel {

	public override void Show ()
	{
        UIShow();
		MainUIShopResourcePanel.instance.shopBagPanel.Hide();
	}

	public override void Hide ()
	{
        UIHide();
	}

}
