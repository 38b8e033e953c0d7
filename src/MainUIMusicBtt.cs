/*
 * Music toggle in which a visible onTip means music is on; Awake copies the global mute flag into
 * the icon.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainUIMusicBtt : MonoBehaviour ,IPointerClickHandler
{
    public Image onTip;

    public void OnPointerClick(PointerEventData eventData)
    {
        // The icon state is read before it flips, so clicking while the icon is visible mutes
        // music.
        MainBgMusic.SetMute(onTip.gameObject.activeSelf);
        BGMusic.globalMute = onTip.gameObject.activeSelf;
        onTip.gameObject.SetActive(!onTip.gameObject.activeSelf);
    }

    void Awake(){
        MainBgMusic.SetMute(BGMusic.globalMute);
        onTip.gameObject.SetActive(!BGMusic.globalMute);
    }
}
