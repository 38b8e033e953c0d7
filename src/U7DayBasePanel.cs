/*
 * Base for a day panel. The static _currentPanel keeps one panel visible at a time, since Show
 * hides the previous one. IsFinished and GetRewards return default results that subclasses can
 * override.
 */
using UnityEngine;

public class U7DayBasePanel : MonoBehaviour
{
    public U7DayMissionBtt[] aimBtts;

    protected static U7DayBasePanel _currentPanel;

    public virtual void Show()
    {
        if (_currentPanel != null)
        {
            _currentPanel.Hide();
        }
        _currentPanel = this;
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

    public virtual bool IsFinished()
    {
        return true;
    }

    public virtual bool GetRewards()
    {
        return false;
    }
}
