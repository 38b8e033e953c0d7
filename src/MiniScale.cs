/*
 * Plays a pulse on localScale. It grows linearly from rawScale to rawScale*scale over the first
 * half of time, shrinks back over the second half, and then snaps to rawScale. Begin restarts the
 * pulse, and setting enable calls it once from Update.
 */
using System.Collections;
using UnityEngine;

public class MiniScale : MonoBehaviour {

	public float scale = 1.2f;
	public float time = 1.0f;
	
	public bool enable;
	
	private float beginTime;
	private Vector3 rawScale = Vector3.one;
	
	public void Begin() {
		StopCoroutine("ScaleToIEnumerator");
		StartCoroutine("ScaleToIEnumerator");
	}

	public void SetRawScale(Vector3 rawScale) {
		this.rawScale = rawScale;
	}

	void Update() {
		if(enable) {
			enable = false;
			Begin();
		}
	}
	
	IEnumerator ScaleToIEnumerator()
	{
		transform.localScale = rawScale;
		
		Vector3 targetSize = rawScale *scale;
		
		beginTime = Time.time;
		yield return new WaitForEndOfFrame ();
		// Per-second rate: rawScale 1, scale 1.2 and time 1 give 0.4 per second, reaching about
		// 1.2 at 0.5 seconds.
		Vector3 add = (targetSize -rawScale)/(time/2);
		Vector3 tempV = rawScale;
		while(beginTime+(time/2)>=(float)Time.time)
		{		
			
			tempV += (add * Time.deltaTime);
			
			transform.localScale = tempV;
			yield return new WaitForEndOfFrame ();
		}
		
		while(beginTime+(time)>=(float)Time.time)
		{
			
			
			tempV -= (add * Time.deltaTime);
			transform.localScale =  tempV;
			yield return new WaitForEndOfFrame ();
		}
		transform.localScale = rawScale;
	}
}
