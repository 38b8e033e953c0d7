/*
 * Raises the object at upSpeed units per second for upTime seconds, waits stayTime, then destroys
 * it if destoryAfterComplete is set. BeginUp activates the object and restarts the coroutine;
 * setting enable calls it once.
 */
using System.Collections;
using UnityEngine;

public class MiniUp: MonoBehaviour {


	public  float upSpeed = 1;
	public float stayTime;
	public float upTime= 1;
	public bool destoryAfterComplete = true;
	
	public bool enable;
	
	private Vector3 tempV;
	
	private float beginTime;
	
	void Start () {
		tempV = Vector3.zero;
		// The velocity is fixed here, so changing upSpeed after Start does not change the rise.
		tempV.y = upSpeed;
	}
	
	void Update() {
		if(enable) {
			enable = false;
			BeginUp();
		}
	}
	
	public void BeginUp() {
		gameObject.SetActive(true);
		
		StopCoroutine("BeginUpIEnumerator");
		beginTime = Time.time;
		StartCoroutine("BeginUpIEnumerator");
	}
	
	IEnumerator BeginUpIEnumerator() {
        yield return new WaitForEndOfFrame();
        while (true) {
			if(beginTime+upTime>Time.time) {
                transform.position = transform.position + tempV*Time.deltaTime;
                yield return new WaitForEndOfFrame();
			} else {
				yield return new WaitForSeconds(stayTime);
				break;
			}
		}
		if(destoryAfterComplete)
			Destroy(gameObject);
	}
}
