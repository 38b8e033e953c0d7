/*
 * On start, begins loading the scene named login asynchronously.
 */
using UnityEngine;

public class StartLoad : MonoBehaviour {
	
	void Start () {
        Application.LoadLevelAsync("login");
	}
}
