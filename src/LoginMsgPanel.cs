/*
 * Singleton message popup. ShowMsg sets the text, shows the root and schedules Hide after the
 * given seconds, using defaultShowTime when no time is given.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginMsgPanel : MonoBehaviour {
    public Text msgText;
    public GameObject msgRoot;

    public float defaultShowTime = 2;

    private static LoginMsgPanel _instance;

    public static LoginMsgPanel instance {
        get {
            return _instance;
        }
    }

    private void Awake() {
        _instance = this;
    }

    public void ShowMsg(string msg) {
        ShowMsg(msg, defaultShowTime);
    }

    public void ShowMsg(string msg,float time) {
        msgText.text = msg;
        msgRoot.SetActive(true);

        // Cancelling pending Invoke calls first means a new message restarts the timer and is not
        // hidden early by an older call.
        CancelInvoke();
        Invoke("Hide", time);
    }

    private void Hide() {
        msgRoot.SetActive(false);
    }
}
