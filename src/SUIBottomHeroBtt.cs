/*
 * Empty MonoBehaviour; its Start and Update do nothing.
 */
using UnityEngine;

public class SUIBottomHeroBtt : MonoBehaviour {
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
