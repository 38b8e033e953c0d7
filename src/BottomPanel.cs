/*
 * Shows and hides the battle screen's bottom panel through a bool parameter on its Animator, and
 * isShow reads that parameter back, so it reports the requested state rather than whether the
 * animation has finished.
 */
using UnityEngine;

/// <summary>
/// 战斗界面底部选项板
/// </summary>
public class BottomPanel : MonoBehaviour 
{
    private Animator ani;               //底部选项板动画器

    public string aniParam = "on";            //底部选项板动画器的状态

    private void Awake()
    {
        ani = GetComponent<Animator>();
    }

    public void Show()
    {
        ani.SetBool(aniParam, true);
    }

    public void Hide()
    {
        ani.SetBool(aniParam, false);
    }

    public bool isShow
    {
        get
        {
            return ani.GetBool(aniParam);
        }
    }

}
