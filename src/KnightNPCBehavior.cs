/// <summary>
/// 骑士英雄专用NPCBehavior也可以当做普通NPCBehavior使用
/// 骑士英雄死亡后直接显示未骑马的英雄，且该英雄可以继续攻击
/// </summary>
using UnityEngine;
using System;

/// <summary>
/// With towLife set, death runs in two stages: Die and DieAni prepare a hidden replacement hero and
/// start the dismount animation, then OnFinishDownHorse shows that hero, spawns a fleeing horse and
/// removes the mounted character.
/// </summary>
public class KnightNPCBehavior : NPCBehaviour {
    public string downHorseAniParam = "reborn";
    public SoundData downHorseSound;
    /// <summary>
    /// 下马英雄位置
    /// </summary>
    [Tooltip("下马英雄位置")]
    public Vector2 downHeroPoint;
    /// <summary>
    /// 英雄落地后预制
    /// </summary>
    [Tooltip("落地后英雄预制")]
    public BaseCharactor downHeroPre;
    /// <summary>
    /// 英雄下马后马所处的位置
    /// 默认为英雄面向右
    /// </summary>
    [Tooltip("英雄下马后马所处位置,默认英雄面向右")]
    public Vector2 horsePoint;
    /// <summary>
    /// 坐骑位置
    /// 示范坐骑root挂载对象为：LogoDownKnightSample->Mask->horseRoot
    /// </summary>
    [Tooltip("坐骑位置")]
    public SimpleHorse horsePre;
    /// <summary>
    /// 坐骑的根结点
    /// 当英雄死亡后下马后，马消失，并调用horsePre代替
    /// </summary>
    [Tooltip("坐骑的根结点")]
    public GameObject horseRoot;
    

    /// <summary>
    /// 两段生命
    /// </summary>
    public bool towLife { get; set; }
    /// <summary>
    /// 百分比显示
    /// </summary>
    public float attackPercent { get; set; }
    /// <summary>
    /// 百分比显示
    /// </summary>
    public float getHurtPercent { get; set; }

    private Action OnDownHorseEvent;
    /// <summary>
    /// 下马回调
    /// 由外部接口控制动画播放完成后的自动操作
    /// </summary>
    /// <param name="downEvent">Down event.</param>
    public void SetDownHorseEvent(Action downEvent) {
        // Single callback, replaced on each call; it runs after the new hero is shown and the old
        // character is queued for destruction.
        this.OnDownHorseEvent = downEvent;
    }
    

    public override void Init(BaseCharactor _cha) {
        base.Init(_cha);
        _cha.bodyRoot.aniEvent.OnFinishDieEvent += OnFinishDie;
        _cha.bodyRoot.aniEvent.OnFinishDownHorseEvent += OnFinishDownHorse;
    }

    public override void DieAni(bool die) {
        //bug避免玩家角色死亡后关卡因攻击减慢而减慢，调用了TriggerComeOnBattle后法阵也没消失
        ani.speed = 1;
        //骑士马专属死亡动画
        if (die && towLife) {
            CreateDownHero();
            ani.SetTrigger(downHorseAniParam);
        } else {
            base.DieAni(die);
        }
    }
    
