/*
 * Main-screen button that opens the seven-day panel. Clicking plays a sound, shows U7DayPanelRoot
 * and lights this button's border, which stays on until HideLightBorder turns it off. The button
 * hides itself on iPhone in Awake, and in Start it also hides when U7DayPanelRoot reports IsOver.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MainUI7DayTopBtt : MonoBehaviour, IPointerClickHandler
{
    public SoundData sound;
    public GameObject lightBorder;
    public Animator ani;
    private static MainUI7DayTopBtt _instance;
    public static MainUI7DayTopBtt instance
    {
        get
        {
            return _instance;
        }
    }
    void Awake()
    {
        _instance = this;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            gameObject.SetActive(false);
        }
    }

    void Start()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || U7DayPanelRoot.instance.IsOver())
        {
            gameObject.SetActive(false);
        }
    }

    public string showParam = "show";
    public void Show(bool value)
    {
        // Show changes nothing while the button is inactive or on iPhone, so the animator is only
        // driven while the button is visible.
        if (gameObject.activeSelf && Application.platform != RuntimePlatform.IPhonePlayer)
        {
            ani.SetBool(showParam, value);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        GlobalSoundManager.instance.PlaySound(sound);
        U7DayPanelRoot.instance.Show(true);
        lightBorder.SetActive(true);
    }

    public void HideLightBorder()
    {
        lightBorder.SetActive(false);
    }
}
