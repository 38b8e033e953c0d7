/*
 * Shows or hides the panel by toggling its game object.
 */
using UnityEngine;

public class CJPanel : MonoBehaviour 
{
	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
