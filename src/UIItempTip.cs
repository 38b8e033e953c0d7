/*
 * Builds and sizes an item detail tooltip. The full ShowItem overload looks up the item's config
 * and fills type, attack type, name, cost, description and required level. For equipment it then
 * stacks innate, random, gem and suit rows under each other with UIUtil.UpAndDownAlign, tracking
 * every cloned row so the next call can destroy it. A running height sums each visible part and
 * finally sets the panel height. With autoHide on, showing the same item again closes the tip, and
 * a mouse release outside it closes it too.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIItempTip : MonoBehaviour {

	public Text itemType;
	public Text attackTpe;
	/// <summary>
	/// The high color is used only when the hero panel is shown and its current hero's level is
	/// below the item's requirement.
	/// </summary>
	public Color requireLevelNormalColor = Color.white;
	public Color requireLevelHighColor = Color.red;
	public Text itemName;
	public Text cost;
	//消耗图标 - 金币
	public Image costGoldIcon;
	//消耗图标 - 钻石
	public Image costDimaondIcon;
	public Text description;
	public PropertyRect requiredLevel;
	public RectTransform line1;
	public RectTransform line2;
	public RectTransform line3;
	public PropertyRect itemInnatePropertyRectPre;
	public PropertyRect itemRandPropertyRectPre;
	public PropertyRect itemEffectRectPre;
	public Text suitName;
	public SuitPropertyRect suitPropertyRectPre;
	public SuitPropertyRect suitEffectRectPre;
	public float topPadding;
	public float bottomPadding;

	public bool autoHide;

	/** 出售确认对话框  */
	public string sellTip = "您确定出售？";
	public SoundData sellSound;
	private float _nameHeight;
	private float _lineHeight;
	private string _orgSuitTip;
	private RectTransform _deRt;
	private RectTransform _tipRt;
	private RectTransform _suitNameRt;
	private Vector2 _tempSize;
	/// <summary>
	/// Reused to reset every cloned row to unit scale after it is reparented.
	/// </summary>
	private Vector3 _v3One = new Vector3(1f, 1f, 1f);
	private ItemEntity _item;
	//标记是否刚刚显示装备详细，如果是，则不让它自动隐藏。
	private bool _new;
	/// <summary>
	/// Rows cloned during the last ShowItem; they are destroyed and the list cleared at the start
	/// of the next call.
	/// </summary>
	private List<GameObject> _tempObjs = new List<GameObject>();

	/// <summary>
	/// Invoked by Ok. Every ShowItem call replaces it, setting null from the overloads that take no
	/// callback.
	/// </summary>
	private Action<bool> OnOKEvent;


	public void Hide() {
		gameObject.SetActive(false);
	}

	/**
	 * 更新
	 */
	void LateUpdate () {
		// The release that follows opening the tip only clears _new; later releases outside this
		// object hide it.
		if(autoHide && Input.GetMouseButtonUp(0)) {
			if(_new) {
				_new = false;
			} else if(!UITools.IsPointOverGameobject(gameObject)) {
				gameObject.SetActive(false);
			}
		}
	}


	/// <summary>
	/// The shorter overloads fill in defaults: no owner, a cost multiplier of 1, gold pricing and
	/// no callback.
	/// </summary>
	public void ShowItem(ItemEntity itemEntity) {
		ShowItem(itemEntity, null, 1f);
	}


	public void ShowItem(ItemEntity itemEntity, Action<bool> OnOk) {
		ShowItem(itemEntity, null, 1f, false, OnOk);
	}


	public void ShowItem(ItemEntity itemEntity, HeroEntity owner) {
		ShowItem(itemEntity, owner, 1f) ;
	}


	public void ShowItem(ItemEntity itemEntity, HeroEntity owner, float costMul) {
		ShowItem(itemEntity, owner, costMul, false, null);
	}

	public void ShowItem(ItemEntity itemEntity, HeroEntity owner, float costMul, Action<bool> OnOk) {
		ShowItem(itemEntity, owner, costMul, false, OnOk);
	}
	public void ShowItem(ItemEntity itemEntity, HeroEntity owner, float costMul, bool useDiamond) {
		ShowItem(itemEntity, owner, costMul, useDiamond, null);
	}


	//显示物品详细信息
	public void ShowItem(ItemEntity itemEntity, HeroEntity owner, float costMul, bool useDiamond, Action<bool> OnOk) {
		// The callback is stored before the toggle check, so even a call that closes the tip
		// replaces it.
		OnOKEvent = OnOk;
		if(autoHide && gameObject.activeInHierarchy && _item == itemEntity) {
			gameObject.SetActive(false);
			return;
		}
		_new = true;
		this._item = itemEntity ;
		gameObject.SetActive(true);
		_deRt = description.GetComponent<RectTransform>();
		_tipRt = GetComponent<RectTransform>();
		_suitNameRt = suitName.GetComponent<RectTransform>();
		_nameHeight = itemName.GetComponent<RectTransform>().sizeDelta.y;
		_lineHeight = line1.sizeDelta.y;
		// The suit label's starting text is captured once and later appended after each suit's
		// prefix, so it must hold that template text before the first call.
		if(_orgSuitTip == null) {
			_orgSuitTip = suitName.text;
		}
		//删除之前的属性面板
		for(int i = 0; i < _tempObjs.Count; i++) {
			Destroy(_tempObjs[i]);
		}
		_tempObjs.Clear();


		float height = _nameHeight + _lineHeight * 2 + topPadding;

		BaseItem item = ItemResourceManager.GetItem(itemEntity.itemName);

		//设置物品类型（首饰、头饰、披风等）
		itemType.text = ItemInitUtil.GetTypeShowName(item.type) ;


		//设置攻击类型（物理、魔法、敏捷、恢复等）
		attackTpe.text = ItemInitUtil.GetAttackTypeShowName(item.chaAttackType) ;

		//如果英雄面板未显示或物品没有攻击类型，则显示为正确的颜色
		if(MainUIHeroPanel.instance == null || !MainUIHeroPanel.instance.gameObject.activeSelf || item.chaAttackType == AttackType.None) {
			attackTpe.color = ItemInitUtil.initSet.attackTypeRightColor;
		} else {
			// The error color shows when the panel is visible and either there is no hero instance
			// or its attack type differs from the item's.
			BaseCharactor instane = MainUIHeroPanel.instance.currentHeroInstance;
			if(instane != null && instane.attackType == item.chaAttackType) {
				attackTpe.color = ItemInitUtil.initSet.attackTypeRightColor;
			} else {
				attackTpe.color = ItemInitUtil.initSet.attackTypeErrorColor;
			}
		}


		//设置物品名称
		ItemDrop drop = item.itemDrop;
		string showName = string.Empty;
		string desStr = string.Empty;
		// Suit equipment shows the suit prefix plus alias in the suit color. Legend equipment
		// shows only the Legend prefix, with no alias. Other equipment shows the rarity prefix
		// plus alias.
		if(item.IsEquipment) {
			if(drop.isSuit) {
				showName = drop.suit.GetPrefix() + " " + item.GetAlias();
				itemName.color = RarityTypeUtil.GetSuitColor() ;
				desStr = drop.GetSuitDes();
			} else {
				if(itemEntity.GetRarity() == RarityType.Legend) {
					showName = drop.GetPrefix(RarityType.Legend) ;
				} else {
					showName = drop.GetPrefix(itemEntity.GetRarity()) + " " + item.GetAlias();
				}
				itemName.color = RarityTypeUtil.GetColor(itemEntity.GetRarity()) ;
				desStr = drop.GetRarityDes(itemEntity.GetRarity());
			}
		} else {
			itemName.color = RarityTypeUtil.GetColor(itemEntity.GetRarity()) ;

			desStr = item.GetDescription();
			string prefix = item.GetPrefix();
			if(prefix != string.Empty) {
				showName = prefix + " " + item.alias ;
			} else {
				showName = item.alias;
			}

		}
		itemName.text = showName;



		//设置消耗
		if(item.IsEquipment) {
			// Equipment is priced by the entity's own cost, while other items use the config cost
			// times the stack count; both are scaled by costMul and truncated to int.
			if(useDiamond) {
				costGoldIcon.gameObject.SetActive(false);
				costDimaondIcon.gameObject.SetActive(true);
				int costGold = (int)(itemEntity.cost * costMul);
				// The diamond price rounds gold divided by the ratio upward; for example, 250 gold
				// at a ratio of 100 shows 3 diamonds.
				int costDiamond = Mathf.CeilToInt((float)costGold / (float)GameInitConfigUtil.config.goldDimaondRatio) ;
				cost.text = costDiamond + string.Empty;
			} else {
				costGoldIcon.gameObject.SetActive(true);
				costDimaondIcon.gameObject.SetActive(false);
				cost.text = (int)(itemEntity.cost * costMul) + string.Empty;
			}
		} else {
			if(useDiamond) {
				costGoldIcon.gameObject.SetActive(false);
				costDimaondIcon.gameObject.SetActive(true);
				int costGold = (int)(item.cost * _item.GetCount() * costMul);
				cost.text = Mathf.CeilToInt((float)costGold / (float)GameInitConfigUtil.config.goldDimaondRatio) + string.Empty;
			} else {
				costGoldIcon.gameObject.SetActive(true);
				costDimaondIcon.gameObject.SetActive(false);
				cost.text = (int)(item.cost * _item.GetCount() * costMul) + string.Empty;
			}
		}


		//处理描述
		if(desStr == null || desStr.Trim() == string.Empty) {
			//如果没有描述则隐藏描述部分
			description.gameObject.SetActive(false);
		} else {
			description.gameObject.SetActive(true);
			description.text = desStr;
			// The description rect is resized to the text's preferred height so the rows aligned
			// below start after its last line, and that height is added to the total.
			float dh = description.preferredHeight;
			Vector2 v2 = new Vector2(_deRt.sizeDelta.x, dh);
			_deRt.sizeDelta = v2;
			height += dh;
		}

		//计算所需等级部分
		requiredLevel.SetProperty(itemEntity.charactorLevelNeed + string.Empty);
		// The level is checked only against the hero in a shown hero panel; when the panel is
		// hidden the row uses the normal color.
		if(MainUIHeroPanel.instance != null && MainUIHeroPanel.instance.isShow) {
			if(MainUIHeroPanel.instance.currentHero.level >= item.charactorLevelNeed) {
				requiredLevel.propertyLable.color = requireLevelNormalColor;
				requiredLevel.propertyValue.color = requireLevelNormalColor;
			} else {
				requiredLevel.propertyLable.color = requireLevelHighColor;
				requiredLevel.propertyValue.color = requireLevelHighColor;
			}
		} else {
			requiredLevel.propertyLable.color = requireLevelNormalColor;
			requiredLevel.propertyValue.color = requireLevelNormalColor;
		}

		//物品类型，物品名称，描述，所需等级四部份之间的间隔
		if(description.gameObject.activeSelf) {
			UIUtil.UpAndDownAlign(description, requiredLevel);
		} else {
			UIUtil.UpAndDownAlign(itemName, requiredLevel);
		}


		if(item.IsEquipment) {
			line1.gameObject.SetActive(true);
			UIUtil.UpAndDownAlign(requiredLevel, line1);



			//装备属性信息
			PropertyRect upPvp = null;
			//根据星级增加属性
			float mul = ItemInitUtil.initSet.GetStarPropertyAdditionMul(itemEntity.starCount) + 1f;
			List<PropertyValuePair>	innateProperites = itemEntity.GetInnatePropertites() ;
			if(innateProperites != null) {
				for(int i = 0; i < innateProperites.Count; i++) {
					// Each row is cloned, parented to the tip, set to unit scale and z 0, then
					// chained under the previous row, or under line1 if it is the first.
					PropertyRect pvp = Instantiate(itemInnatePropertyRectPre);
					pvp.transform.SetParent(transform);
					pvp.transform.localScale = _v3One;
					Vector3 localPos = pvp.transform.localPosition;
					localPos.z = 0f;
					pvp.transform.localPosition = localPos;
					PropertyType property = innateProperites[i].property;
					float value = innateProperites[i].value * mul;
					pvp.SetProperty(ItemInitUtil.GetShowName(property), PropertyUtil.GetPropertyShowValue(property, value));

					if(upPvp == null) {
						UIUtil.UpAndDownAlign(line1, pvp);
					} else {
						UIUtil.UpAndDownAlign(upPvp, pvp);
					}
					upPvp = pvp;
					height += pvp.height;
					_tempObjs.Add(pvp.gameObject);
				}
			}


			// Random rows continue the same chain, so they follow the innate rows with no
			// separator between them.
			List<PropertyValuePair> rands = itemEntity.GetRandProperties() ;
			if(rands != null) {
				for(int i = 0; i < rands.Count; i++) {
					PropertyRect pvp = Instantiate(itemRandPropertyRectPre);
					pvp.transform.SetParent(transform);
					pvp.transform.localScale = _v3One;
					Vector3 localPos = pvp.transform.localPosition;
					localPos.z = 0f;
					pvp.transform.localPosition = localPos;
					PropertyType property = rands[i].property;
					float value = rands[i].value * mul;
					pvp.SetProperty(ItemInitUtil.GetShowName(property), PropertyUtil.GetPropertyShowValue(property, value));
					if(upPvp == null) {
						UIUtil.UpAndDownAlign(line1, pvp);
					} else {
						UIUtil.UpAndDownAlign(upPvp, pvp);
					}
					upPvp = pvp;
					height += pvp.height;
					_tempObjs.Add(pvp.gameObject);
				}
			}

			//宝石属性
			Effect[] gemEffects = item.GetComponents<Effect>();
			if(gemEffects != null && gemEffects.Length > 0) {

				if(upPvp != null) {
					UIUtil.UpAndDownAlign(upPvp, line2);
				}

				line2.gameObject.SetActive(true);
				upPvp = null;
				for(int i = 0; i < gemEffects.Length; i++) {
					PropertyRect pvp = Instantiate(itemEffectRectPre);
					pvp.transform.SetParent(transform);
					pvp.transform.localScale = _v3One;
					Vector3 localPos = pvp.transform.localPosition;
					localPos.z = 0f;
					pvp.transform.localPosition = localPos;
					string gemDes = item.GetEffectDes(i);
					string gemName = item.GetEffectAlias(i);
					if(gemDes != null) {
						pvp.SetProperty(gemName + ":", gemDes);
						if(upPvp == null) {
							UIUtil.UpAndDownAlign(line2, pvp);
						} else {
							UIUtil.UpAndDownAlign(upPvp, pvp);
						}
						upPvp = pvp;
						// Each effect row adds 25 units on top of its own height.
						height += pvp.height + 25.0f;
						_tempObjs.Add(pvp.gameObject);
					}
				}
			} else {
				line2.gameObject.SetActive(false);
			}

			//套装属性
			if(drop.isSuit && drop.suit != null) {
				suitName.gameObject.SetActive(true);
				if(upPvp != null) {
					line3.gameObject.SetActive(true);
					UIUtil.UpAndDownAlign(upPvp, line3);
					UIUtil.UpAndDownAlign(line3, suitName);
				} else if(line2.gameObject.activeInHierarchy) {
					UIUtil.UpAndDownAlign(line2, suitName);

				} else {
					UIUtil.UpAndDownAlign(line1, suitName);
				}

				height += _suitNameRt.sizeDelta.y + 2.6f;
				suitName.text = drop.suit.prefix + _orgSuitTip;

				//计算已经穿戴的相同套装的装备数量
				int wearCount = 0;
				if(owner != null) {
					for(int i = 0; i < owner.items.Count; i++) {
						if(owner.items[i] != null) {
							BaseItem wearItem = ItemResourceManager.GetItem(owner.items[i].itemName) ;
							if(wearItem != null && wearItem.itemDrop.isSuit && wearItem.itemDrop.suit.prefix == drop.suit.prefix) {
								wearCount ++;
							}
						}
					}
				}


				//套装属性
				upPvp = null;
				for(int i = 0; i < drop.suit.properties.Count; i++) {
					SuitPropertyRect pvp = Instantiate(suitPropertyRectPre);
					pvp.transform.SetParent(transform);
					pvp.transform.localScale = _v3One;
					Vector3 localPos = pvp.transform.localPosition;
					localPos.z = 0f;
					pvp.transform.localPosition = localPos;
					PropertyType property = drop.suit.properties[i].property;
					float value = drop.suit.properties[i].value;
					int needCount = drop.suit.properties[i].needCount;
					bool active = false;
					// A bonus is active once wearCount reaches needCount; for example, 3 worn
					// pieces activate the 2- and 3-piece bonuses but not the 4-piece one.
					if(wearCount >= needCount) {
						active = true;
					}
					pvp.SetProperty(ItemInitUtil.GetShowName(property), PropertyUtil.GetPropertyShowValue(property, value), needCount + string.Empty, active);
					if(upPvp == null) {
						UIUtil.UpAndDownAlign(suitName, pvp);
					} else {
						UIUtil.UpAndDownAlign(upPvp, pvp);
					}
					upPvp = pvp;
					height += pvp.height;
					_tempObjs.Add(pvp.gameObject);
				}

				//套装光环
				for(int i = 0; i < drop.suit.effectNeedCounts.Count; i++) {
					SuitPropertyRect pvp = Instantiate(suitEffectRectPre);
					pvp.transform.SetParent(transform);
					pvp.transform.localScale = _v3One;
					Vector3 localPos = pvp.transform.localPosition;
					localPos.z = 0f;
					pvp.transform.localPosition = localPos;
					string itemName = drop.suit.GetEffectName(i) + ":" ;
					string itemValue = drop.suit.GetEffectDes(i);
					int needCount = drop.suit.effectNeedCounts[i].needCount;
					bool active = false;
					if(wearCount >= needCount) {
						active = true;
					}
					pvp.SetProperty(itemName, itemValue, needCount + string.Empty, active);

					if(upPvp == null) {
						UIUtil.UpAndDownAlign(suitName, pvp);
					} else {
						UIUtil.UpAndDownAlign(upPvp, pvp);
					}
					upPvp = pvp;
					height += pvp.height;
					_tempObjs.Add(pvp.gameObject);
				}
			} else {
				line3.gameObject.SetActive(false);
				suitName.gameObject.SetActive(false);
			}
		} else {
			line1.gameObject.SetActive(false);
			line2.gameObject.SetActive(false);
			line3.gameObject.SetActive(false);
			suitName.gameObject.SetActive(false);
		}


		// Only the y size is replaced with the summed height plus bottom padding; the width keeps
		// its current value.
		_tempSize = _tipRt.sizeDelta;
		_tempSize.y = height + bottomPadding;
		_tipRt.sizeDelta = _tempSize;
	}

	public ItemEntity itemEntity {
		get {
			return _item;
		}
	}

	/// <summary>
	/// Common, Fine and Great non-suit items sell at once for the entity's cost; any other item
	/// opens a confirmation first.
	/// </summary>
	public void Sell() {
		if(_item != null) {
			BaseItem configItem = ItemResourceManager.GetItem(_item.itemName) ;
			if(_item.GetRarity() == RarityType.Common || _item.GetRarity() == RarityType.Fine || _item.GetRarity() == RarityType.Great) {
				if(!configItem.isSuit) {
					GlobalSoundManager.instance.PlaySound(sellSound);
					GameManager.archive.AddGold(_item.cost) ;
					GameManager.archive.bag.RemoveItem(_item);
					UIBagItemPanel.UpdateBag();
					Hide();
					return;
				}
			}

			UIComfirmPanel.ShowMsg(sellTip, OnSureSell);

		}
	}

	/// <summary>
	/// A confirmed sale runs the same steps as a direct sale: sound, gold, removal from the bag,
	/// bag refresh and hide. A cancel changes nothing.
	/// </summary>
	private void OnSureSell(bool sure) {
		if(sure) {
			GlobalSoundManager.instance.PlaySound(sellSound);
			GameManager.archive.AddGold(_item.cost) ;
			GameManager.archive.bag.RemoveItem(_item);
			UIBagItemPanel.UpdateBag();
			Hide();
		}
	}

	/// <summary>
	/// Replaces the callback without redrawing; the next ShowItem call replaces it again.
	/// </summary>
	public void SetOnOkEvent(Action<bool> OnOK) {
		OnOKEvent = OnOK;
	}

	//确认回调
	public void Ok(bool value) {
		if(OnOKEvent != null) {
			OnOKEvent(value);
		}
	}
}
