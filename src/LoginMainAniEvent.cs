/*
 * Toggles the about panel and whether the main canvas group takes input. Hide and Show change only
 * interactable and raycast blocking, not alpha, and isShow reports interactable.
 */
using UnityEngine;

public class LoginMainAniEvent : MonoBehaviour {
    public CanvasGroup cg;
    public GameObject aboutPanel;

    private void HideAboutPanel() {
        aboutPanel.SetActive(false);
    }

    private void ShowAboutPanel() {
        aboutPanel.SetActive(true);
    }

    public void Hide() {
        cg.interactable = false;
        cg.blocksRaycasts = false;
    }

    public void Show() {
        cg.interactable = true;
        cg.blocksRaycasts = true;
    }

    public bool isShow {
        get {
            return cg.interactable;
        }
    }
}
