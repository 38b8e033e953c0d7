/*
 * Caps the frame rate at 30 and measures frames per second over half-second real-time windows. The
 * result is drawn only while the static show flag is on, and setting refresh applies timeScale
 * once.
 */
using UnityEngine;

public class FrameRate : MonoBehaviour {

	public bool refresh;

	private float lastInterval = 0;
	private int frames = 0;
	private float fps;

	public static bool show
	{
		get;
		set;
	}
	private float updateInterval = 0.5f;
	public float timeScale = 1;

	void Awake()
	{
		Application.targetFrameRate = 30;
	}

	void Update()
	{
		if (refresh)
		{
			refresh = false;
			Time.timeScale = timeScale;
		}
		frames++;
		float realTime = Time.realtimeSinceStartup;
		// Real time is used so that a changed timeScale does not distort the reading.
		if (realTime > lastInterval + updateInterval)
		{
			fps = frames / (realTime - lastInterval);
			frames = 0;
			lastInterval = realTime;
		}
	}

	void OnGUI()
	{
		if (show)
		{
			GUI.skin.label.fontSize = 25;
			GUI.color = Color.red;
			GUILayout.Label("" + fps.ToString("f2"), GUILayout.Width(200));
		}
	}
}
