/*
 * At Start, shows the Android button root on Android and the iOS root on any other platform,
 * hiding the other root.
 */
using UnityEngine;

public class MainUIArchiveBttPanel : MonoBehaviour
{
	public GameObject iosBttRoot;
	public GameObject androidBttRoot;

	void Start()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			androidBttRoot.SetActive(true);
			iosBttRoot.SetActive(false);
		}
		else
		{
			androidBttRoot.SetActive(false);
			iosBttRoot.SetActive(true);
		}
	}
}
