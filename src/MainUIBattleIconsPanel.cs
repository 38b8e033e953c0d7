using UnityEngine;
using UnityEngine.UI;

//战斗界面的icon界面
public class MainUIBattleIconsPanel : MainUIWorkPanel
{
	/// <summary>
	/// The icons list.
	/// </summary>
	public MainUIBattleIconsList iconsList;
	
	/// <summary>
	/// Show this instance.
	/// </summary>
	public override void Show()
	{
		gameObject.SetActive (true);
		iconsList.Show ();
	}

	/// <summary>
	/// Hide this instance.
	/// </summary>
	public override void Hide()
	{
		iconsList.Hide ();
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Init this instance.
	/// </summary>
	public override void Init()
	{
		iconsList.Init ();
	}

	void Update ()
	{
		// Any click that lands outside this panel closes it.
		if (Input.GetMouseButtonDown (0) && !UITools.IsPointOverGameobject (gameObject)) 
		{
			Hide ();	
		}
	}
}
