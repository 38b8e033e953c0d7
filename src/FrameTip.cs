/*
 * Short popup message with one of three icons. ShowMsg sets the text; Show activates the animator
 * object and sets the popup flag, and Hide clears the flag after the display time (1.3 seconds by
 * default). HideDirect deactivates the object at once, and FrameTipAnimationEvent deactivates it
 * when the flag is off.
 */
using UnityEngine;
using UnityEngine.UI;

public class FrameTip : MonoBehaviour {

    /* 显示时的音效 */
    public SoundData showSound;

    /* 隐藏时的音效 */
    public SoundData hideSound;

    public static FrameTip instance;

    public GameObject happyIcon;
    public GameObject sadIcon;
    public GameObject embarrassedIcon;

    public Text msg;

    public Animator ani;
    public string aniParam = "popup";

    private float showTime = 1.3f;

    void Awake() {
        instance = this;
    }

    private void Show(FrameTipIcon icon) {
        Show(icon, showTime);
    }

    private void Show(FrameTipIcon icon, float time) {

        GlobalSoundManager.instance.PlaySound(showSound);

        ani.gameObject.SetActive(true);

        happyIcon.SetActive(false);
        sadIcon.SetActive(false);
        embarrassedIcon.SetActive(false);
        // All icons are cleared first so only the requested one shows; an unlisted value shows
        // none.
        switch(icon) {
            case FrameTipIcon.Happy:
                happyIcon.SetActive(true);
                break;
            case FrameTipIcon.Sad:
                sadIcon.SetActive(true);
                break;
            case FrameTipIcon.Embarrassed:
                embarrassedIcon.SetActive(true);
                break;
        }


        ani.SetBool(aniParam, true);

        // Drops any pending Hide, so a message shown over another still gets its full time.
        CancelInvoke();
        Invoke("Hide", time);
    }

    /// <summary>
    /// Only turns the animator flag off; the object stays active until FrameTipAnimationEvent.Hide
    /// or HideDirect.
    /// </summary>
    private void Hide() {
        GlobalSoundManager.instance.PlaySound(hideSound);
        ani.SetBool(aniParam, false);
    }

    public void HideDirect() {
        CancelInvoke();
        ani.gameObject.SetActive(false);
    }

    public bool IsShow {
        get {
            return ani.GetBool(aniParam);
        }
    }

    public void ShowMsg(string tip) {
        msg.text = tip;
        Show(FrameTipIcon.Sad);
    }

    public void ShowMsg(string tip, FrameTipIcon icon) {
        msg.text = tip;
        Show(icon);
    }

    public void ShowMsg(string tip, FrameTipIcon icon, float time) {
        msg.text = tip;
        Show(icon, time);
    }
}
