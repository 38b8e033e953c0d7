/*
 * Debug buttons that toggle the background and UI objects, toggle FrameRate.show, and load the
 * scene named "skillTest 1".
 */
using UnityEngine;

public class GameTest : MonoBehaviour {

	public GameObject bg;
	public GameObject ui;
	GUILayoutOption btt = GUILayout.Height (60);

	void OnGUI ()
	{
		// Leaves 100 pixels of space above the buttons.
		GUILayout.Space (100);
		if (GUILayout.Button ("切换背景",btt)) {
			bg.gameObject.SetActive(!bg.gameObject.activeSelf);
		}

		if (GUILayout.Button ("切换UI",btt)) {
			ui.gameObject.SetActive(!ui.gameObject.activeSelf);
		}

		if (GUILayout.Button ("切换FPS",btt)) {
			FrameRate.show = !FrameRate.show;
		}

		if (GUILayout.Button ("测试场景",btt)) {
			Application.LoadLevel("skillTest 1");
		}
	}
}
