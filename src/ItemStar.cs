/*
 * Star icon view: tints its glow sprite and fires the shine animator trigger.
 */
using UnityEngine;

public class ItemStar : MonoBehaviour {

	public SpriteRenderer glow;
	public Animator ani;
	public string aniParam ="shine";

	public void SetColor(Color color){
		glow.color = color;
	}

	public void Shine(){
		ani.SetTrigger(aniParam);
	}

}
