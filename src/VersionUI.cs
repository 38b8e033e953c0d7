/*
 * Switches the version-check screen between the connect, reconnect, new-version, init and
 * re-update panels and the update progress bar. Each Show method activates the root, turns one
 * view on and the other five off. SetUpdate does the same for the bar and also gives it its counts
 * and a progress fraction from 0 to 1. No shared hide step exists, so every method sets each view
 * explicitly, and a new panel must be added to all six methods. Hide only deactivates the root and
 * leaves the children as they were.
 */
using UnityEngine;
using UnityEngine.UI;

public class VersionUI : MonoBehaviour {
    public UpdateBar updateBar;
    public GameObject connectPanel;
    public GameObject reConnectPanel;
    public GameObject downNewVersionPanel;
    public GameObject initPanel;
    public GameObject reUpdatePanel;

    public void ShowReUpdatePanel()
    {
        gameObject.SetActive(true);
        connectPanel.SetActive(false);
        updateBar.gameObject.SetActive(false);
        reConnectPanel.SetActive(false);
        downNewVersionPanel.SetActive(false);
        initPanel.SetActive(false);
        reUpdatePanel.SetActive(true);
    }

    public void ShowInitPanel()
    {
        gameObject.SetActive(true);
        connectPanel.SetActive(false);
        updateBar.gameObject.SetActive(false);
        reConnectPanel.SetActive(false);
        downNewVersionPanel.SetActive(false);
        initPanel.SetActive(true);
        reUpdatePanel.SetActive(false);
    }

    public void ShowConnectPanel()
    {
        gameObject.SetActive(true);
        connectPanel.SetActive(true);
        updateBar.gameObject.SetActive(false);
        reConnectPanel.SetActive(false);
        downNewVersionPanel.SetActive(false);
        initPanel.SetActive(false);
        reUpdatePanel.SetActive(false);
    }

    public void ShowReConnectPanel()
    {
        gameObject.SetActive(true);
        reConnectPanel.SetActive(true);
        connectPanel.SetActive(false);
        updateBar.gameObject.SetActive(false);
        downNewVersionPanel.SetActive(false);     
        initPanel.SetActive(false);
        reUpdatePanel.SetActive(false);
    }

    public void ShowDownNewVersionPanel()
    {
        gameObject.SetActive(true);
        reConnectPanel.SetActive(false);
        connectPanel.SetActive(false);
        updateBar.gameObject.SetActive(false);
        downNewVersionPanel.SetActive(true);    
        initPanel.SetActive(false);
        reUpdatePanel.SetActive(false);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void SetUpdate(int nowValue, int total, float progressValue)
    {
        gameObject.SetActive(true);
        connectPanel.SetActive(false);
        reConnectPanel.SetActive(false);
        downNewVersionPanel.SetActive(false);
        updateBar.gameObject.SetActive(true);
        initPanel.SetActive(false);
        reUpdatePanel.SetActive(false);
        updateBar.SetTipValue(nowValue, total);
        // The progress is a fraction from 0 to 1, which UpdateBar turns into width and percentage
        // text.
        updateBar.SetProgressValue(progressValue);
    }
}
