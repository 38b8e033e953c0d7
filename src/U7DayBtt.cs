/*
 * Day tab: selecting it hides the previous tab's light frame and panel, shows its own, and asks
 * U7DayPanelRoot to refresh the collect label for its index.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class U7DayBtt : MonoBehaviour, IPointerClickHandler
{
    public int index;

    private static U7DayBtt _currentBtt;
    public static U7DayBtt currentBtt
    {
        get
        {
            return _currentBtt;
        }
    }
    public SoundData sound;
    public U7DayBasePanel dayPanel;

    public Image lightFrame;
    public void OnPointerClick(PointerEventData eventData)
    {
        Select();
        GlobalSoundManager.instance.PlaySound(sound);
    }

    public void Select()
    {
        if (_currentBtt != null)
        {
            _currentBtt.lightFrame.gameObject.SetActive(false);
            _currentBtt.dayPanel.Hide();
        }
        _currentBtt = this;
        lightFrame.gameObject.SetActive(true);
        // Reselecting the current tab hides and then shows its own frame and panel again.
        _currentBtt.dayPanel.Show();
        U7DayPanelRoot.instance.RefreshCollectBttLabel(index);
    }
}
