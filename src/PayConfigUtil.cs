/*
 * Loads the PayConfig prefab from Resources on first use and caches its component for later calls.
 */
using UnityEngine;

public class PayConfigUtil : MonoBehaviour 
{
	private static PayConfig _config;

	public static void LoadConfig()
	{
		GameObject go = Resources.Load("Init/PayConfig") as GameObject;
		_config = go.GetComponent<PayConfig>();
	}

	public static PayConfig config
	{
		get 
		{
			if(_config == null)
			{
				LoadConfig();
			}

			return _config;
		}
	}
}
