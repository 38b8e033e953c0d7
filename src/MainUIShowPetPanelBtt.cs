/*
 * Button that opens the pet panel. A click plays a sound, clears the server's new-notice flag,
 * shows the pet panel, lights its border and closes the external shop through the buy button.
 * HideLightBorder turns the border off again.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MainUIShowPetPanelBtt : MonoBehaviour ,IPointerClickHandler
{
	public SoundData sound;

	public GameObject lightBorder;

	static MainUIShowPetPanelBtt _instance;

	public static MainUIShowPetPanelBtt instance{
        get{
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        GlobalSoundManager.instance.PlaySound(sound);

        ServerManger.instance.hasNewNotice= false;
        MainUIPetPanel.instance.Show(true);

        lightBorder.SetActive(true);

        MainUIBuyBtt.instance.HideExternalPanel();
    }

    public void HideLightBorder(){
        lightBorder.SetActive(false);
    }
}