    private CampType _realCamp;
    private BaseCharactor newHero;
    /// <summary>
    /// 重写死亡接口，自动添加英雄落地
    /// </summary>
    public override void Die() {
        // Repeat calls after death are ignored. _realCamp comes from orignalCamp, the
        // pre-domination camp when dominated, and must be stored before DieAni because
        // CreateDownHero reads it.
        if (status != NPCBehaviourStatus.Dead) {
            //记录真实阵营
            _realCamp = cha.orignalCamp;
            cha.buffManager.ClearAll();//清除所有Buff
            //重写死亡回调
            this.status = NPCBehaviourStatus.Dead;
            RunAni(false);//执行死亡动画
            DieAni(true);
            cha.healthBar.Hide();
            //bug避免玩家角色死亡后关卡因攻击减慢而减慢，调用了TriggerComeOnBattle后法阵也没消失
            ani.speed = 1;
            //根据骑士属性判断是否上述操作
            if (towLife) {
                // Two-life knights skip the die event, die sound and Grow; reborning also makes
                // OnFinishDie do nothing if the death clip fires it.
                cha.reborning = true;
                if (GlobalSoundManager.instance != null) {
                    GlobalSoundManager.instance.PlaySound(downHorseSound);
                }
            } else {
                cha.TriggerDieEvent();
                cha.soundManager.PlayDie();
                cha.behaviour.Grow(1.0f);
                if (OnDieEvent != null) {
                    OnDieEvent(cha);//触发死亡事件
                }
            }
        }
    }
    /// <summary>
    /// For a single-life knight, the death clip's end spawns a riderless horse, hides the mounted
    /// one and removes the character 1.5 seconds later by name through Invoke.
    /// </summary>
    private void OnFinishDie() {
        if (!cha.reborning) {
            CreateHorse();
            horseRoot.SetActive(false);
            cha.Invoke("RemoveSelf", 1.5f);
        }
    }

    /// <summary>
    /// The new hero is shown and swapped into the battle before the old character is destroyed;
    /// Destroy takes effect at frame end, so cha is still usable by the callback.
    /// </summary>
    private void OnFinishDownHorse() {
        InitDownHero();
        CreateHorse();
        cha.RemoveSelf();
        if (OnDownHorseEvent != null) {
            OnDownHorseEvent();
        }
    }
    /// <summary>
    /// 创建落下的骑士
    /// </summary>
    private void CreateDownHero() {
        // Luckentity keeps the full data including skills and is stored as knightHeroEntity;
        // entity has its skills cleared and initialises the new hero only when the knight is a
        // hero.
        HeroEntity Luckentity = new HeroEntity(cha);
        HeroEntity entity = new HeroEntity(cha);
        //这里只是为了让下地的骑士除了英雄相关的属性都和当前patsy参数一直
        //所以过滤清理掉下马后的技能，所以请勿移除这个方法
        entity.skills.Clear();
        newHero = GameObject.Instantiate(downHeroPre) as BaseCharactor;
        newHero.knightHeroEntity = Luckentity;
        if (cha.hero) {
            CharactorUtil.InitCharactor(newHero, entity);
        }
        // The camp saved in Die is applied, so a dominated knight's dismounted hero returns to its
        // original side.
        newHero.camp = _realCamp;
        // Offsets are authored facing right and mirrored on x when facing left: downHeroPoint
        // (0.5, 0) with the knight at (2, 1) facing left places the hero at (1.5, 1).
        Vector3 localPoint = downHeroPoint;
        if (cha.faceDirection == DirectionType.Left) {
            localPoint.x *= -1;
        }
        newHero.transform.position = localPoint + cha.transform.position;
        // Percent properties become multipliers, e.g. attackPercent 80 gives attackPowerMul 0.8;
        // unset properties give 0.
        newHero.property.attackPowerMul = attackPercent / 100;
        newHero.property.getHurtMul = getHurtPercent / 100;
        newHero.knightName = cha.charactorName;
        newHero.behaviour.FaceTo(cha.faceDirection);
        // The hero stays hidden and invincible until InitDownHero reverses both.
        newHero.gameObject.SetActive(false);
        newHero.invincible = true;
    }
    public Action<BaseCharactor> OnAfterInitDownHeroEvent;
    private void InitDownHero() {
        //具体显示的代码
        newHero.gameObject.SetActive(true);
        newHero.invincible = false;
        // Mirror copies get a limited lifetime: the Mirror's remaining time, else the knight's own
        // AutoDestroy time plus 2 seconds, else 2 seconds; their sprites are turned black with
        // alpha kept.
        if (cha.iSMirroring) {
            Mirror mirror = cha.GetComponent<Mirror>();
            AutoDestroy destroy = newHero.gameObject.AddComponent<AutoDestroy>();
            if (mirror != null) {
                destroy.time = mirror.LeftTime;
                destroy.fadeoutEffectPre = mirror.fadeoutEffectPre;
            } else {
                AutoDestroy selfDestory = cha.GetComponent<AutoDestroy>();
                if (selfDestory != null) {
                    destroy.time = selfDestory.LeftTime+2.0f;
                    destroy.fadeoutEffectPre = selfDestory.fadeoutEffectPre;
                } else {
                    //避免死面具角色
                    destroy.time = 2.0f;
                }
            }
            var spriteRenders = GlobalUtil.GetCanSwitchSpriteRendersFromChildren(newHero.bodyRoot.transform);
            GlobalUtil.ChangeColorIgnorAlpha(spriteRenders.ToArray(), Color.black);
        }
        newHero.transform.localScale = cha.transform.localScale;
        //变身后需要强制设定为变大状态
        newHero.behaviour.Grow(1.0f);
        //变身后可以添加的个性化方法回调
        if (OnAfterInitDownHeroEvent != null) {
            OnAfterInitDownHeroEvent(newHero);
        }
        //添加引擎自动替换处理
        if (FBattleManager.instance != null) {
            FBattleManager.instance.ReplaceCha(cha, newHero);
        } else if (BattleNetGameManager.instance != null) {
            BattleNetGameManager.instance.ReplaceCha(cha, newHero);
        }
    }
    /// <summary>
    /// 创建下马后跑开的坐骑
    /// </summary>
    private void CreateHorse() {
        // The horse uses horsePoint mirrored like the hero offset, copies the knight's scale and
        // facing, and is sent toward GetHorseRunToPos.
        SimpleHorse _horse = GameObject.Instantiate(horsePre) as SimpleHorse;
        Vector3 localPoint = horsePoint;
        if (cha.faceDirection == DirectionType.Left) {
            localPoint.x *= -1;
        }
        _horse.transform.position = cha.transform.position + localPoint;
        _horse.transform.localScale = cha.transform.localScale;
        _horse.FaceTo(cha.faceDirection);
        if (cha.iSMirroring) {
            var spriteRenders = GlobalUtil.GetCanSwitchSpriteRendersFromChildren(_horse.transform);
            GlobalUtil.ChangeColorIgnorAlpha(spriteRenders.ToArray(), Color.black);
        }
        _horse.RunToAndDieWitdhDelay(GetHorseRunToPos(),1.0f);
    }

