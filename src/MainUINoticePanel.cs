/*
 * Shows and hides the notice panel through a root object. Whenever the panel ends up hidden, it
 * tells the message button to turn off its light border. Awake publishes the component as a static
 * instance.
 */
using UnityEngine;

public class MainUINoticePanel : MonoBehaviour
{
    /// <summary>
    /// 消息按钮
    /// </summary>
    public MainUIMsgBtt msgBtt;
    /// <summary>
    /// 直接用来控制显示与隐藏的面板
    /// </summary>
    public GameObject noticePanelRoot;
    #region 单例模式

    private static MainUINoticePanel _instance;

    public static MainUINoticePanel instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }
    #endregion
    #region 公共方法

    public void Show(bool value){
        noticePanelRoot.SetActive(value);
        if(value==false){
            //通知消息按钮隐藏光效
            msgBtt.HideLightBorder();
        }
    }

    public void Toggle(){
        // Toggle flips the root's own active flag, so the outcome depends on activeSelf and not on
        // whether parents are active.
        noticePanelRoot.SetActive(!noticePanelRoot.activeSelf);
        if (noticePanelRoot.activeSelf == false)
        {
            //通知消息按钮隐藏光效
            msgBtt.HideLightBorder();
        }
    }

    public bool isShow
    {
        // Reads activeSelf, so it can report true while a parent object is inactive.
        get { return noticePanelRoot.activeSelf; }
    }
    #endregion
}
