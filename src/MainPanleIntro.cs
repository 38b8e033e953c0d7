/*
 * An intro overlay that Show makes visible and any click on it hides again.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MainPanleIntro : MonoBehaviour,IPointerClickHandler{

	public void Show(){
		gameObject.SetActive (true);
	}

	#region IPointerClickHandler implementation
	public void OnPointerClick (PointerEventData eventData)
	{
		gameObject.SetActive (false);
	}
	#endregion
}
