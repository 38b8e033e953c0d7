/*
 * Plays the configured sound through the global sound manager whenever the object receives a
 * pointer click.
 */
using UnityEngine;
using UnityEngine.EventSystems;
/// <summary>
/// 只是用来播放点击按钮时的声音
/// </summary>
public class UISoundBtt : MonoBehaviour ,IPointerClickHandler{
    public SoundData clickSound;

    public void OnPointerClick (PointerEventData eventData){
        GlobalSoundManager.instance.PlaySound(clickSound);
    }
}
