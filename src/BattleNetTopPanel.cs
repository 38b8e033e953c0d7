/*
 * Fills a two-sided versus header with challenger and defender icons, resolved by name through
 * UITools.GetPlayerIcon, and names, and opens or closes it through the animator's "open" bool.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleNetTopPanel : MonoBehaviour 
{
	public Image            challengerIcon;
	public Image            defenderIcon;
	public Text             challengerName;
	public Text             defenderName;
	public Animator         ani;

	public void Init(string _challengerIconName,string _defenderIconName,string _challengerName,string _defenderName)
	{
		challengerIcon.sprite = UITools.GetPlayerIcon(_challengerIconName);
		defenderIcon.sprite  =  UITools.GetPlayerIcon(_defenderIconName);
		challengerName.text  =  _challengerName;
		defenderName.text    =  _defenderName;
	}

	public void Show()
	{
		ani.SetBool("open",true);
	}

	public void Hide()
	{
		ani.SetBool("open",false);
	}
}
