using UnityEngine;

public class Waypoint : MonoBehaviour {
	/// <summary>
	/// These links are assigned in the inspector; this class only holds them.
	/// </summary>
	public Waypoint[] neighbors;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
#region OnDrawler Gizmos
	void OnDrawGizmos(){
	}
#endregion
}
