/*
 * Notice button whose red tip shows whether the server reports a new notice. The tip is checked at
 * Start and again when OnGetServerInfo reports success. A click clears that flag, hides the tip,
 * opens the notice panel and lights the border, which stays lit until HideLightBorder is called.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainUIMsgBtt : MonoBehaviour,IPointerClickHandler
{
    public SoundData sound;

    public GameObject tip;

    public GameObject lightBorder;

    static MainUIMsgBtt _instance;

    public static MainUIMsgBtt instance{
        get{
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    void Start(){
        tip.SetActive(ServerManger.instance.hasNewNotice);
    }

    public void OnGetServerInfo(bool value) {
        if(value) {
            tip.SetActive(ServerManger.instance.hasNewNotice);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        GlobalSoundManager.instance.PlaySound(sound);
        // The server flag is cleared as well, so a later OnGetServerInfo keeps the tip hidden
        // unless the flag is set again.
        tip.SetActive(false);
        ServerManger.instance.hasNewNotice = false;
        MainUINoticePanel.instance.Show(true);

        lightBorder.SetActive(true);
    }

    public void HideLightBorder(){
        lightBorder.SetActive(false);
    }
}
