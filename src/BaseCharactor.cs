using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 角色
/// </summary>
[RequireComponent(typeof(MiniDepthSynchronizer))]
public class BaseCharactor : AbstractCha {

    public CharactorProperty property;
    public AttackArea attackArea;
    /// <summary>
    /// 身体下可以添加模型，也可以添加祥子部件
    /// </summary>
    public CharactorBody bodyRoot;
    public CharactorSkillManager skillManager;
    public CharactorItemManager itemManager;
    public CharactorBuffManager buffManager;
    public CharactorSoundManager soundManager;
    public HealthBar healthBar;
    public bool fadeOutAfterDie = true;
    public bool destroyAfterDie = true;
    public bool enableCharactor = true;
    public bool controllable = true;
    public ChaAI ai;
    public NPCController controller;
    public NPCBehaviour behaviour;
    public Transform middlePoint;
    public Transform headPoint;
    public System.Action OnFinishInitEvent;
    public MulBodyManager mulBodyManager;
    
    /// <summary>
    /// Gets the body animation root.
    /// </summary>
    /// <value>The body animation root.</value>
    public Transform bodyAniRoot {
        get {
            return bodyRoot.bodyAniRoot;
        }
    }
    /// <summary>
    /// Gets the body animator.
    /// </summary>
    /// <value>The body animator.</value>
    public Animator bodyAnimator {
        get {
            return bodyRoot.ani;
        }
    }
    #region 骑士宠物属性
    public string knightName { get; set; }
    public HeroEntity knightHeroEntity { get; set; }
    public bool reborning { get; set; }
    #endregion
    [AutoName]
    public string charactorName;//使用自动生成
    [Header("描述名字，如果指定该值，则以该值去取对应的语言信息")]
    public string desName;
    public string alias;
    //把能参战的英雄区分出来
    [Tooltip("是否为头领")]
    public bool boss;
    [Tooltip("是否为英雄")]
    public bool hero;
    [Tooltip("是否为友军")]
    public bool friend;
    public Vector2 bodySize = new Vector2(0.45f, 0.5f);//角色宽高
    public bool normalAttackIsMagic;//是否普通攻击为魔法攻击
    public int unLockGold;//解锁需要的金币
    public int unLockDiamond;//解锁需要的钻石
    public Sprite icon;//头像
    public Sprite tipIcon;
    public BodyTyp bodyType;//身体方向
    public CampType camp;//阵营
    public bool isCallUnit { get; set; }//是否是召唤物
    public ArmorType armorType;//护甲类型
    [AutoDirection]
    public DirectionType faceDirection;//朝向
    //--近战对应普通攻击，远程对应使用子弹销毁处理
    public AttackType attackType;//攻击类型
    public List<CharactorItemDrop> itemDrops = new List<CharactorItemDrop>();
    /// <summary>
    /// 对应子弹预制
    /// </summary>
    public BaseBullet bullet;
    public bool hideAfterDie;
    public bool forbidControl;//禁止控制
    public int controlPriority;//控制优先级

    public bool dominated { get; set; }//被支配
    private CampType _originalCamp;

    /// <summary>
    /// While dominated, camp holds the borrowed side and the stored value is the true one;
    /// otherwise camp itself is reported as the original.
    /// </summary>
    public CampType orignalCamp {
        get {
            if (dominated) {
                return _originalCamp;
            }
            return camp;
        }
        set {
            _originalCamp = value;
        }
    }
    #region 掉落控制
    public ChaAlwaysDropEntity alwaysDrop;//固定掉落道具
    public int dropGold;//掉落的金币
    public float dropExpAddRate;//经验额外加成百分比0-100
    public int minDropDiamond;//掉落的最小钻石数
    public int maxDropDiamond;//掉落的最大钻石数
    [Range(0, 100)]
    public float dropDiamondChance;//掉落的几率 0-100的整数
    private TargetChangeData tcData = new TargetChangeData();
    #endregion
    public bool showUIHPBar;
    public bool noShowInBaike;//不在百科显示的
    /// <summary>
    /// 角色介绍文字，如果指定了多语言ID，则使用多语言ID中的文字
    /// </summary>
    [TextArea]
    public string description;
    [TextArea]
    public string tipDescription;
    public bool _playerControl;
    private BaseCharactor _currentTarget;
    private OnGetBulletDelegate _OnGetBulletProxy;
    private BulletPool bulletPool;

