/*
 * Resource shop panel that hosts several sub-panels, each paired by index with a left-side button
 * from the base class. It keeps the gold, diamond and power bean labels current by refreshing them
 * every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Syrivel.Utils;

public class MainUIShopResourcePanel : MainUILeftWorkPanel {
	public GameObject resourceRot;

	public Text gold;
	public Text diamond;
	public Text powerBean;
	public MainUIShopBagPanel shopBagPanel;
	public MainUIWorkPanel[] panels;

	private static MainUIShopResourcePanel _instance;
	void Update(){
		RefreshMoney();
	}
	public override void Show(){
		gameObject.SetActive(true);
		shopBagPanel.bagPanel.UpdateCurrentPage();
		// Reopens the first sub-panel that is still active and selects its matching button; if
		// none is active, index 0 is used.
		for(int i=0;i<panels.Length;i++){
			if(panels[i].gameObject.activeSelf){
				_leftBtts[i].Select();
				panels[i].Show();
				return;
			}
		}
		_leftBtts[0].Select();
		panels[0].Show();
	}
	public void ShowResource(bool value){
		resourceRot.SetActive(value);
	}
	public void RefreshMoney(){
		gold.text = GameManager.archive.gold+"";
		diamond.text = GameManager.archive.diamond+"";
		powerBean.text = GameManager.archive.otherData.powerBean+"";
	}
	public void ShowPanel(int index){
		// Choosing the panel that is already active does nothing; otherwise every active panel is
		// hidden before the new one is shown.
		if(!panels[index].gameObject.activeSelf){
			for(int i=0;i<panels.Length;i++){
				if(panels[i].gameObject.activeSelf){
					panels[i].Hide();
				}
			}
			panels[index].Show();
		}
	}
	public override void Hide(){
		UIHide();
	}
	public override void Init(){
		base.Init();
		// Init sets the instance only when none is set yet, while Awake sets it unconditionally.
		if(_instance == null){
			_instance = this;
		 }
		shopBagPanel.Init();
		for(int i=0;i<panels.Length;i++){
			panels[i].Init();
		}
	}
	public static MainUIShopResourcePanel instance{
		get{
			return _instance;
		}
	}
	void Awake(){
		_instance = this;
	}
}
