/*
 * Each frame, shows the icon while the archive flags a new achievement and hides it otherwise.
 */
using UnityEngine;

public class CJTip : MonoBehaviour 
{
	public UnityEngine.UI.Image icon;

	void Update()
	{
		if(GameManager.archive != null && GameManager.archive.cj.newCJ)
		{
			icon.gameObject.SetActive(true);
		}
		else
		{
			icon.gameObject.SetActive(false);
		}
	}
}
