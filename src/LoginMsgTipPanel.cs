/*
 * Shows one message subpanel at a time inside this panel, or hides all of them.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginMsgTipPanel : MonoBehaviour
{
    public GameObject notConnectTipPanel;
    public GameObject dowNewPanel;

    public void ShowNotConnectTipPanel()
    {
        // Hides both subpanels first, so showing one never leaves the other visible.
        Hide();
        gameObject.SetActive(true);
        notConnectTipPanel.gameObject.SetActive(true);
    }

    public void ShowDownNew()
    {
        Hide();
        gameObject.SetActive(true);
        dowNewPanel.gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        dowNewPanel.gameObject.SetActive(false);
        notConnectTipPanel.gameObject.SetActive(false);
    }
}
