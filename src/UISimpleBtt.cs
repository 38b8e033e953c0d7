/*
 * Abstract base button holding an icon, a highlight border and two click sounds. SelectShow
 * toggles the border, and subclasses may override it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public abstract class UISimpleBtt : MonoBehaviour{
    public Image icon;
    public GameObject lightBorder;
    public SoundData clickSound;
    public SoundData noClickSound;

    public virtual void SelectShow(bool show) {
        lightBorder.SetActive(show);
    }
}
