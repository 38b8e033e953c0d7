/*
 * Counts clicks that land less than 0.4 seconds apart, and Update resets the count after any
 * longer gap. Reaching 20 shows the config's intVersion in a message and starts over.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LoginLanguageSwitcher : MonoBehaviour,IPointerClickHandler {

    private int count;
    private float lastClickTime;
    private float interval = 0.4f;

    public void OnPointerClick(PointerEventData eventData) {
        Debug.Log(count);
        // The first click of a burst only records its time, so 21 quick clicks are needed to reach
        // a count of 20.
        if(lastClickTime + interval > Time.time) {
            count += 1;
        }

        lastClickTime = Time.time;        
    }

    private void Update() {
        if(lastClickTime + interval < Time.time) {
            count = 0;
        }

        if(count >= 20) {
            count = 0;
            LoginMsgPanel.instance.ShowMsg("版本号:" + GameInitConfigUtil.config.intVersion);
        }
    }
}
