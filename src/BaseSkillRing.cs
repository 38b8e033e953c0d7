/*
 * Scales a ring so that its shown radius equals a requested cast radius, measured against
 * orginalRadius, and destroys it on request.
 */
using UnityEngine;

public class BaseSkillRing : MonoBehaviour {
	
	[Tooltip("原始施法半径")]
	[Range(0.1f,10)]
	public float orginalRadius = 0.44f;
	
	public void SetRadius(float newRadius){
		if(orginalRadius > 0){
			// For example, with orginalRadius 0.44 and newRadius 0.88, x and y scale to 2 while z
			// stays at 1.
			float scaleRate = newRadius / orginalRadius;
			Vector3 newScale = new Vector3(scaleRate,scaleRate,1);
			this.transform.localScale = newScale;
		}
	}

	public void RemoveSelf(){
		GameObject.Destroy(this.gameObject);
	}

	public void Active(){
		
	}
}
