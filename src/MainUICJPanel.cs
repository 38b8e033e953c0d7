/*
 * A work panel that calls the base UI hooks and then toggles its game object.
 */
using UnityEngine;

public class MainUICJPanel : MainUIWorkPanel 
{
	public override void Show()
	{
		UIShow();
		gameObject.SetActive(true);
	}
	
	public override void Hide()
	{
		UIHide();
		gameObject.SetActive(false);
	}
}
