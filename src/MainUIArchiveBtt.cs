/*
 * Archive button on the main UI: an Animator bool named by showParam shows or hides it. A click
 * plays a sound. In standalone mode it asks MainUIArchiveManager to save and quit; otherwise it
 * opens the archive panel and lights the border, which the manager's Hide turns off again.
 */
using UnityEngine;
using Syrivel.Utils;

using UnityEngine.EventSystems;

public class MainUIArchiveBtt : MonoBehaviour, IPointerClickHandler {
    public SoundData sound;
    public GameObject lightBorder;

    public Animator ani;
    public string showParam = "show";
    private static MainUIArchiveBtt _instance;
    public static MainUIArchiveBtt instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    public void Show(bool value)
    {
        ani.SetBool(showParam, value);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        GlobalSoundManager.instance.PlaySound(sound);
        if (GameManager.standalone)
        {
            MainUIArchiveManager.instance.SaveStandaloneArchive();
        }
        else
        {
            MainUIArchiveManager.instance.Show();
            lightBorder.SetActive(true);
        }
    }

    public void HideLightBorder()
    {
        lightBorder.SetActive(false);
    }
}
