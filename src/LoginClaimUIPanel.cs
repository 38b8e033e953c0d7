/*
 * Yes/no panel. Show stores a callback and activates the panel; OK or Cancel passes true or false
 * to that callback, if one is set, and then hides the panel.
 */
using UnityEngine;
using System;

public class LoginClaimUIPanel : MonoBehaviour {
    /// <summary>
    /// Replaced on every Show and not cleared after it fires.
    /// </summary>
    private Action<bool> cbFun;

    public void Show(Action<bool> callBackFun) {
        cbFun = callBackFun;

        gameObject.SetActive(true);
    }

    public void OnOK() {
        if(cbFun != null) {
            cbFun(true);
        }

        gameObject.SetActive(false);
    }

    public void OnCancel() {
        if(cbFun != null) {
            cbFun(false);
        }

        gameObject.SetActive(false);
    }
}
