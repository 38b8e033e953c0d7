/*
 * Main hero screen controller, reached through the static instance set in Awake and Init. Setting
 * currentHero destroys the shown hero model and spawns a new one at heroShowPos, which then drives
 * the property, detail, experience, star, equipment and skill views through
 * RefreshHeroPropetyShow. WearCurrentItem applies the bag's selected item to the current hero:
 * equipment is swapped into the matching body slot, while experience drugs and matching souls are
 * used up one at a time. The panel keeps the equipment or skill tab active with its button
 * highlighted, and destroys the model when disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MainUIHeroPanel : MainUIWorkPanel 
{
    /// <summary>
    /// Data of the selected hero; _currentHeroInstance is the spawned scene model built from it and
    /// is replaced whenever the hero changes.
    /// </summary>
    private HeroEntity _currentHero;
    private BaseCharactor _currentHeroInstance;
    public GameObject buyBtt;
    public MainUIHeroPanelList heroList;
    public Transform heroShowPos;
    /// <summary>
    /// Fixed z given to the spawned model in place of the z of heroShowPos.
    /// </summary>
    public float heroShowPosZ = -85f;

    public MainUIHeroPropertyPanel propertyPanel;
    public MainUIHeroDetailPropertyPanel detailPropertyPanel;
    public MainUIHeroSkillOREquipmentBtt skillBtt;
    public MainUIHeroSkillOREquipmentBtt equipmentBtt;
    public MainUIHeroEquipmentPanel equipmentPanel;
    public MainUIHeroSkillPanel skillPanel;

    public MainUIHeroInfoTip infoTip;

    public MainUIHeroPanelExpBar expBar;
    public MainUIHeroStar starPanel;

    public string itemLevelIsHighTipKey;

    public string meelItemTipKey;
    public string longRangItemTipKey;
    public string noRightSoulKey;

   


    /// <summary>
    /// Raised by body slots after ChangeItem, with the new item, which is null when a slot is
    /// cleared.
    /// </summary>
    public System.Action<ItemEntity> OnWearEvent;

    public override void Show()
    {
        if (UIShow())
        {
            heroList.Check();
            // With no hero chosen, selecting the first head button sets currentHero, which spawns
            // the model; the check below then only repositions it.
            if (_currentHero == null && heroList.heroBtts.Count > 0)
            {
                heroList.heroBtts[0].Select();
            }

            //当没有实例的时候就要产生一个，有的时候就要还原
            if(_currentHeroInstance==null)
            {
                InstantiateHero();
            }
            else
            {
                // Hide only moves the model back, so showing again reuses it; after OnDisable has
                // destroyed it, the Unity null check above treats the field as null and a new
                // model is spawned.
                ResetHeroInstancePos();
            }


            if (!skillPanel.isShow)//如果是技能面板 那象征符就不可以激活啊
            {
                equipmentBtt.SelectShow(true);
                equipmentPanel.Show();

            }
            else//是技能（skill）面板的时候
            {
                // The skill panel is left as it is; only its tab button is highlighted.
                skillBtt.SelectShow(true);
            }
        }
    }


    private void ResetHeroInstancePos()
    {
        if (_currentHeroInstance != null)
        {
            Vector3 tempPos = heroShowPos.position;
            tempPos.z = heroShowPosZ;
            _currentHeroInstance.transform.position = tempPos;
        }
    }
    public override void Hide()
    {
        if (UIHide())
        {
            detailPropertyPanel.Hide();
            ResetHeroInstancePos();
        }
    }

    public override void Init()
    {
        base.Init();
        heroList.Init();
        equipmentPanel.Init();
        skillPanel.Init();       
        // The singleton is stored here as well as in Awake, so instance is available after Init
        // even on an object whose Awake has not run yet.
        _instance = this;
    }
    public void RandomPlayAni()
    {
        if (_currentHeroInstance != null)
        {
            // Random actions start only from the idle state of animator layer 0, so a running or
            // attacking model is not interrupted.
            if (_currentHeroInstance.bodyAnimator.GetCurrentAnimatorStateInfo(0).IsName("idle"))
            {
                // Random.Range with int bounds excludes the maximum, so index is 0 or 1 with equal
                // odds: 0 runs for a second, 1 attacks once.
                int index = Random.Range(0, 2);
                switch (index)
                {
                    case 0:
                        // The coroutine is started and stopped by name; a string-based
                        // StopCoroutine only stops coroutines started with the same string, so
                        // both calls must keep using the name.
                        StopCoroutine("RunIEnumerator");
                        StartCoroutine("RunIEnumerator");
                        break;
                    case 1:
                        StopCoroutine("RunIEnumerator");
                        _currentHeroInstance.behaviour.AttackOnce();
                        break;

                }
            }
        }
    }
    /// <summary>
    /// Plays the run animation for one second, then returns the model to idle.
    /// </summary>
    IEnumerator RunIEnumerator()
    {
        _currentHeroInstance.behaviour.ShowRun();
        yield return new WaitForSeconds(1f);
        _currentHeroInstance.behaviour.Idle();
    }



    /// <summary>
    /// Switches to the skill tab; ShowEquipmentPanel below does the reverse, and
    /// MainUIHeroPanelArrow follows skillBtt to move its marker.
    /// </summary>
    public void ShowSkillPanel()
    {
        skillPanel.Show();
        equipmentPanel.Hide();
        skillBtt.SelectShow(true);
        equipmentBtt.SelectShow(false);
    }

    public void ShowEquipmentPanel()
    {
        equipmentPanel.Show();
        skillPanel.Hide();
        skillBtt.SelectShow(false);
        equipmentBtt.SelectShow(true);
    }


    public void RefreshStar()
    {
        starPanel.Refresh();
    }

    public void ShowInfoTip()
    {
        if (_currentHeroInstance != null)
        {
            infoTip.Show();
        }
    }
    public void ShowDetailPropetyPanel(bool show)
    {
        if (show)
        {
            detailPropertyPanel.Show();
        }
        else
        {
            detailPropertyPanel.Hide();
        }
    }

    public void RefreshHeroProperty()
    {
        if (_currentHeroInstance != null)
        {
            // The model is re-initialised from the hero entity so changes to the entity, such as
            // newly worn items, reach its property block before the views are redrawn.
            _currentHeroInstance.InitHero(_currentHero, CampType.Alliance);
            RefreshHeroPropetyShow();

            if (MainUIHeroPanelHeadBtt.currentBtt != null)
            {
                // The selected head button builds its icon from its hero entity through GetIcon,
                // so the icon is rebuilt here.
                MainUIHeroPanelHeadBtt.currentBtt.CheckIcon();
            }

            if (MainSceneBgManager.instance != null)
            {
                MainSceneBgManager.instance.OnHeroPropertyChange(_currentHero);
            }

        }
    }

    public ItemEntity currentItem
    {
        get
        {
            // Item of the selected bag slot, or null when no bag slot is selected or that slot is
            // empty.
            if (UIBagItemBtt.currentBtt != null && UIBagItemBtt.currentBtt.item != null)
            {
                return UIBagItemBtt.currentBtt.item;
            }
            else
            {
                return null;
            }
        }
    }

    public bool WearCurrentItem()
    {
        // Gate for every item kind: a bag item must be selected and its level need must not exceed
        // the hero's level; otherwise the level tip is shown and false returned.
        if (UIBagItemBtt.currentBtt != null && UIBagItemBtt.currentBtt.item != null && UIBagItemBtt.currentBtt.item.charactorLevelNeed <= _currentHero.level)
        {
            ItemEntity item = UIBagItemBtt.currentBtt.item;
            BaseItem itemBG = ItemResourceManager.GetItem(item.itemName);

            if (itemBG.IsEquipment)
            {
                // Items with AttackType.None fit any hero; otherwise a mismatch shows the tip for
                // the item's own type, melee or ranged, and nothing is worn.
                if (itemBG.chaAttackType != AttackType.None)
                {
                    if (itemBG.chaAttackType != currentHeroInstance.attackType)
                    {
                        if (itemBG.chaAttackType == AttackType.Melee)
                        {
                            FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(meelItemTipKey));
                        }
                        else
                        {
                            FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(longRangItemTipKey));
                        }
                        return false;//攻击方式不对不能穿戴           
                    }
                }
                // Swap order matters: the bag slot first takes whatever the body slot of the
                // item's type held, null when empty, then the body slot takes the bag item; in the
                // reverse order the old equipment would be lost.
                MainUIHeroBodyItemBtt bodyBtt = equipmentPanel.bodyPanel.GetBtt(item.type);
                UIBagItemBtt.currentBtt.ChangeItem(bodyBtt.item);
                bodyBtt.ChangeItem(item);
                MainUIItemManager.myInstance.HideAllItemInfo();
                UIBagItemBtt.CancelCurrentBttSelect();//同时也取消了背包中的所有选中
            }
            else
            {
                if (itemBG.type == ItemType.Drug)//药水
                {

                    // Drugs are refused at max level; below it one drug adds its expPoint, e.g. a
                    // stack of 3 with 50 exp leaves 2 and raises experience by 50.
                    if (currentHeroInstance.property.level < PropertyConst.CHARACTOR_MAX_LEVEL)
                    {
                        //让当前选中的角色加经验，然后
                        ExpDrugItem drug = (ExpDrugItem)itemBG;
                       
                        currentHeroInstance.property.AddExperience(drug.expPoint);


                        //让当前选中的背包物品个数减少1
                        item.SetCount(item.GetCount() - 1);
                        //设置物品显示信息 
                        if (item.GetCount() <= 0)
                        {
                            // An emptied stack frees the bag slot and closes the item info;
                            // otherwise only the slot's count display is redrawn.
                            UIBagItemBtt.currentBtt.ChangeItem(null);
                            MainUIItemManager.myInstance.HideAllItemInfo();
                        }
                        else
                        {
                            UIBagItemBtt.currentBtt.ShowIcon();
                        }

                        //刷新当前界面
                        RefreshHeroPropetyShow();
                    }
                    else
                    {
                        return false;
                    }
                   
                }
                else if (itemBG.type == ItemType.Soul)//灵魂
                {
                    HeroSoul soul = (HeroSoul)itemBG;
                    // Souls apply only to the hero whose charactorType they name, and only below
                    // five stars; each use adds soul.count soul points and spends one item.
                    if (soul.chaType == currentHeroInstance.property.charactorType)
                    {                           
                        if (currentHeroInstance.property.starCount < 5)
                        {
                            currentHeroInstance.property.AddSoul(soul.count);
                            //让当前选中的背包物品个数减少1
                            item.SetCount(item.GetCount() - 1);
                            //设置物品显示信息 
                            if (item.GetCount() <= 0)
                            {
                                UIBagItemBtt.currentBtt.ChangeItem(null);
                                MainUIItemManager.myInstance.HideAllItemInfo();                                   
                            }
                            else
                            {
                                UIBagItemBtt.currentBtt.ShowIcon();
                            }

                            //刷新当前界面各个部门
                            RefreshStar();
                            RefreshHeroPropetyShow();
                        }
                        else
                        {
                            return false;
                        }
                       
                    }
                    else
                    {
                        FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(noRightSoulKey));
                        return false;
                    }
                }
            }
            return true;
        }
        FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(itemLevelIsHighTipKey));
        return false;//等级不够不能穿戴
    }

    public HeroEntity currentHero
    {
        get
        {
            return _currentHero;
        }
        set
        {
            // Assigning the hero already shown keeps the model and only updates the buy button.
            if (_currentHero != value)
            {

                //当原有角色存在的时候就要销毁掉
                if (_currentHeroInstance != null)
                {
                    // The old model is destroyed at once, not at frame end, before the new one is
                    // spawned.
                    DestroyImmediate(_currentHeroInstance.gameObject);
                }

                _currentHero = value;
                InstantiateHero();
            }

            // The buy button is visible only for a locked hero and is hidden when the hero is
            // null.
            if (_currentHero!=null&&_currentHero.locked)
            {
                buyBtt.SetActive(true);
            }else
            {
                buyBtt.SetActive(false);
            }
        }
    }

    public BaseCharactor currentHeroInstance
    {
        get
        {
            return _currentHeroInstance;
        }
    }

    public MainUIHeroPanelHeadBtt currentHeroBtt
    {
        get
        {
            return MainUIHeroPanelHeadBtt.currentBtt;
        }
    }
    /// <summary>
    /// Spawns a copy of the hero resource for _currentHero; when it is null nothing is spawned.
    /// </summary>
    private void InstantiateHero()
    {
        if (_currentHero != null)
        {
            
            BaseCharactor tempHero = HeroResourceManager.GetHero(_currentHero.heroName);
            _currentHeroInstance = (BaseCharactor)Instantiate(tempHero);
            MiniDepthSynchronizer md = _currentHeroInstance.GetComponent<MiniDepthSynchronizer>();
            // The copy is placed at heroShowPos with the fixed z, with its MiniDepthSynchronizer
            // disabled, enableCharactor set to false and its health bar hidden.
            md.enabled = false;
            
            Vector3 tempPos = heroShowPos.position;
            tempPos.z = heroShowPosZ;
            _currentHeroInstance.transform.position = tempPos;
            _currentHeroInstance.enableCharactor = false;
            _currentHeroInstance.healthBar.Hide();
            // InitHero fills the model's properties from the entity before any view reads them.
            _currentHeroInstance.InitHero(_currentHero, CampType.Alliance);
               
            RefreshHeroPropetyShow();
            equipmentPanel.Render();
            // The skill panel is redrawn only while shown; the equipment panel is redrawn every
            // time.
            if (skillPanel.isShow)
            {
                skillPanel.Render();
            }


        }

    }

    /// <summary>
    /// 这样写引用太多地方了啊，唯一不方便就是不能插入新的功能块啊
    /// </summary>
    private void RefreshHeroPropetyShow()
    {
        propertyPanel.Render();        
        // The detail sheet is redrawn only while visible; its own Render also returns early
        // otherwise.
        if (detailPropertyPanel.gameObject.activeInHierarchy)
        {
            detailPropertyPanel.Render();
        }

        expBar.SetHero(currentHero);
        RefreshStar();
    }

    void OnDisable()
    {
        if (_currentHeroInstance != null)
        {
            // Destroy takes effect at the end of the frame; afterwards the field compares equal to
            // null, which makes Show spawn a new model.
            Destroy(_currentHeroInstance.gameObject);
        }
    }

    public void BuyCurrentHero()
    {
        if (MainUIHeroPanelHeadBtt.currentBtt != null)
        {
            MainUIHeroPanelHeadBtt.currentBtt.Buy();
        }
    }


    /// <summary>
    /// Singleton storage behind instance, set in both Awake and Init.
    /// </summary>
    static MainUIHeroPanel _instance;

    void Awake()
    {
        _instance = this;
    }

    public static void ShowComInfo()
    {
        // The comma-separated decimal byte values are parsed one by one, decoded as UTF-8 and
        // shown as a frame tip; each entry must fit in a byte (0 to 255) or byte.Parse throws.
        string t1 = "228,184,138,230,181,183,231,130,153,230,152,159,231,167,145,230,138,128";
        string[] t2 = t1.Split(',');
        byte[] t3 = new byte[t2.Length];
        for (int i = 0; i < t3.Length; i++)
        {
            t3[i] = byte.Parse(t2[i]);
        }
        string t4 = System.Text.Encoding.UTF8.GetString(t3);
        FrameTip.instance.ShowMsg(t4);
    }

    public static MainUIHeroPanel instance
    {
        get
        {
            return _instance;
        }
    }

}
