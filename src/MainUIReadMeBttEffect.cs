using UnityEngine;

/// <summary>
/// The highlight border mirrors the read-me panel's visibility every frame.
/// </summary>
public class MainUIReadMeBttEffect : MonoBehaviour {
    public GameObject readMePanel;
    public GameObject lightBorder;
	
	
	// Update is called once per frame
	void Update () {
        lightBorder.gameObject.SetActive(readMePanel.activeSelf);
	}
}
