
/*
 * Panel base whose show and hide helpers report whether the active state actually changed.
 */
using UnityEngine;

public abstract class MainUIWorkPanel : MainUIPanel
{
    /// <summary>
    /// Returns true only when the object was inactive and has just been activated.
    /// </summary>
    protected bool UIShow()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
            return true;
        }
        return false;
    }
    protected bool UIHide()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
            return true;
        }
        return false;
    }
    public override void Init()
    {
    }
    public bool isShow
    {
        get { return gameObject.activeSelf; }
    }
}
