/*
 * Message popup driven by an animator bool: Show opens it with the sender and the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUIBattleRecordMsgPanel : MonoBehaviour
{
	public Text fromPlayerName;
	public Text msg;
	public Text msgAction;
	public Animator ani;
	public string aniParam = "open";
	public float closeTime = 0.3f;
	public void Show(string fromName,string recordMsg)
	{
		gameObject.SetActive (true);
		fromPlayerName.text = fromName;
		msg.text = recordMsg;
		ani.SetBool(aniParam,true);
	}

	public void Hide()
	{
		if (gameObject.activeInHierarchy) 
		{
			ani.SetBool(aniParam,false);
			// Deactivation waits closeTime so the close animation can play; Hide does nothing when
			// the popup is already inactive.
			Invoke("CloseObj",closeTime);
		}
	}

	void CloseObj()
	{
		gameObject.SetActive (false);
	}
}
