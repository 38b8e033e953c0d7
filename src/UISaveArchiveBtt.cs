/*
 * Save button: a click plays a sound and starts FUIRoot's manual save, which ignores clicks while
 * a save is pending. Show only sets the animator flag, leaving visibility to the animation.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UISaveArchiveBtt : MonoBehaviour, IPointerClickHandler {

    public SoundData sound;

    public GameObject lightBorder;

    public Animator ani;

    public string showParam = "show";

    private static UISaveArchiveBtt _instance;
    public static UISaveArchiveBtt instance {
        get {
            return _instance;
        }
    }

    void Awake() {
        _instance = this;
    }

    public void Show(bool value) {
        ani.SetBool(showParam, value);
    }

    public void OnPointerClick(PointerEventData eventData) {
        GlobalSoundManager.instance.PlaySound(sound);

        FUIRoot.instance.SaveCurrentArchive();
    }

    public void HideLightBorder() {
        lightBorder.SetActive(false);
    }
}
