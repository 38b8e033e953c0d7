/*
 * Reel shop tab that shows and hides the shared shop bag panel together with itself.
 */
using UnityEngine;

public class MainUIReelShopPanel : MainUIWorkPanel
{
    public MainUIShopBagPanel shopBagPanel;

    public override void Show()
    {
        shopBagPanel.Show();
        gameObject.SetActive(true);
    }
    public override void Hide()
    {
        shopBagPanel.Hide();
        gameObject.SetActive(false);
    }
}
