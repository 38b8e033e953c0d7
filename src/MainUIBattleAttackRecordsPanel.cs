/*
 * An empty component: its constructor, Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUIBattleAttackRecordsPanel : MonoBehaviour
{
	public MainUIBattleAttackRecordsPanel()
	{
	}

	void Start ()
	{	
	}

	void Update ()
	{
	}
}
