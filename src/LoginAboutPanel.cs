/*
 * At startup shows the Android about panel on Android or in the Windows editor, and the iOS panel
 * on every other platform, hiding the other one.
 */
using UnityEngine;

public class LoginAboutPanel : MonoBehaviour {
    public GameObject iosPanel;
    public GameObject androidPanel;

    private void Start() {
        if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor) {
            androidPanel.SetActive(true);
            iosPanel.SetActive(false);
        }else {
            iosPanel.SetActive(true);
            androidPanel.SetActive(false);
        }    
    }

}
