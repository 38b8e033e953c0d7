/*
 * Forwards a click on the pet display to its card's random animation.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class MainUIPetShowBtt : MonoBehaviour, IPointerClickHandler {
	public MainUIPetCard petCard;
	public void OnPointerClick(PointerEventData eventData){
		petCard.RandPlayAni();
	}
}
