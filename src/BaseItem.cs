/*
 * Holds a concrete item on a game object: its stored data, the property bonus it grants and the
 * effect components that act on hurt data. Awake, Show and Hide all run InitProperty, whose _initP
 * guard makes the component lookups happen once. Init copies values from an ItemEntity and, for
 * equipment, rebuilds _property right away, while Start rebuilds it too and adds an ItemFlash when
 * no item manager owns the item. Setting itemManager binds each effect to the manager's cha.
 * WrapHurtData runs the IncreaseData hook and then hands the data to every enabled effect.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 所有道具基类
/// </summary>
[AddComponentMenu("Mini/Item/BaseItem")]
public class BaseItem : ABaseItem
{
    /// <summary>
    /// 装备掉落
    /// </summary>
    private ItemDrop _itemDrop = null;

    /// <summary>
    /// 道具管理器，如果添加到箱子中，就会不为space
    /// </summary>
    private CharactorItemManager _itemManager = null;



    /// <summary>
    /// 道具类型
    /// </summary>
    public ItemType type;

    /// <summary>
    /// item数量
    /// </summary>
    public int count = 1;

    /// <summary>
    /// 攻击类
    /// </summary>
    public AttackType chaAttackType = AttackType.None;

    

    /// <summary>
    /// 星星个数
    /// </summary>
    public int starCount;

    /// <summary>
    /// 是否为符文之语
    /// </summary>
    [Header("是否为符文之语")]
    public bool posyEquipment;

    /// <summary>
    /// 先天属性
    /// </summary>
    public List<PropertyValuePair> innateProperties;

    /// <summary>
    /// 随机属性
    /// </summary>
    public List<PropertyValuePair> randProperties;

    /// <summary>
    /// 是否为套装
    /// </summary>
    public bool isSuit;

    /// <summary>
    /// 套装介绍
    /// </summary>
    [Tooltip("只有当为套装时才会有该属性")]
    public SuitItem suit;

    /// <summary>
    /// 是否锁定
    /// </summary>
    [HideInInspector]
    public bool locked;

    /// <summary>
    /// 种子，生成计算所有随机数的唯一ID
    /// </summary>
    [HideInInspector]
    public int seed;

    /// <summary>
    /// 生成的属性
    /// </summary>
    private PropertyEntity _property;

    /// <summary>
    /// 当前的图标
    /// </summary>
    private SpriteRenderer[] _sprites;

    /// <summary>
    /// 深度同步
    /// </summary>
    private MiniDepthSynchronizer _mds;

    /// <summary>
    /// 动作
    /// </summary>
    private Animator _ator;

    /// <summary>
    /// 碰撞器
    /// </summary>
    private Collider2D _c2d;

    /// <summary>
    /// 装备的道具孔
    /// </summary>
    private List<string> _slots = null;

    /// <summary>
    /// 特效列表
    /// </summary>
    private List<AEffect> effects = new List<AEffect>();

    /// <summary>
    /// 初始化属性
    /// </summary>
    private bool _initP = false;

    /// <summary>
    /// Runs the one-time caching as soon as the object exists; Show and Hide call the same guarded
    /// method, so the caches are ready whichever runs first.
    /// </summary>
    void Awake()
    {
        InitProperty();
    }

    void InitProperty()
    {
        if (!_initP)
        {
            // The flag is set first, so later calls from Show or Hide skip every lookup below.
            _initP = true;
            //如果是传说的话，则默认有一个特效
            if (rarity == RarityType.Legend)
            {
                // Only legendary items collect every AEffect on the object; for other rarities the
                // list keeps whatever it already holds, which starts out empty.
                AEffect[] effect = GetComponents<AEffect>();
                effects = new List<AEffect>(effect);
            }
            // Includes renderers on this object and on its children; Show and Hide switch all of
            // them together.
            _sprites = GetComponentsInChildren<SpriteRenderer>();
            _mds = GetComponent<MiniDepthSynchronizer>();
            _ator = GetComponent<Animator>();
            _c2d = GetComponent<Collider2D>();
        }
    }

    void Start()
    {
        // Rebuilds the bonus from the lists and slots as they stand at Start, so values written by
        // an earlier Init are included.
        CalcaulateProperty();
        // Only an item that no character item manager holds gets an ItemFlash; an existing one is
        // reused, so a second is never added.
        if (_itemManager == null)
        {
            ItemFlash flash = GetComponent<ItemFlash>();
            if (flash == null)
            {
                flash = gameObject.AddComponent<ItemFlash>();
            }
        }
    }

    /// <summary>
    /// 开启某个效果，index为该效果的索引，enalbe为是否开启
    /// </summary>
    /// <param name="index"></param>
    /// <param name="enalbe"></param>
    public void EnableEffect(int index, bool enalbe)
    {
        // The index goes straight into the effects list, so it must lie between 0 and the effect
        // count minus one.
        effects[index].enabled = enalbe;
    }

    /// <summary>
    /// 获取属性相加的值
    /// </summary>
    /// <returns></returns>
    public virtual PropertyEntity GetPropertyAddition()
    {
        // Returns the cached sum; it stays null until CalcaulateProperty has run from Start or
        // from Init on equipment.
        return _property;
    }

    public virtual void WrapHurtData(HurtData hurtData)
    {
        // The IncreaseData hook runs before the effects see the data; here it does nothing and
        // subclasses fill it in.
        IncreaseData(hurtData);
        DoHurtData(hurtData);
    }

    protected virtual void IncreaseData(HurtData hd)
    {
    }

    protected virtual void DoHurtData(HurtData hurtData)
    {
        //做额外的逻辑，如火焰伤害等
        for (int i = 0; i < effects.Count; i++)
        {
            // Null entries, such as destroyed components, are skipped, and so are effects switched
            // off through EnableEffect.
            if (effects[i] != null && effects[i].enabled)
            {
                effects[i].WrapHurtData(hurtData);
            }
        }
    }

    public void Show()
    {
        // Makes sure the cached renderers and components exist before they are switched on.
        InitProperty();
        for (int i = 0; i < _sprites.Length; i++)
        {
            _sprites[i].enabled = true;
        }
        if (_mds != null)
        {
            _mds.enabled = true;
        }
        _ator.enabled = true;
        _c2d.enabled = true;
    }

    public void Hide()
    {
        // Same guard as Show, so Hide also works before Awake has cached anything.
        InitProperty();
        for (int i = 0; i < _sprites.Length; i++)
        {
            _sprites[i].enabled = false;
        }
        if (_mds != null)
        {
            _mds.enabled = false;
        }
        _ator.enabled = false;
        _c2d.enabled = false;
    }

    /// <summary>
    /// 角色道具管理器
    /// </summary>
    public CharactorItemManager itemManager
    {
        get
        {
            return _itemManager;
        }
        set
        {
            // Each non-null effect gets the new manager's cha and registers under the item id, "e"
            // and its index, e.g. id 7 and index 1 give "7e1".
            _itemManager = value;
            for (int i = 0; i < effects.Count; i++)
            {
                if (effects[i] != null)
                {
                    effects[i].cha = _itemManager.cha;
                    effects[i].RegisterScript(id + "e" + i);
                }
            }
        }
    }

    public void SetIcon(Sprite newIcon)
    {
        // Stores the sprite in icon and, when a direct child named "item_pic" exists, shows it on
        // that child's renderer.
        icon = newIcon;
        Transform pic = transform.FindChild("item_pic");
        if (pic != null)
        {
            SpriteRenderer sr = pic.GetComponent<SpriteRenderer>();
            sr.sprite = newIcon;
        }
    }

    /// <summary>
    /// 装备掉落
    /// </summary>
    public ItemDrop itemDrop
    {
        get
        {
            // Looked up lazily and cached; if no ItemDrop exists, the lookup repeats on every
            // access.
            if (_itemDrop == null)
            {
                _itemDrop = GetComponent<ItemDrop>();
            }
            return _itemDrop;
        }
    }

    /// <summary>
    /// 删除自己
    /// </summary>
    public void RemoveSelf()
    {
        if (_itemManager != null)
        {
            // The manager is told through the "OnRemoveItem" message, with this item as the
            // argument, before the object is destroyed; no error occurs if nothing receives it.
            _itemManager.SendMessage("OnRemoveItem", this, SendMessageOptions.DontRequireReceiver);
        }
        GameObject.Destroy(this.gameObject);
    }

    /// <summary>
    /// 生成一个物品,只有当成为一个具体存在的物品时才会有属性
    /// </summary>
    public virtual void Init(ItemEntity itemEntity)
    {
        // The seed, count, lock state, alias prefix and rarity are copied for every item, and the
        // equipment-only data follows below.
        this.seed = itemEntity.seed;
        this.count = itemEntity.GetCount();
        this.locked = itemEntity.locked;
        aliasPre = itemEntity.aliasPre;
        this.rarity = itemEntity.GetRarity();
        if (IsEquipment)
        {
            slots = itemEntity.slots;
            starCount = itemEntity.starCount;
            charactorLevelNeed = itemEntity.charactorLevelNeed;
            // The suit flag comes from the ItemDrop component on this object, not from the entity.
            isSuit = itemDrop.isSuit;
            //如果是传说的话，则默认有一个特效
            if (rarity == RarityType.Legend)
            {
                // Rarity may have just changed, so the legendary effects are collected again for
                // the new rarity.
                AEffect[] effect = GetComponents<AEffect>();
                effects = new List<AEffect>(effect);
            }
            innateProperties = itemEntity.GetInnatePropertites();
            randProperties = itemEntity.GetRandProperties();
            // Recomputes at once, so GetPropertyAddition reflects the new entity without waiting
            // for Start.
            CalcaulateProperty();
        }

    }

    /// <summary>
    /// 生成属性
    /// </summary>
    private void CalcaulateProperty()
    {
        // Adds the innate and random bonuses, then scales the sum by 1 plus the star multiplier; a
        // multiplier of 0.2 gives ×1.2.
        _property = PropertyUtil.CreatePropertyEntity(innateProperties) + PropertyUtil.CreatePropertyEntity(randProperties);
        //计算出星星属性
        _property *= (1 + ItemInitUtil.initSet.GetStarPropertyAdditionMul(this.starCount));
        // Slot bonuses are added after the star scaling, so stars never enlarge gem or posy
        // values.
        if (slots != null)
        {
            for (int i = 0; i < slots.Count; i++)
            {
                // Null entries are empty holes, and names that ItemResourceManager cannot resolve
                // are skipped as well.
                if (slots[i] != null)
                {

                    BaseItem item = ItemResourceManager.GetItem(slots[i]);
                    if (item != null)
                    {
                        if (item.type == ItemType.Gem)
                        {
                            ItemGem gemItem = (ItemGem)item;
                            // The gem's bonus depends on this item's type, so the same gem can add
                            // different properties to different gear.
                            PropertyValuePair propertyPair = gemItem.GetProperty(this.type);
                            _property.Add(propertyPair.property, propertyPair.value);
                        }
                        else if (item.type == ItemType.Posy)
                        {
                            ItemPosy posyItem = (ItemPosy)item;
                            // A posy adds one fixed property and value whatever the item type.
                            _property.Add(posyItem.property, posyItem.value);
                        }
                    }

                }
            }
        }
    }

    /// <summary>
    /// 是否为装备
    /// </summary>
    public override bool IsEquipment
    {
        get
        {
            // At this level every item reports itself as equipment, so Init takes the equipment
            // branch.
            return true;
        }
    }

    /// <summary>
    /// 装备的道具孔
    /// </summary>
    public List<string> slots
    {
        get
        {
            return _slots;
        }
        set
        {
            _slots = value;
        }
    }

    /// <summary>
    /// 是否为单件，装备为单件，其他物品为多个叠放
    /// </summary>
    public override bool IsSingle
    {
        get
        {
            // True means the item does not stack; the stackable subclasses return false.
            return true;
        }
    }

    /// <summary>
    /// 获取描述
    /// </summary>
    /// <returns></returns>
    public string GetDescription()
    {
        // Localization keys are the item name plus a suffix, e.g. "Sword.des".
        return LanguageUtil.GetItemValue(itemName + ".des");
    }

    /// <summary>
    /// 获取别名
    /// </summary>
    /// <returns></returns>
    public string GetAlias()
    {
        return LanguageUtil.GetItemValue(itemName + ".alias");
    }

    /// <summary>
    /// 获取别名前缀
    /// </summary>
    /// <returns></returns>
    public string GetPrefix()
    {
        return LanguageUtil.GetItemValue(itemName + ".aliasPre");
    }

    /// <summary>
    /// 获取效果描述
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public string GetEffectDes(int index)
    {
        // Effect keys embed the index, e.g. index 0 gives itemName + ".effect0.des".
        return LanguageUtil.GetItemValue(itemName + ".effect" + index + ".des");
    }

    /// <summary>
    /// 获取效果名称
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public string GetEffectAlias(int index)
    {
        // Same key pattern as GetEffectDes, ending in ".effectName".
        return LanguageUtil.GetItemValue(itemName + ".effect" + index + ".effectName");
    }
}