    #region 外部接口
    /// <summary>
    /// Sets the get bullet proxy.
    /// </summary>
    /// <param name="OnGetBulletProxy">OnGet bullet proxy.</param>
    public void SetGetBulletProxy(OnGetBulletDelegate OnGetBulletProxy) {
        _OnGetBulletProxy = OnGetBulletProxy;
    }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    protected override void Awake() {
        // Only long-range characters get a bullet pool; for any other attack type GetBullet has no
        // pool to fall back on unless a proxy is set.
        base.Awake();
        if (attackType == AttackType.LongRange) {
            bulletPool = new BulletPool{ bulletPre = bullet};
        }
        // Every subsystem receives this character in Init before OnFinishInitEvent fires, so
        // listeners can rely on all of them being initialised.
        healthBar.Init(this);
        property.Init(this);
        soundManager.Init(this);
        behaviour.Init(this);
        controller.Init(this);
        skillManager.Init(this);
        itemManager.Init(this);
        buffManager.Init(this);
        ai.Init(this);
        if (OnFinishInitEvent != null) {
            OnFinishInitEvent();
        }
    }

    private void Start() {
        //避免一些英雄的位图与头上的血红冲突
        if (showUIHPBar && UIHPBar.instance != null) {
            UIHPBar.instance.AddCha(this);
        }
    }

    /// <summary>
    /// Ises the running.
    /// </summary>
    /// <value><c>true</c> if is running; otherwise, <c>false</c>.</value>
    public bool isRunning {
        get {
            return behaviour.status == NPCBehaviourStatus.Run;
        }
    }

    /// <summary>
    /// Ises the idle.
    /// </summary>
    /// <value><c>true</c> if this instance is idle; otherwise, <c>false</c>.</value>
    public bool isIdle {
        get {
            return behaviour.status == NPCBehaviourStatus.Idle;
        }
    }

    /// <summary>
    /// Ises the playing skill.
    /// </summary>
    /// <value><c>true</c> if this instance is playing skill; otherwise, <c>false</c>.</value>
    public bool isPlayingSkill {
        get {
            return behaviour.status == NPCBehaviourStatus.Skill;
        }
    }

    /// <summary>
    /// Ises the attacking.
    /// </summary>
    /// <value><c>true</c> if this instance is attacking; otherwise, <c>false</c>.</value>
    public bool isAttacking {
        get {
            return behaviour.status == NPCBehaviourStatus.Attack;
        }
    }

    /// <summary>
    /// Ises the dead.
    /// </summary>
    /// <value><c>true</c> if this instance is dead; otherwise, <c>false</c>.</value>
    public bool dead {
        get {
            return behaviour.status == NPCBehaviourStatus.Dead;
        }
    }

    /// <summary>
    /// Ises the skilling.
    /// </summary>
    /// <value><c>true</c> if this instance is skilling; otherwise, <c>false</c>.</value>
    public bool isSkilling {
        get {
            return behaviour.status == NPCBehaviourStatus.Skill;
        }
    }

    /// <summary>
    /// Gets the current target.
    /// </summary>
    /// <value>The current target.</value>
    public BaseCharactor currentTarget {
        get {
            return this._currentTarget;
        }
    }

