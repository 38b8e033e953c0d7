/*
 * Routes pointer clicks on this object to its Toggle method.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BattleIntroSetBtt : MonoBehaviour, IPointerClickHandler {
	
    public void OnPointerClick(PointerEventData eventData) {
        Toggle();
    }

    public void Toggle()
    {

    }
}
