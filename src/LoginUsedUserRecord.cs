/*
 * One row of the used-account list. SetUserName fills its text, and a click plays a sound and
 * passes this record to OnClickCallBack, if one is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

public class LoginUsedUserRecord : MonoBehaviour, IPointerClickHandler{
    public Text userNameText;
    public SoundData clickSound;

    public Action<LoginUsedUserRecord> OnClickCallBack;

    public void SetUserName(string userName) {
        this.userNameText.text = userName;
    }

    public void OnPointerClick(PointerEventData eventData) {
        GlobalSoundManager.instance.PlaySound(clickSound);

        if(OnClickCallBack != null) {
            OnClickCallBack(this);
        }
    }

    /// <summary>
    /// Reads the name back from the label, so it returns whatever SetUserName last set.
    /// </summary>
    public string userNameValue {
        get {
            return userNameText.text;
        }
    }
}
