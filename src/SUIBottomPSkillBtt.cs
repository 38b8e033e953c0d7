/*
 * Empty MonoBehaviour; its Start and Update do nothing.
 */
using UnityEngine;

public class SUIBottomPSkillBtt : MonoBehaviour {
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
