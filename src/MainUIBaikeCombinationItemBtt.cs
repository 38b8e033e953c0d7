/*
 * A selectable icon button for an encyclopedia combination entry, holding either a posy or a
 * fusion combination and showing that combination's target item. One static field tracks the
 * currently selected button across all instances, so selecting one removes the highlight from the
 * previous one. The icon shade depends on the item type and the kind of combination.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class MainUIBaikeCombinationItemBtt : MonoBehaviour , IPointerClickHandler
{
	public SoundData clickSound;
	
	public UnityEngine.UI.Image icon;
	
	public UnityEngine.UI.Image shade;
	public GameObject lightBorder;
	private Action<MainUIBaikeCombinationItemBtt> OnClickEvent;
	
	private BaseItem _item;
	private PosyCombination _posyCombination;
	private FusionCombination _fusionCombination;
	/// <summary>
	/// Shared by all instances, so only one button of this type is highlighted at a time.
	/// </summary>
	static private MainUIBaikeCombinationItemBtt _currentBtt;

	
	public void SetOnClickProxy(Action<MainUIBaikeCombinationItemBtt> clickProxy)
	{
		OnClickEvent = clickProxy;
	}
	
	public virtual void OnPointerClick (PointerEventData eventData)
	{
		GlobalSoundManager.instance.PlaySound(clickSound);
		// Clicking the button that is already selected plays the sound but does not run the
		// callback again.
		if(_currentBtt != this)
		{
			Select();
		}
	}
	public void Select()
	{
		if(OnClickEvent != null)
		{
			// The proxy runs before the highlight changes, so inside the callback _currentBtt
			// still refers to the previous selection.
			OnClickEvent(this);
		}
		if(_currentBtt != null )
		{
			_currentBtt.HightLight(false);
		}
		HightLight(true);
		_currentBtt = this;
	}
	public void HightLight(bool value)
	{
		lightBorder.SetActive(value);
	}
	public void SetPosyCombination(PosyCombination combination)
	{
		_posyCombination = combination;
		// Setting one kind of combination clears the other, so at most one of them is non-null.
		_fusionCombination = null;
		
		if(combination != null && combination.targetItem != null)
		{
			gameObject.SetActive(true);
			SetItem(combination.targetItem);
		}
		else
		{
			// A missing combination or target item hides the button.
			gameObject.SetActive(false);
		}
	}
	public void SetFusionCombination(FusionCombination combination)
	{
		_fusionCombination = combination;
		_posyCombination = null;
		if(combination != null && combination.targetItem != null)
		{
			gameObject.SetActive(true);
			SetItem(combination.targetItem);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
	public void SetItem(BaseItem itemPre)
	{
		_item = itemPre;
		ShowIcon();
	}
	
	protected virtual void ShowIcon()
	{
		icon.sprite = item.icon;
		// The shade is chosen in priority order: special, then suit, then a posy combination
		// (always Legend), then the fusion combination's target rarity.
		if(item.special)
		{
			shade.color = ItemInitUtil.getSpecialShaderColor();
		}
		else if(item.isSuit)
		{
			shade.color = ItemInitUtil.GetSuitColor();
		}
		else if(posyCombination != null)
		{
			shade.color = ItemInitUtil.GetShaderColor(RarityType.Legend);
		}
		else
		{
			shade.color = ItemInitUtil.GetShaderColor(fusionCombination.targetRarity);
		}
	}
	
	public BaseItem item
	{
		get
		{
			return _item;
		}
	}
	public PosyCombination posyCombination
	{
		get
		{
			return _posyCombination;
		}
	}
	public FusionCombination fusionCombination
	{
		get
		{
			return _fusionCombination;
		}
	}
}
