/*
 * Publishes the UI camera and its layer mask through a static instance assigned in Awake.
 */
using UnityEngine;

public class UICamera : MonoBehaviour {
    public static UICamera instance;
    public Camera uiCamera;
    public LayerMask uiLayer;
	// Use this for initialization
	void Awake () {
        instance = this;
	}
}