    private Vector2 GetHorseRunToPos() {
        Vector2 runToPos = Vector2.zero;
        if (FBattleManager.instance != null) {
            int index = UnityEngine.Random.Range(0, FBattleManager.instance.heroBirthPostions.Length);
            runToPos = FBattleManager.instance.heroBirthPostions[index].position;
        } else if (BattleNetGameManager.instance != null) {
            // Alliance knights pick a challenger birth point, every other camp a defender one.
            if (cha.camp == CampType.Alliance) {
                 int index = UnityEngine.Random.Range(0, BattleNetGameManager.instance.challengerBirthPoints.Length);
                 runToPos = BattleNetGameManager.instance.challengerBirthPoints[index].position;
             } else {
                int index = UnityEngine.Random.Range(0, BattleNetGameManager.instance.defenderBirthPoints.Length);
                runToPos = BattleNetGameManager.instance.defenderBirthPoints[index].position;
             }
        }else{
            Vector2 _pos = Camera.main.WorldToScreenPoint(cha.transform.position);
            // Without a battle manager the horse leaves by the nearer screen edge, 300 pixels past
            // it: on a 1080-pixel-wide screen a knight at screen x 700 goes to x 1380, one at 400
            // to x -300.
            if (_pos.x > Screen.width/2) {
                //右边赶出去
                _pos.x = Screen.width + 300;
            } else {
                _pos.x = -300;
            }
            runToPos = Camera.main.ScreenToWorldPoint(_pos);
        }
        return runToPos;
    }
}
