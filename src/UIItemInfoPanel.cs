/*
 * Shows a tooltip panel for one item. ShowItem fills in the item's type, its attack or character
 * type, its name, cost, description and required level. For equipment, gems and posies it then
 * creates property rows from prefabs and stacks each row under the previous one with
 * UIUtil.UpAndDownAlign. It adds every row's height to a running total and finally resizes the
 * panel's RectTransform to that total. Rows made for one item are tracked in _tempObjs and
 * destroyed at the start of the next ShowItem call. The button helpers choose which of the three
 * buttons appear, and Sell pays out the item's cost before removing it from the bag or the store.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIItemInfoPanel : MonoBehaviour
{
	public Text itemType;

	public Text attackTpe;

	public Text itemName;

	public Text cost;

	public Image costGoldIcon;

	public Image costDimaondIcon;

	public Text description;

	/// <summary>
	/// Added below the description's preferred height, both to the description's own rect and to
	/// the panel's total height.
	/// </summary>
	public float desBottomPadding = 10f;

	public PropertyRect requiredLevel;

	public RectTransform line1;

	public RectTransform line2;

	public RectTransform line3;

	public PropertyRect itemInnatePropertyRectPre;

	public PropertyRect itemRandPropertyRectPre;

	public PropertyRect itemEffectRectPre;

	public SlotPropertyRect slotPropertyRectPre;

	public SlotPropertyRect gemSlotPropertyRectPre;

	/// <summary>
	/// Local x position given to every row created in ShowItem; the row's vertical position comes
	/// from the alignment step instead.
	/// </summary>
	public float offSetX = 40f;

	public Text suitName;

	public SuitPropertyRect suitPropertyRectPre;

	public SuitPropertyRect suitEffectRectPre;

	public float topPadding;

	/// <summary>
	/// Added to the final panel height only when bttRoot and at least one of the three buttons are
	/// active.
	/// </summary>
	public float bottomPadding;

	public GameObject starRoot;

	public GameObject star1;

	public GameObject star2;

	public GameObject star3;

	public GameObject star4;

	public GameObject star5;

	public Color requireLevelNormalColor = Color.white;

	public Color requireLevelHighColor = Color.red;

	/// <summary>
	/// When true, LateUpdate closes the panel on a mouse release outside it, and ShowItem for the
	/// item already on show closes the panel instead of redrawing it.
	/// </summary>
	public bool autoHide;

	public string okBttLabelKey;

	public string sellBttLabelKey;

	public string sellTipKey;

	public SoundData sellSound;

	public GameObject bttRoot;

	public UIItemInfioPanelBtt leftBtt;

	public UIItemInfioPanelBtt centerBtt;

	public UIItemInfioPanelBtt rightBtt;

	public UIItemInfoLockedBtt lockedBtt;

	public string reelNeedLabelTipKey = "reel.need.label";

	public string reelNeedCountTipKey = "reel.need.count";

	/// <summary>
	/// Cached again on every ShowItem call from the name text's rect, and used as part of the
	/// starting height.
	/// </summary>
	private float _nameHeight;

	private float _lineHeight;

	private RectTransform _deRt;

	private RectTransform _tipRt;

	private RectTransform _suitNameRt;

	private Vector2 _tempSize;

	/// <summary>
	/// The item last passed to ShowItem; Sell and OnSureSell act on it, and the autoHide toggle
	/// compares against it by reference.
	/// </summary>
	private ItemEntity _item;

	/// <summary>
	/// Set by ShowItem so that LateUpdate ignores the first mouse release after the panel opens.
	/// </summary>
	private bool _new;

	private Vector3 _v3One = new Vector3(1f, 1f, 1f);

	/// <summary>
	/// Rows created by the latest ShowItem call, kept so the next call can destroy them before
	/// building new ones.
	/// </summary>
	private List<GameObject> _tempObjs = new List<GameObject>();

	/// <summary>
	/// Assigned only when ShowItem receives a lock-change callback; OnLockedBttClick invokes it.
	/// </summary>
	private Action OnLockedInfoChangeEvent;

	public void HideBtts()
	{
		// With bttRoot inactive, the next ShowItem call sizes the panel without bottomPadding.
		bttRoot.SetActive(false);
	}

	/// <summary>
	/// Shows the left and right buttons with their own labels and actions, and hides the center
	/// button.
	/// </summary>
	public void ShowTowBtts(string leftLabel, Action LeftOk, string rightLabel, Action RightOk)
	{
		bttRoot.SetActive(true);
		leftBtt.Show(leftLabel, LeftOk);
		rightBtt.Show(rightLabel, RightOk);
		centerBtt.Hide();
	}

	public void ShowOneBtt(string bttLabel, Action OkEvent)
	{
		bttRoot.SetActive(true);
		centerBtt.Show(bttLabel, OkEvent);
		leftBtt.Hide();
		rightBtt.Hide();
	}

	/// <summary>
	/// Puts the sell action on the left button and the caller's action on the right button.
	/// </summary>
	public void ShowSellBtt(string otherBttLabel, Action OtherEvent)
	{
		ShowTowBtts(LanguageUtil.GetUIValue(sellBttLabelKey), Sell, otherBttLabel, OtherEvent);
	}

	public void ShowSellBtt()
	{
		ShowOneBtt(LanguageUtil.GetUIValue(sellBttLabelKey), Sell);
	}

	private void LateUpdate()
	{
		// Checked in LateUpdate, so it runs after all Update calls of the frame;
		// UIItemManager.noListenClick turns the auto-close off entirely.
		if (!UIItemManager.noListenClick && autoHide && Input.GetMouseButtonUp(0))
		{
			// The first release after ShowItem only clears the flag and the panel stays open. Each
			// later release that is not over the panel deactivates it.
			if (_new)
			{
				_new = false;
			}
			else if (!UITools.IsPointOverGameobject(base.gameObject))
			{
				base.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Wired to lockedBtt only when ShowItem got a lock-change callback. It turns autoHide off so
	/// the panel stays open while the lock state changes.
	/// </summary>
	private void OnLockedBttClick()
	{
		autoHide = false;
		OnLockedInfoChangeEvent();
	}

	public void Hide()
	{
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// These overloads fill in defaults: no owner, a cost multiplier of 1, gold rather than
	/// diamonds, and no callbacks.
	/// </summary>
	public void ShowItem(ItemEntity itemEntity)
	{
		ShowItem(itemEntity, (HeroEntity)null, 1f);
	}

	public void ShowItem(ItemEntity itemEntity, Action OnOk)
	{
		ShowItem(itemEntity, null, 1f, false, OnOk);
	}

	public void ShowItem(ItemEntity itemEntity, HeroEntity owner)
	{
		ShowItem(itemEntity, owner, 1f);
	}

	public void ShowItem(ItemEntity itemEntity, HeroEntity owner, float costMul)
	{
		ShowItem(itemEntity, owner, costMul, false);
	}

	public void ShowItem(ItemEntity itemEntity, HeroEntity owner, float costMul, Action OnOk)
	{
		ShowItem(itemEntity, owner, costMul, false, OnOk);
	}

	public void ShowItem(ItemEntity itemEntity, HeroEntity owner, float costMul, bool useDiamond)
	{
		ShowItem(itemEntity, owner, costMul, useDiamond, null);
	}

	public void ShowItem(ItemEntity itemEntity, HeroEntity owner, float costMul, bool useDiamond, Action OnOk)
	{
		ShowItem(itemEntity, owner, costMul, useDiamond, OnOk, null);
	}

	public void ShowItem(ItemEntity itemEntity, HeroEntity owner, float costMul, bool useDiamond, Action OnOk, Action OnLockInfoChange)
	{
		// The OK button is set up before the toggle check below, so it is configured even when
		// that check closes the panel.
		if (OnOk != null)
		{
			ShowOneBtt(LanguageUtil.GetUIValue(okBttLabelKey), OnOk);
		}
		// With autoHide on, asking again for the item already on show closes the panel. In that
		// case the rest of the panel is left as it was.
		if (autoHide && base.gameObject.activeInHierarchy && _item == itemEntity)
		{
			base.gameObject.SetActive(false);
			return;
		}
		_new = true;
		_item = itemEntity;
		// The lock button appears only when a callback is supplied; otherwise it is hidden.
		if (OnLockInfoChange != null)
		{
			OnLockedInfoChangeEvent = OnLockInfoChange;
			lockedBtt.SetItem(itemEntity, OnLockedBttClick);
		}
		else
		{
			lockedBtt.Hide();
		}
		base.gameObject.SetActive(true);
		// These references and sizes are read again on every call rather than once at startup.
		_deRt = description.GetComponent<RectTransform>();
		_tipRt = GetComponent<RectTransform>();
		_suitNameRt = suitName.GetComponent<RectTransform>();
		_nameHeight = itemName.GetComponent<RectTransform>().sizeDelta.y;
		_lineHeight = line1.sizeDelta.y;
		// Rows from the previous item are destroyed here. Without this, each call would pile new
		// rows on top of the old ones.
		for (int i = 0; i < _tempObjs.Count; i++)
		{
			UnityEngine.Object.Destroy(_tempObjs[i]);
		}
		_tempObjs.Clear();
		// The panel height starts with the name, two separator lines and the top padding, and
		// every visible section adds its own height before the final resize.
		float height = _nameHeight + _lineHeight * 2f + topPadding;
		// A star count of 0 hides the stars, and 1 to 4 shows that many. Any other value,
		// including one above five, shows all five.
		if (itemEntity.itemPre.IsEquipment)
		{
			if (itemEntity.starCount == 0)
			{
				starRoot.SetActive(false);
			}
			else if (itemEntity.starCount == 1)
			{
				starRoot.SetActive(true);
				star1.SetActive(true);
				star2.SetActive(false);
				star3.SetActive(false);
				star4.SetActive(false);
				star5.SetActive(false);
			}
			else if (itemEntity.starCount == 2)
			{
				starRoot.SetActive(true);
				star1.SetActive(true);
				star2.SetActive(true);
				star3.SetActive(false);
				star4.SetActive(false);
				star5.SetActive(false);
			}
			else if (itemEntity.starCount == 3)
			{
				starRoot.SetActive(true);
				star1.SetActive(true);
				star2.SetActive(true);
				star3.SetActive(true);
				star4.SetActive(false);
				star5.SetActive(false);
			}
			else if (itemEntity.starCount == 4)
			{
				starRoot.SetActive(true);
				star1.SetActive(true);
				star2.SetActive(true);
				star3.SetActive(true);
				star4.SetActive(true);
				star5.SetActive(false);
			}
			else
			{
				starRoot.SetActive(true);
				star1.SetActive(true);
				star2.SetActive(true);
				star3.SetActive(true);
				star4.SetActive(true);
				star5.SetActive(true);
			}
		}
		else
		{
			starRoot.SetActive(false);
		}
		// The shared item definition is looked up by name; most of the text and colours below come
		// from it rather than from the entity.
		BaseItem item = ItemResourceManager.GetItem(itemEntity.itemName);
		itemType.text = ItemInitUtil.GetTypeShowName(item.type);
		// Shows the attack type in the right-type colour when the hero panel is hidden or the item
		// has no attack type. It also uses that colour when the current hero's attack type
		// matches; otherwise it uses the error colour.
		if (item.type != ItemType.Soul)
		{
			attackTpe.text = ItemInitUtil.GetAttackTypeShowName(item.chaAttackType);
			if (MainUIHeroPanel.instance == null || !MainUIHeroPanel.instance.gameObject.activeSelf || item.chaAttackType == AttackType.None)
			{
				attackTpe.color = ItemInitUtil.initSet.attackTypeRightColor;
			}
			else
			{
				BaseCharactor currentHeroInstance = MainUIHeroPanel.instance.currentHeroInstance;
				if (currentHeroInstance != null && currentHeroInstance.attackType == item.chaAttackType)
				{
					attackTpe.color = ItemInitUtil.initSet.attackTypeRightColor;
				}
				else
				{
					attackTpe.color = ItemInitUtil.initSet.attackTypeErrorColor;
				}
			}
		}
		else
		{
			// Soul items show a character type instead, checked against the current hero's
			// charactorType in the same way.
			HeroSoul heroSoul = (HeroSoul)item;
			attackTpe.text = ItemInitUtil.GetChaTypeShowName(heroSoul.chaType);
			if (MainUIHeroPanel.instance == null || !MainUIHeroPanel.instance.gameObject.activeSelf)
			{
				attackTpe.color = ItemInitUtil.initSet.attackTypeRightColor;
			}
			else
			{
				BaseCharactor currentHeroInstance2 = MainUIHeroPanel.instance.currentHeroInstance;
				if (currentHeroInstance2 != null && currentHeroInstance2.property.charactorType == heroSoul.chaType)
				{
					attackTpe.color = ItemInitUtil.initSet.attackTypeRightColor;
				}
				else
				{
					attackTpe.color = ItemInitUtil.initSet.attackTypeErrorColor;
				}
			}
		}
		ItemDrop itemDrop = item.itemDrop;
		string showName = string.Empty;
		string desStr = string.Empty;
		if (item.IsEquipment)
		{
			// Suit items use the definition's alias and the suit colour. Other equipment takes its
			// colour and description from the entity's rarity.
			if (itemDrop.isSuit)
			{
				showName = item.GetAlias();
				itemName.color = RarityTypeUtil.GetSuitColor();
				desStr = itemDrop.GetSuitDes();
			}
			else
			{
				// Legend items show only the entity's alias prefix. Others join a non-blank prefix
				// and the alias with a space, so prefix "Sharp" and alias "Sword" give "Sharp
				// Sword".
				if (itemEntity.GetRarity() == RarityType.Legend)
				{
					showName = itemEntity.GetAliasPre();
				}
				else if (itemEntity.GetAliasPre().Trim() != string.Empty)
				{
					showName = itemEntity.GetAliasPre() + " " + item.GetAlias();
				}
				else
				{
					showName = item.GetAlias();
				}
				itemName.color = RarityTypeUtil.GetColor(itemEntity.GetRarity());
				desStr = itemDrop.GetRarityDes(itemEntity.GetRarity());
			}
			// For posy equipment, the first combination targeting this item replaces the
			// description with its three posy aliases joined by commas. If no combination matches,
			// the rarity or suit description stays.
			if (item.posyEquipment)
			{
				List<string> list = new List<string>();
				for (int j = 0; j < ItemPosyConfig.instance.combinations.Length; j++)
				{
					BaseItem targetItem = ItemPosyConfig.instance.combinations[j].targetItem;
					if (targetItem != null && targetItem.itemName == item.itemName)
					{
						list.Add(ItemPosyConfig.instance.combinations[j].posy1.GetAlias());
						list.Add(ItemPosyConfig.instance.combinations[j].posy2.GetAlias());
						list.Add(ItemPosyConfig.instance.combinations[j].posy3.GetAlias());
						break;
					}
				}
				if (list.Count > 0)
				{
					desStr = string.Join(",", list.ToArray());
				}
			}
		}
		else
		{
			itemName.color = RarityTypeUtil.GetColor(itemEntity.itemPre.rarity);
			desStr = item.GetDescription();
			showName = item.GetAlias();
		}
		// The special colour overrides any rarity or suit colour chosen above.
		if (item.special)
		{
			itemName.color = RarityTypeUtil.GetSpecialColor();
		}
		itemName.text = showName;
		// The gold price is truncated to an int before the diamond price is rounded up. For
		// example, a cost of 250 with costMul 1.5 gives 375 gold, and a ratio of 100 then gives 4
		// diamonds.
		if (useDiamond)
		{
			costGoldIcon.gameObject.SetActive(false);
			costDimaondIcon.gameObject.SetActive(true);
			int costGold = (int)(itemEntity.cost * costMul);
			int costDiamond = Mathf.CeilToInt((float)costGold / GameInitConfigUtil.config.goldDimaondRatio);
			cost.text = costDiamond + string.Empty;
		}
		else
		{
			costGoldIcon.gameObject.SetActive(true);
			costDimaondIcon.gameObject.SetActive(false);
			cost.text = (int)(itemEntity.cost * costMul) + string.Empty;
		}
		// A null or blank description is hidden and adds no height. Otherwise the rect is resized
		// to its text height plus desBottomPadding, and that amount is added to the total.
		if (desStr == null || desStr.Trim() == string.Empty)
		{
			description.gameObject.SetActive(false);
		}
		else
		{
			description.gameObject.SetActive(true);
			description.text = desStr;
			float descriptionHeight = description.preferredHeight + desBottomPadding;
			_deRt.sizeDelta = new Vector2(_deRt.sizeDelta.x, descriptionHeight);
			height += descriptionHeight;
		}
		requiredLevel.SetProperty(itemEntity.charactorLevelNeed + string.Empty);
		// The level turns requireLevelHighColor only while the hero panel is shown and the current
		// hero's level is below the definition's charactorLevelNeed. In every other case it uses
		// the normal colour.
		if (MainUIHeroPanel.instance != null && MainUIHeroPanel.instance.isShow)
		{
			if (MainUIHeroPanel.instance.currentHero.level >= item.charactorLevelNeed)
			{
				requiredLevel.propertyLable.color = requireLevelNormalColor;
				requiredLevel.propertyValue.color = requireLevelNormalColor;
			}
			else
			{
				requiredLevel.propertyLable.color = requireLevelHighColor;
				requiredLevel.propertyValue.color = requireLevelHighColor;
			}
		}
		else
		{
			requiredLevel.propertyLable.color = requireLevelNormalColor;
			requiredLevel.propertyValue.color = requireLevelNormalColor;
		}
		// The required level sits under the description, or under the name when the description is
		// hidden.
		if (description.gameObject.activeSelf)
		{
			UIUtil.UpAndDownAlign(description, requiredLevel);
		}
		else
		{
			UIUtil.UpAndDownAlign(itemName, requiredLevel);
		}
		// Equipment rows follow one another in a fixed order. First come line1, innate properties,
		// random properties and slots; then line2 with legend effects; then line3, the suit name,
		// suit properties and suit effects. propertyRect always holds the last row placed, which
		// the next row anchors to.
		if (item.IsEquipment)
		{
			line1.gameObject.SetActive(true);
			UIUtil.UpAndDownAlign(requiredLevel, line1);
			PropertyRect propertyRect = null;
			// Every innate and random value is scaled by one plus the star bonus. For example, a
			// bonus of 0.2 turns a value of 50 into 60.
			float starMul = ItemInitUtil.initSet.GetStarPropertyAdditionMul(itemEntity.starCount) + 1f;
			List<PropertyValuePair> innatePropertites = itemEntity.GetInnatePropertites();
			if (innatePropertites != null)
			{
				for (int k = 0; k < innatePropertites.Count; k++)
				{
					PropertyRect propertyRect2 = UnityEngine.Object.Instantiate(itemInnatePropertyRectPre);
					// The row is parented to the panel, and its scale is reset to one after that.
					propertyRect2.transform.parent = base.transform;
					propertyRect2.transform.localScale = _v3One;
					propertyRect2.transform.localPosition = new Vector3(offSetX, 0f, 0f);
					PropertyType property = innatePropertites[k].property;
					float showValue = innatePropertites[k].value * starMul;
					propertyRect2.SetProperty(ItemInitUtil.GetShowName(property), PropertyUtil.GetPropertyShowValue(property, showValue));
					if (propertyRect == null)
					{
						UIUtil.UpAndDownAlign(line1, propertyRect2);
					}
					else
					{
						UIUtil.UpAndDownAlign(propertyRect, propertyRect2);
					}
					propertyRect = propertyRect2;
					height += propertyRect2.height;
					_tempObjs.Add(propertyRect2.gameObject);
				}
			}
			List<PropertyValuePair> randProperties = itemEntity.GetRandProperties();
			if (randProperties != null)
			{
				for (int l = 0; l < randProperties.Count; l++)
				{
					PropertyRect propertyRect3 = UnityEngine.Object.Instantiate(itemRandPropertyRectPre);
					propertyRect3.transform.parent = base.transform;
					propertyRect3.transform.localScale = _v3One;
					propertyRect3.transform.localPosition = new Vector3(offSetX, 0f, 0f);
					PropertyType property2 = randProperties[l].property;
					float showValue = randProperties[l].value * starMul;
					propertyRect3.SetProperty(ItemInitUtil.GetShowName(property2), PropertyUtil.GetPropertyShowValue(property2, showValue));
					if (propertyRect == null)
					{
						UIUtil.UpAndDownAlign(line1, propertyRect3);
					}
					else
					{
						UIUtil.UpAndDownAlign(propertyRect, propertyRect3);
					}
					propertyRect = propertyRect3;
					height += propertyRect3.height;
					_tempObjs.Add(propertyRect3.gameObject);
				}
			}
			if (itemEntity.slots != null)
			{
				for (int m = 0; m < itemEntity.slots.Count; m++)
				{
					SlotPropertyRect slotPropertyRect = UnityEngine.Object.Instantiate(slotPropertyRectPre);
					slotPropertyRect.transform.parent = base.transform;
					slotPropertyRect.transform.localScale = _v3One;
					slotPropertyRect.transform.localPosition = new Vector3(offSetX, 0f, 0f);
					// A null slot, or one naming an unknown item, shows an empty row. Gems show
					// their property for this equipment's type, and posies show their fixed
					// property. A slot of any other item type keeps the prefab's content but still
					// counts toward the height.
					if (itemEntity.slots[m] == null)
					{
						slotPropertyRect.SetNull();
					}
					else
					{
						BaseItem slotItem = ItemResourceManager.GetItem(itemEntity.slots[m]);
						if (slotItem != null)
						{
							if (slotItem.type == ItemType.Gem || slotItem.type == ItemType.Posy)
							{
								PropertyType property3 = PropertyType.Strength;
								float value = 0f;
								if (slotItem.type == ItemType.Gem)
								{
									ItemGem itemGem = (ItemGem)slotItem;
									PropertyValuePair property4 = itemGem.GetProperty(item.type);
									property3 = property4.property;
									value = property4.value;
								}
								else
								{
									ItemPosy itemPosy = (ItemPosy)slotItem;
									property3 = itemPosy.property;
									value = itemPosy.value;
								}
								slotPropertyRect.SetProperty(ItemInitUtil.GetShowName(property3), PropertyUtil.GetPropertyShowValue(property3, value), slotItem.icon, true);
							}
						}
						else
						{
							slotPropertyRect.SetNull();
						}
					}
					if (propertyRect == null)
					{
						UIUtil.UpAndDownAlign(line1, slotPropertyRect);
					}
					else
					{
						UIUtil.UpAndDownAlign(propertyRect, slotPropertyRect);
					}
					propertyRect = slotPropertyRect;
					height += slotPropertyRect.height;
					_tempObjs.Add(slotPropertyRect.gameObject);
				}
			}
			// Only Legend items with AEffect components get the effect section. Effects whose
			// description is null create a row that is neither aligned, counted nor tracked.
			if (itemEntity.GetRarity() == RarityType.Legend)
			{
				AEffect[] components = item.GetComponents<AEffect>();
				if (components != null && components.Length != 0)
				{
					if (propertyRect != null)
					{
						// line2 is moved under the last row only when some row exists.
						UIUtil.UpAndDownAlign(propertyRect, line2);
					}
					line2.gameObject.SetActive(true);
					propertyRect = null;
					for (int n = 0; n < components.Length; n++)
					{
						PropertyRect propertyRect4 = UnityEngine.Object.Instantiate(itemEffectRectPre);
						propertyRect4.transform.parent = base.transform;
						propertyRect4.transform.localScale = _v3One;
						propertyRect4.transform.localPosition = new Vector3(offSetX, 0f, 0f);
						string effectDes = item.GetEffectDes(n);
						if (effectDes != null)
						{
							propertyRect4.SetProperty(item.GetEffectAlias(n) + ":", effectDes);
							if (propertyRect == null)
							{
								UIUtil.UpAndDownAlign(line2, propertyRect4);
							}
							else
							{
								UIUtil.UpAndDownAlign(propertyRect, propertyRect4);
							}
							propertyRect = propertyRect4;
							// Each effect row adds 25 extra units of height on top of its own.
							height += propertyRect4.height + 25f;
							_tempObjs.Add(propertyRect4.gameObject);
						}
					}
				}
				else
				{
					line2.gameObject.SetActive(false);
				}
			}
			else
			{
				line2.gameObject.SetActive(false);
			}
			if (itemDrop.isSuit && itemDrop.suit != null)
			{
				// The suit name goes under a new line3 when rows precede it. With no rows it goes
				// under line2 if line2 is active, and otherwise under line1.
				suitName.gameObject.SetActive(true);
				suitName.color = ItemInitUtil.GetSuitColor();
				if (propertyRect != null)
				{
					line3.gameObject.SetActive(true);
					UIUtil.UpAndDownAlign(propertyRect, line3);
					UIUtil.UpAndDownAlign(line3, suitName);
				}
				else if (line2.gameObject.activeInHierarchy)
				{
					UIUtil.UpAndDownAlign(line2, suitName);
				}
				else
				{
					UIUtil.UpAndDownAlign(line1, suitName);
				}
				// Adds the suit name's height plus a fixed 2.6.
				height += _suitNameRt.sizeDelta.y + 2.6f;
				suitName.text = itemDrop.suit.GetPrefix();
				// Counts the owner's equipped items that belong to the same suit, matched by prefix.
				// With no owner it stays 0, so no bonus is highlighted.
				int wearCount = 0;
				if (owner != null)
				{
					for (int i = 0; i < owner.items.Count; i++)
					{
						if (owner.items[i] == null)
						{
							continue;
						}
						BaseItem wornItem = ItemResourceManager.GetItem(owner.items[i].itemName);
						if (wornItem != null && wornItem.itemDrop.isSuit && wornItem.itemDrop.suit.prefix == itemDrop.suit.prefix)
						{
							wearCount++;
						}
					}
				}
				// Reset so the first suit row anchors under the suit name.
				propertyRect = null;
				for (int i = 0; i < itemDrop.suit.properties.Count; i++)
				{
					SuitPropertyRect suitPropertyRect = UnityEngine.Object.Instantiate(suitPropertyRectPre);
					suitPropertyRect.transform.parent = base.transform;
					suitPropertyRect.transform.localScale = _v3One;
					suitPropertyRect.transform.localPosition = new Vector3(offSetX, 0f, 0f);
					PropertyType property5 = itemDrop.suit.properties[i].property;
					float value2 = itemDrop.suit.properties[i].value;
					int needCount = itemDrop.suit.properties[i].needCount;
					bool highlight = false;
					// A row is highlighted once the worn count reaches its need. Wearing 3 pieces
					// highlights rows that need 2 or 3, but not rows that need 4.
					if (wearCount >= needCount)
					{
						highlight = true;
					}
					suitPropertyRect.SetProperty(ItemInitUtil.GetShowName(property5), PropertyUtil.GetPropertyShowValue(property5, value2), needCount + string.Empty, highlight);
					if (propertyRect == null)
					{
						UIUtil.UpAndDownAlign(suitName, suitPropertyRect);
					}
					else
					{
						UIUtil.UpAndDownAlign(propertyRect, suitPropertyRect);
					}
					propertyRect = suitPropertyRect;
					height += suitPropertyRect.height;
					_tempObjs.Add(suitPropertyRect.gameObject);
				}
				// Suit effects follow the suit properties in the same chain, using the same worn
				// count for highlighting.
				for (int i = 0; i < itemDrop.suit.effectNeedCounts.Count; i++)
				{
					SuitPropertyRect suitPropertyRect2 = UnityEngine.Object.Instantiate(suitEffectRectPre);
					suitPropertyRect2.transform.parent = base.transform;
					suitPropertyRect2.transform.localScale = _v3One;
					suitPropertyRect2.transform.localPosition = new Vector3(offSetX, 0f, 0f);
					string effectName = itemDrop.suit.GetEffectName(i) + ":";
					string effectValue = itemDrop.suit.GetEffectDes(i);
					int needCount2 = itemDrop.suit.effectNeedCounts[i].needCount;
					bool highlight2 = false;
					if (wearCount >= needCount2)
					{
						highlight2 = true;
					}
					suitPropertyRect2.SetProperty(effectName, effectValue, needCount2 + string.Empty, highlight2);
					if (propertyRect == null)
					{
						UIUtil.UpAndDownAlign(suitName, suitPropertyRect2);
					}
					else
					{
						UIUtil.UpAndDownAlign(propertyRect, suitPropertyRect2);
					}
					propertyRect = suitPropertyRect2;
					height += suitPropertyRect2.height;
					_tempObjs.Add(suitPropertyRect2.gameObject);
				}
			}
			else
			{
				line3.gameObject.SetActive(false);
				suitName.gameObject.SetActive(false);
			}
		}
		else if (item is ItemGem)
		{
			line2.gameObject.SetActive(false);
			line3.gameObject.SetActive(false);
			suitName.gameObject.SetActive(false);
			ItemGem itemGem2 = (ItemGem)item;
			line1.gameObject.SetActive(true);
			UIUtil.UpAndDownAlign(requiredLevel, line1);
			PropertyRect propertyRect5 = null;
			// The order of this list sets the top-to-bottom order of the rows.
			List<ItemType> gemSlotTypes = new List<ItemType>();
			gemSlotTypes.Add(ItemType.Helmet);
			gemSlotTypes.Add(ItemType.NeckLace);
			gemSlotTypes.Add(ItemType.Clothes);
			gemSlotTypes.Add(ItemType.Weapon);
			gemSlotTypes.Add(ItemType.Shoes);
			gemSlotTypes.Add(ItemType.Jewelry);
			gemSlotTypes.Add(ItemType.Gloves);
			gemSlotTypes.Add(ItemType.OffHand);
			for (int i = 0; i < gemSlotTypes.Count; i++)
			{
				SlotPropertyRect slotPropertyRect2 = UnityEngine.Object.Instantiate(gemSlotPropertyRectPre);
				slotPropertyRect2.transform.parent = base.transform;
				slotPropertyRect2.transform.localScale = _v3One;
				slotPropertyRect2.transform.localPosition = new Vector3(offSetX, 0f, 0f);
				PropertyValuePair property6 = itemGem2.GetProperty(gemSlotTypes[i]);
				slotPropertyRect2.SetProperty(ItemInitUtil.GetShowName(property6.property), PropertyUtil.GetPropertyShowValue(property6.property, property6.value), ItemInitUtil.GetTypeIcon(gemSlotTypes[i]), false);
				if (propertyRect5 == null)
				{
					UIUtil.UpAndDownAlign(line1, slotPropertyRect2);
				}
				else
				{
					UIUtil.UpAndDownAlign(propertyRect5, slotPropertyRect2);
				}
				propertyRect5 = slotPropertyRect2;
				height += slotPropertyRect2.height;
				_tempObjs.Add(slotPropertyRect2.gameObject);
			}
		}
		else if (item is ItemPosy)
		{
			line2.gameObject.SetActive(false);
			line3.gameObject.SetActive(false);
			suitName.gameObject.SetActive(false);
			line1.gameObject.SetActive(true);
			UIUtil.UpAndDownAlign(requiredLevel, line1);
			ItemPosy itemPosy2 = (ItemPosy)item;
			PropertyRect propertyRect6 = UnityEngine.Object.Instantiate(itemRandPropertyRectPre);
			propertyRect6.transform.parent = base.transform;
			propertyRect6.transform.localScale = _v3One;
			propertyRect6.transform.localPosition = new Vector3(offSetX, 0f, 0f);
			propertyRect6.SetProperty(ItemInitUtil.GetShowName(itemPosy2.property), PropertyUtil.GetPropertyShowValue(itemPosy2.property, itemPosy2.value));
			UIUtil.UpAndDownAlign(line1, propertyRect6);
			height += propertyRect6.height;
			_tempObjs.Add(propertyRect6.gameObject);
		}
		else
		{
			line1.gameObject.SetActive(false);
			line2.gameObject.SetActive(false);
			line3.gameObject.SetActive(false);
			suitName.gameObject.SetActive(false);
		}
		// Button visibility is read at this point, so buttons changed after ShowItem returns do
		// not affect the size.
		_tempSize = _tipRt.sizeDelta;
		float padding = bottomPadding;
		// Bottom padding is dropped when bttRoot is inactive or all three buttons are hidden. For
		// example, a height of 300 with bottomPadding 40 gives 340 with a button and 300 without.
		if (!leftBtt.gameObject.activeSelf && !centerBtt.gameObject.activeSelf && !rightBtt.gameObject.activeSelf || !bttRoot.activeSelf)
		{
			padding = 0f;
		}
		_tempSize.y = height + padding;
		_tipRt.sizeDelta = _tempSize;
	}

	/// <summary>
	/// Setting this changes which item Sell acts on and what the toggle check compares against, but
	/// it does not redraw the panel.
	/// </summary>
	public ItemEntity itemEntity
	{
		get
		{
			return _item;
		}
		set
		{
			_item = value;
		}
	}

	public void Sell()
	{
		if (_item != null)
		{
			BaseItem item = ItemResourceManager.GetItem(_item.itemName);
			// Common, Fine and Great items that are not suits sell at once. Anything else asks for
			// confirmation, and OnSureSell then does the same work.
			if ((_item.GetRarity() == RarityType.Common || _item.GetRarity() == RarityType.Fine || _item.GetRarity() == RarityType.Great) && !item.isSuit)
			{
				GlobalSoundManager.instance.PlaySound(sellSound);
				// The payout is the entity's raw cost, without the costMul that ShowItem used for
				// the displayed price.
				GameManager.archive.AddGold(_item.cost);
				// The item is removed from the bag if it is there, and otherwise from the store;
				// only the matching panel refreshes its current page.
				if (GameManager.archive.bag.HasItem(_item))
				{
					GameManager.archive.bag.RemoveItem(_item);
					UIBagItemPanel.instance.UpdateCurrentPage();
				}
				else
				{
					GameManager.archive.store.RemoveItem(_item);
					MainUIStorePanel.instance.UpdateCurrentPage();
				}
				Hide();
			}
			else
			{
				UIComfirmPanel.ShowMsg(LanguageUtil.GetUIValue(sellTipKey), OnSureSell);
			}
		}
	}

	/// <summary>
	/// Called by the confirm dialog. A false answer does nothing and leaves the panel open.
	/// </summary>
	private void OnSureSell(bool sure)
	{
		if (sure)
		{
			GlobalSoundManager.instance.PlaySound(sellSound);
			GameManager.archive.AddGold(_item.cost);
			if (GameManager.archive.bag.HasItem(_item))
			{
				GameManager.archive.bag.RemoveItem(_item);
				UIBagItemPanel.instance.UpdateCurrentPage();
			}
			else
			{
				GameManager.archive.store.RemoveItem(_item);
				MainUIStorePanel.instance.UpdateCurrentPage();
			}
			Hide();
		}
	}

	/// <summary>
	/// Reads activeSelf, so it can report true while a parent is inactive. ShowItem's toggle check
	/// uses activeInHierarchy instead.
	/// </summary>
	public bool IsShow
	{
		get
		{
			return base.gameObject.activeSelf;
		}
	}
}
