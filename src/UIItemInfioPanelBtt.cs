/*
 * Reusable clickable button whose label and click callback are set each time it is shown; a click
 * with no callback does nothing, and Hide keeps the last callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIItemInfioPanelBtt : MonoBehaviour, IPointerClickHandler
{
    public Text label;
    private System.Action OnClickEvent;
    public void Show(string labelStr, System.Action ClickEvent)
    {
        gameObject.SetActive(true);
        label.text = labelStr;
        OnClickEvent = ClickEvent;
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        if (OnClickEvent != null)
        {
            OnClickEvent();
        }
    }
}
