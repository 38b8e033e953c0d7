using UnityEngine;

/// <summary>
/// Keeps its GameObject across scene loads; placed copies can duplicate.
/// </summary>
public class DontDestroyOnLoadObj : MonoBehaviour {

	// Use this for initialization
	void Awake () {

		// Awake runs before Start, so persistence precedes the next load.
		DontDestroyOnLoad(gameObject);
	}
}
