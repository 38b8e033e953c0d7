/*
 * On-screen debug panel for recording and replaying games through GameVedioManager, with scene
 * reload shortcuts; Time.timeScale follows the inspector field every frame.
 */
using UnityEngine;

public class DemoTest : MonoBehaviour {

	public float timeScale = 1;

	void Update ()
	{
		Time.timeScale = timeScale;
	}

	GUILayoutOption btt = GUILayout.Height (60);
	void OnGUI ()
	{
		GUILayout.BeginVertical ();
		// Only one of start-record, stop-record or stop-replay is shown, chosen by the current
		// mode.
		if (GameVedioManager.instance.mode == GameVedioMode.none) {
			if (GUILayout.Button ("开始记录",btt)) {
				GameVedioManager.instance.BeginRecord();
				GameManager.instance.BeginGame();
			}
		} else if (GameVedioManager.instance.mode == GameVedioMode.record) {
			if (GUILayout.Button ("停止记录",btt)) {
				GameVedioManager.instance.EndRecord();
				GameManager.instance.StopGame();
			}
		} else {
			if (GUILayout.Button ("停止播放",btt)) {
				GameVedioManager.instance.EndRePlay();
			}
		}

		// Replay with a new level is offered here only once recorded data exists; the ReloadPlay
		// button below calls the same method without that check.
		if (GameVedioManager.vedioData != null) {
			if (GUILayout.Button ("播放",btt)) {
				GameVedioManager.instance.BeginRePlayWithNewLevel();
			}
		}

		if (GUILayout.Button ("ReloadPlay",btt)) {
			GameVedioManager.instance.BeginRePlayWithNewLevel();
		}

		if (GUILayout.Button ("Reload",btt)) {
			Application.LoadLevel(Application.loadedLevelName);
		}


		if (GUILayout.Button ("replay",btt)) {
			GameVedioManager.instance.BeginRePlay();
		}

		if (GUILayout.Button ("登录场景",btt)) {
			Application.LoadLevel("login");
		}

		GUILayout.EndVertical ();
	}
}
