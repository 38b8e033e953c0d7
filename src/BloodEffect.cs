using UnityEngine;

/// <summary>
/// Holds no behaviour; its Start and Update do nothing.
/// </summary>
public class BloodEffect : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
