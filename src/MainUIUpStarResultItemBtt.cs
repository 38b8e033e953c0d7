/*
 * Result slot holding an item that must end up in the bag. Clicking shows the item's info with an
 * add-to-bag action. Pressing anywhere outside the slot and the open info panels adds the item,
 * and destroying the slot adds any item still held.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MainUIUpStarResultItemBtt : UIBagItemBtt {
	
	void Awake(){
		enbaleDrag = false;
	}
	
	public Color commonShadeColor;
	public Color fineShadeColor;
	public Color greatShadeColor;
	public Color epicShadeColor;
	public Color legendShadeColor;
	public Color suitShadeColor;

	public SoundData clickSound;
	public SoundData noClickSound;

	public MainUIFurnacePanel  furnacePanel;
	public MainUIMysticShopResultItemPanel resultItemPanel;

	/// <summary>
	/// While the left button is held, the slot and any visible info panels form the exempt area; a
	/// hold outside them moves the item to the bag.
	/// </summary>
	void Update(){
		if(Input.GetMouseButton(0)){
			System.Collections.Generic.List<GameObject> list = new System.Collections.Generic.List<GameObject>();
			list.Add(gameObject);
			if(MainUIItemManager.myInstance.itemInfoPanel1.gameObject.activeInHierarchy){
				list.Add(MainUIItemManager.myInstance.itemInfoPanel1.gameObject);
			}
			if(MainUIItemManager.myInstance.itemInfoPanel2.gameObject.activeInHierarchy){
				list.Add(MainUIItemManager.myInstance.itemInfoPanel2.gameObject);
			}
			if(!UITools.IsPointOverGameObjects(list,false)){
				AddToBag();
			}
		}
	}
	
	void OnDestroy(){
		// Keeps an unclaimed item from being lost when the slot is destroyed.
		if(_itemEntity!= null){
			GameManager.archive.bag.AddItem(_itemEntity);
			_itemEntity.newItem = true;
			_itemEntity = null;
		}
	}
	
	/// <summary>
	/// Clearing _itemEntity makes repeat calls do nothing, so the item is added only once.
	/// </summary>
	public void AddToBag(){
		if(_itemEntity!=null){
			GameManager.archive.bag.AddItem(_itemEntity);
			_itemEntity.newItem = true;
			_itemEntity = null;
			resultItemPanel.Hide();
			furnacePanel.UpdateBag();
			GameManager.instance.TriggerArchiveBagChangeEvent();
		}
	}
	
	public override void OnPointerClick ( PointerEventData eventData ){
		if(_itemEntity == null){
			GlobalSoundManager.instance.PlaySound(noClickSound);
		}else{
			GlobalSoundManager.instance.PlaySound (clickSound);

			MainUIItemManager.myInstance.ShowMysticShopItemInfo(item,OnAddTOBagOk);
		}
	}
	
	private void OnAddTOBagOk(){
		UIItemManager.instance.HideAllItemInfo();
		AddToBag();
	}
	
	/// <summary>
	/// Refuses every incoming item, so result items can only be taken out.
	/// </summary>
	public override bool CanSetItem(ItemEntity newItem){
		return false;
	}
	
	public override void ChangeItem(ItemEntity newItem){
	}
}
