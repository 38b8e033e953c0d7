/*
 * Singleton confirmation dialog. ShowMsg plays a sound, stores an optional callback, activates the
 * panel root and sets the tip text. OK or Cancel plays its own sound, hides the panel, then calls
 * the stored callback with true or false. Static calls do nothing when no instance has woken.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIComfirmPanel : MonoBehaviour{
    private System.Action<bool> OnSureEvent;

    public SoundData showSound;
    public SoundData okSound;
    public SoundData cancelSound;
    public GameObject panelRoot;
    public Text tip;
    private static UIComfirmPanel _instance;

    private void Show(string value, System.Action<bool> OnSureEvent) {
        GlobalSoundManager.instance.PlaySound(showSound);
        this.OnSureEvent=OnSureEvent;
        panelRoot.SetActive(true);
        tip.text=value;
    }

    private void Show(string value){
        Show(value,null);
    }

    /// <summary>
    /// Hide drops the callback before it runs, so OK or Cancel can fire it only once per Show.
    /// </summary>
    public void OK() {
        GlobalSoundManager.instance.PlaySound(okSound);
        // Copying the callback before Hide clears the field means a callback that opens a new
        // dialog keeps that dialog's fresh callback, since nothing clears it afterwards.
        System.Action<bool> callback=OnSureEvent;
       Hide();
        if(callback!=null){
            callback(true);
        }
    }
    public void Cancel() {
        GlobalSoundManager.instance.PlaySound(cancelSound);
        System.Action<bool> callback=OnSureEvent;
        Hide();
        if(callback!=null){
            callback(false);
        }
    }

    private void Hide(){
        OnSureEvent=null;
        panelRoot.SetActive(false);
    }
    /// <summary>
    /// Disabling the component clears the callback, so a pending answer is dropped without being
    /// delivered.
    /// </summary>
    void OnDisable() {
        Hide();
    }

    void Awake() {
        _instance=this;
    }

    public static void ShowMsg(string value, System.Action<bool> OnSureEvent) {
        if(_instance!=null){
            _instance.Show(value,OnSureEvent);
        }
    }
    public static void ShowMsg(string value) {
        if(_instance!=null){
            _instance.Show(value,null);
        }
    }
    public static bool isShow {
        get {
            if(_instance!=null){
                return _instance.panelRoot.activeInHierarchy;
            }
            return false;
        }
    }
}
