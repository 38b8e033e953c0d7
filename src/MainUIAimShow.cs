/*
 * Finish turns the finish arrow and the light border on or off together.
 */
using UnityEngine;

public class MainUIAimShow : MonoBehaviour {
	public GameObject finishArrow;
	public GameObject lightBorder;

	public void Finish (bool value) {
		finishArrow.SetActive(value);
		lightBorder.SetActive(value);
	}
}