    /// <summary>
    /// Sets the enimy.
    /// </summary>
    /// <param name="target">Target.</param>
    public void SetEnimy(BaseCharactor target) {
        // OnTargetChange is only sent when the target actually changes; the same TargetChangeData
        // instance is reused for every message, so receivers should not keep it.
        if (this._currentTarget != target) {
            tcData.oldTarget = _currentTarget;
            tcData.newTarget = target;
            this._currentTarget = target;
            this.SendMessage("OnTargetChange", tcData, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Inits the hero.
    /// </summary>
    /// <param name="entity">Entity.</param>
    public void InitHero(HeroEntity entity, CampType newCamp) {
        CharactorUtil.InitCharactor(this, entity);
        this.ChangeCamp(newCamp);
        if (this.mulBodyManager != null) {
            this.mulBodyManager.OnChaInit(entity);
        }
        if (OnFinishInitEvent != null) {
            OnFinishInitEvent();
        }
    }
    //===========================================================================
    /**
     * 改变阵营
     * @method ChangeCamp
     */
    public void ChangeCamp(CampType campType) {
        if (camp != campType) {
            camp = campType;//切换阵营
        }
    }
    /**
     * 角色大小
     * @propery bodySize
     */
    public Vector2 GetBodySize() {
        // The scale only enlarges the size: a scale of 0.5 leaves 0.45x0.5, while a scale of 2
        // gives 0.9x1.0.
        Vector2 size = new Vector2(bodySize.x, bodySize.y);
        float sizeScale = bodySizeScale;
        if (sizeScale > 1f) {
            size = size * sizeScale;
        }
        return size;
    }
    /// <summary>
    /// Gets the size of the body.
    /// </summary>
    /// <value>The size of the body.</value>
    public float bodySizeScale {
        get {
            // Abs is taken because a negative x scale is used for mirroring the facing and must
            // not shrink the size.
            return Mathf.Abs(transform.localScale.x);
        }
    }
    /**
     * 玩家控制
     * @property playerControl
     * @attribute get|set
     */
    public bool playerControl {
        get {
            return _playerControl;
        }
        set {
            // The control events fire only on a real change, so setting the same value twice
            // raises nothing.
            if (_playerControl != value) {
                _playerControl = value;
                if (_playerControl) {
                    TriggerPlayerControlEvent();
                } else {
                    TriggerLosePlayerControlEvent();
                }
            }
        }
    }
    /**
     * 从池中获取子弹
     * @method GetBullet
     */
    public BaseBullet GetBullet() {
        // A proxy, when set, fully replaces the local pool as the bullet source.
        if (_OnGetBulletProxy != null) {
            return _OnGetBulletProxy();
        }
        return this.bulletPool.GetBullet();
    }
    /**
     * 移除自己
     * @method RemoveSelf
     */
    public void RemoveSelf() {
        GameObject.Destroy(this.gameObject);
    }
    /// <summary>
    /// Raises the draw gizmos event.
    /// </summary>
    void OnDrawGizmos() {
        Gizmos.color = Color.magenta;
        //绘制角色大小
        float scale = this.bodySizeScale;
        // Like GetBodySize, the gizmo never draws smaller than the unscaled body.
        if (scale < 1f) {
            scale = 1f;
        }
        Gizmos.DrawWireCube(transform.position + new Vector3(0, this.bodySize.y / 2 * scale), this.bodySize * scale);
        Gizmos.color = Color.white;
    }

    private bool _notDrop;

    public bool notDrop {
        get {
            return _notDrop;
        }
        set {
            _notDrop = value;
        }
    }

    private bool _isMirroring = false;

    public bool iSMirroring {
        get {
            return _isMirroring;
        }
    }

    private BaseCharactor _mirrorOwner;

    public string mirrorOwnerChaName {
        get {
            return _mirrorOwnerChaName;
        }
    }

    private string _mirrorOwnerChaName;

    public BaseCharactor mirrorOwner {
        set {
            // Assigning any owner, even null, marks the character as a mirror; the owner's name is
            // kept so it stays known after the owner is gone.
            _isMirroring = true;
            _mirrorOwner = value;
            if (_mirrorOwner != null) {
                _mirrorOwnerChaName = _mirrorOwner.charactorName;
            }
        }
        get {
            return _mirrorOwner;
        }
    }
    private Vector3 _temPos;

    void Update(){
        // When not running, y is rounded to two decimals and copied into z, so depth follows
        // height; a y of 1.234 gives y and z of 1.23.
        if (this.enableCharactor && !this.isRunning) {
            _temPos = transform.position;
            float y = (float)Math.Round(_temPos.y, 2);
            _temPos.y = y;
            _temPos.z = y;
            transform.position = _temPos;
        }
    }

    public bool invincible { get; set; }

    public bool magicImmunity { get; set; }

    /// <summary>
    /// Shake the specified time.
    /// </summary>
    /// <param name="time">Time.</param>
    public void Shake(float time) {
        // Stopping by name first restarts the shake instead of stacking two coroutines on the same
        // root.
        this.StopCoroutine("DoShake");
        this.StartCoroutine("DoShake", time);
    }
    protected override void OnDestroy() {
        if (bulletPool != null) {
            bulletPool.ClearAll();
        }
        base.OnDestroy();
    }
    
    private IEnumerator DoShake(float time) {
        float beginTime = Time.time;
        Vector3 pos = Vector3.zero;
        while (beginTime + time > Time.time) {
            // The offsets are drawn every 0.01 seconds and the root is returned to zero once the
            // time is up.
            pos.x = UnityEngine.Random.Range(-0.08f, 0.06f);
            pos.y = UnityEngine.Random.Range(-0.08f, 0.06f);
            bodyAniRoot.transform.localPosition = pos;
            yield return new WaitForSeconds(0.01f);
        }
        bodyAniRoot.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Speek the specified contentStr and showTime.
    /// </summary>
    /// <param name="contentStr">Content string.</param>
    /// <param name="showTime">Show time.</param>
    public void Speek(string contentStr, float showTime) {
        ConversationUtil.instance.ShowConversation(this, contentStr, showTime);
    }

    /// <summary>
    /// Expectations the drop gold.
    /// </summary>
    /// <value>The expectation drop gold.</value>
    public int ExpectedDropGold {
        get {
            return this.dropGold;
        }
    }
    /// <summary>
    /// Expectations the drop diamond.
    /// </summary>
    /// <value>The expectation drop diamond.</value>
    public int ExpectedDropDiamond {
        get {
            // Average of min and max diamonds scaled by the 0-100 chance; min 10, max 20, chance
            // 50 gives (30*0.5*50/100) = 7 after truncation.
            return (int)((this.minDropDiamond + this.maxDropDiamond) * 0.5f * this.dropDiamondChance / 100);
        }
    }
    
    /// <summary>
    /// Gets the name of the alias.
    /// </summary>
    /// <returns>The alias.</returns>
    public string GetAlias() {
        // A blank or whitespace-only desName falls back to charactorName as the language key
        // prefix.
        if (this.desName != null && this.desName.Trim() != string.Empty) {
            return LanguageUtil.GetChaValue(this.desName + ".alias");
        }
        return LanguageUtil.GetChaValue(this.charactorName + ".alias");
    }



    /// <summary>
    /// Gets the des.
    /// </summary>
    /// <returns>The des.</returns>
    public string GetDes() {
        if (this.desName != null && this.desName.Trim() != string.Empty) {
            return LanguageUtil.GetChaValue(this.desName + ".des");
        }
        return LanguageUtil.GetChaValue(this.charactorName + ".des");
    }

    /// <summary>
    /// Gets the tip des.
    /// </summary>
    /// <returns>The tip des.</returns>
    public string GetTipDes() {
        if (this.desName != null && this.desName.Trim() != string.Empty) {
            return LanguageUtil.GetChaValue(this.desName + ".tipDes");
        }
        return LanguageUtil.GetChaValue(this.charactorName + ".tipDes");
    }

    /// <summary>
    /// Gets the icon.
    /// </summary>
    /// <returns>The icon.</returns>
    /// <param name="entity">Entity.</param>
    public Sprite GetIcon(HeroEntity entity) {
        // The plain icon is the default; a multi-body icon replaces it only when one is found.
        Sprite _icon = this.icon;
        if (this.mulBodyManager != null) {
            if (entity != null) {
                _icon = mulBodyManager.GetIcon(entity);
            } else {
                _icon = mulBodyManager.GetIconDirect();
            }
            //添加默认设置
            if (_icon == null) {
                _icon = this.icon;
            }
        }
        return _icon;
    }

    #endregion
    //=========================================================================================
}
