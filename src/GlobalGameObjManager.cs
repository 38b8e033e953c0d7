/*
 * Keeps a single persistent root: the first instance survives scene loads and spawns globalObjPre
 * once as its child, and any later copy destroys itself in Awake.
 */
using UnityEngine;

public class GlobalGameObjManager : MonoBehaviour {
	
	public GameObject globalObjPre;
	private static GameObject _globalObjInstance;
	private static GlobalGameObjManager _instance;
	
	public static GlobalGameObjManager instance{
		get{
			return _instance;
		}
	}
	
	private void Awake()
	{
		if (_instance == null) {
			DontDestroyOnLoad (gameObject);
			_instance = this;
			if (_globalObjInstance == null) {
				_globalObjInstance = Instantiate (globalObjPre) as GameObject;
				_globalObjInstance.transform.SetParent (transform);
			}
		} else {
			Destroy (gameObject);
		}
	}
}
