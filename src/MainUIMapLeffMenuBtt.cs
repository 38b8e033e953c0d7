/*
 * Left-menu button that swaps between an open and a closed icon when selected, and each frame
 * copies the main icon's color onto whichever one is visible.
 */
using UnityEngine;
using UnityEngine.UI;
public class MainUIMapLeffMenuBtt : MainUILeftMenuBtt
{
    public Image icon;
    public Image openIcon;
    public Image closeIcon;
    public override void Init()
    {
        base.Init();
    }
    public override void SelectShow(bool show)
    {
        base.SelectShow(show);
        if (show)
        {
            openIcon.gameObject.SetActive(true);
            closeIcon.gameObject.SetActive(false);
        }
        else
        {
            openIcon.gameObject.SetActive(false);
            closeIcon.gameObject.SetActive(true);
        }
    }
    void Update()
    {
        // Keeps the visible icon in step with any color change on the main icon, such as a
        // transition tint.
        if (openIcon.gameObject.activeSelf)
        {
            openIcon.color = icon.color;
        }
        else
        {
            closeIcon.color = icon.color;
        }
    }
}
