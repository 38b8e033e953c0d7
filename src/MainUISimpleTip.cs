/*
 * Shows a tip when clicked and hides it on the next mouse press. On iPhone the component disables
 * itself in Start, so Update stops running.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MainUISimpleTip : MonoBehaviour ,IPointerClickHandler
{
    public GameObject tip;

    void Start(){
        if(Application.platform == RuntimePlatform.IPhonePlayer){
            enabled = false;
        }
    }

    void Update(){
        // The click fires on release, so the press that opened the tip does not close it.
        if(tip.activeSelf && Input.GetMouseButtonDown(0)){
            tip.SetActive(false);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        tip.SetActive(true);
    }
}
