/*
 * Switches the end-of-battle screen between the win view and the fail view, hiding the front UI
 * first. Each call activates one view, renders it and hides the detail panel, which ShowDetail and
 * HideDetail toggle on top. Hide only deactivates the root and leaves the child states as they
 * are.
 */
using UnityEngine;

public class FResultPanel : MonoBehaviour
{
    public FResultWinPanel winPanel;
    public FResultFailPanel failPanel;
    public FResultDetailPanel detailPanel;

    public void Win()
    {
        FUIRoot.instance.HideFrontUI();
        gameObject.SetActive(true);
        winPanel.gameObject.SetActive(true);
        winPanel.Render();
        failPanel.gameObject.SetActive(false);
        detailPanel.gameObject.SetActive(false);
    }

    public void Fail()
    {
        FUIRoot.instance.HideFrontUI();
        gameObject.SetActive(true);
        winPanel.gameObject.SetActive(false);
        failPanel.gameObject.SetActive(true);
        failPanel.Render();
        detailPanel.gameObject.SetActive(false);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void ShowDetail()
    {
        detailPanel.gameObject.SetActive(true);
        detailPanel.Render();
    }

    public void HideDetail()
    {
        detailPanel.gameObject.SetActive(false);
    }
}
