/*
 * Base for purchasable gift panels. Subclasses implement Buy, and Show and Hide toggle the
 * GameObject.
 */
using UnityEngine;

public abstract class AbstratGiftPanel : MonoBehaviour {
	
	public abstract void Buy ();

	public virtual void Show(){
		gameObject.SetActive (true);
	}
	
	public virtual void Hide(){
		gameObject.SetActive (false);
	}
}
