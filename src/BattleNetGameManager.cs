/*
 * Runs one two-side battle scene from spawn to result. Awake collects spawn and ready points from
 * child containers. Start takes the hero rosters either from the live match, and starts recording,
 * or from the stored replay data. It then spawns every hero disabled at its birth point and walks
 * each one to a melee or long-range ready point. When the last hero arrives, Battle enables
 * everyone and sets status to Running, and Update then checks each frame whether a side is wiped
 * out. After a short delay CalRresult picks Win, Fail or Draw, writes 1, 0 or 0.5 into the replay
 * result, ends recording and stops the game.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 网站版战斗类
/// </summary>
public class BattleNetGameManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake, but only when debugUI is off, so it stays null in debug mode.
    /// </summary>
    public static BattleNetGameManager instance;

    /// <summary>
    /// 胜利事件
    /// </summary>
    public Action OnBattleWinEvent;

    /// <summary>
    /// 是否启用测试
    /// </summary>
    public bool debugUI = false;

    /// <summary>
    /// 状态
    /// </summary>
    [NonSerialized]
    public BattleNetGameStatus status;

    /// <summary>
    /// 职业出生点
    /// </summary>
    [NonSerialized]
    public Transform[] challengerBirthPoints;

    /// <summary>
    /// 防守方出生点
    /// </summary>
    [NonSerialized]
    public Transform[] defenderBirthPoints;

    /// <summary>
    /// 职业开战点
    /// </summary>
    [NonSerialized]
    public Transform[] challengerMeleeReadyPoints;

    /// <summary>
    /// 职业开战点
    /// </summary>
    [NonSerialized]
    public Transform[] challengerLongRangeReadyPoints;

    /// <summary>
    /// 防守方开战点
    /// </summary>
    [NonSerialized]
    private Transform[] defenderMeleeReadyPoints;

    /// <summary>
    /// 防守方开战点
    /// </summary>
    [NonSerialized]
    private Transform[] defenderLongRangeReadyPoints;

    /// <summary>
    /// 职业列表
    /// </summary>
    private List<HeroEntity> _challengers;

    /// <summary>
    /// 防守方列表
    /// </summary>
    private List<HeroEntity> _defenders;

    /// <summary>
    /// 上个状态
    /// </summary>
    private BattleNetGameStatus _lastStatus;

    /// <summary>
    /// Spawned characters of each side, in spawn order. ReplaceCha can swap entries in place, and
    /// the end-of-battle checks read these lists every frame.
    /// </summary>
    [NonSerialized]
    public List<BaseCharactor> challengerHeros = new List<BaseCharactor>();

    [NonSerialized]
    public List<BaseCharactor> defenderHeros = new List<BaseCharactor>();

    /// <summary>
    /// Keys are heroes that have reached their ready point, added by OnHeroFinishReady. A hero
    /// reporting twice makes Dictionary.Add throw.
    /// </summary>
    private Dictionary<BaseCharactor, bool> _heroReadyMap = new Dictionary<BaseCharactor, bool>();

    /// <summary>
    /// Set in Start to record or rePlay. It decides whether the win event fires and which result
    /// panel BattleNetUI opens.
    /// </summary>
    [NonSerialized]
    public GameVedioMode vedioMode;

    /// <summary>
    /// Latched true once a side is wiped out, so DoRunning schedules CalRresult only once.
    /// </summary>
    private bool _isOver = false;

    private void Awake()
    {
        // With debugUI on, no setup happens at all: no instance, no point arrays and no game mode.
        if (debugUI)
        {
            return;
        }
        
        GameManager.gameMode = GameMode.WWWBattle;

        instance = this;
        Transform[] temp;
        
        //职业出生点
        temp = transform.FindChild("ChallangerBirthPoints").GetComponentsInChildren<Transform>();
        // GetComponentsInChildren returns the container's own Transform first, so index 0 is
        // skipped and the array is one shorter. For example, a container with 5 child points gives
        // 6 transforms and 5 birth points. Deeper grandchildren would be included too.
        this.challengerBirthPoints = new Transform[temp.Length-1];
        for (int i = 1; i < temp.Length; i++)
        {
            this.challengerBirthPoints[i-1] = temp[i];
        }

        //防守方出生点
        temp = transform.FindChild("DefenderBirthPoints").GetComponentsInChildren<Transform>();
        this.defenderBirthPoints = new Transform[temp.Length - 1];
        for (int i = 1; i < temp.Length; i++)
        {
            defenderBirthPoints[i-1] = temp[i];
        }

        //职业近战开战点
        temp = transform.FindChild("ChallangerMeleeReadyPoints").GetComponentsInChildren<Transform>();
        // Ready points are read by the hero's index in its side's list, so each container needs at
        // least as many points as that side has heroes.
        challengerMeleeReadyPoints = new Transform[temp.Length-1];
        for (int i = 1; i < temp.Length; i++)
        {
            challengerMeleeReadyPoints[i-1] = temp[i];
        }

        //职业远程战开战点
        temp = transform.FindChild("ChallangerLongRangeReadyPoints").GetComponentsInChildren<Transform>();
        challengerLongRangeReadyPoints = new Transform[temp.Length - 1];
        for (int i = 1; i < temp.Length; i++)
        {
            challengerLongRangeReadyPoints[i - 1] = temp[i];
        }

        //防守方近战开战点
        temp = transform.FindChild("DefenderMeleeReadyPoints").GetComponentsInChildren<Transform>();
        defenderMeleeReadyPoints = new Transform[temp.Length - 1];
        for (int i = 1; i < temp.Length; i++)
        {
            defenderMeleeReadyPoints[i-1] = temp[i];
        }

        //防守方远程开战点
        temp = transform.FindChild("DefenderLongRangeReadyPoints").GetComponentsInChildren<Transform>();
        defenderLongRangeReadyPoints = new Transform[temp.Length - 1];
        for (int i = 1; i < temp.Length; i++)
        {
            defenderLongRangeReadyPoints[i - 1] = temp[i];
        }
    }

    private void Start()
    {
        //首先将本地录像上传网站
        GameVedioManager.SaveLocalVedioDataToServer();

        // Everything below is skipped in debug mode, but the local replay upload above still runs.
        if (debugUI)
        {
            return;
        }

        //关闭自动pk
        if (HeroController.instance != null)
        {
            HeroController.instance.autoPlay = false;
        }

        //初始化职业信息
        Debug.Log("模式:" + GameVedioManager.instance.mode);

        // In a live match, challengers come from the player entity's comma-separated hero ids and
        // defenders from the matched opponent. Recording begins before any hero spawns.
        if (GameVedioManager.instance.mode != GameVedioMode.rePlay)
        {
            this._challengers = new List<HeroEntity>();
            string[] strs = GameManager.evbetoEntity.heros.Split(',');
            for (int i = 0; i < strs.Length; i++)
            {
                // Ids for which GetHero returns null are skipped, so the challenger list can be
                // shorter than the id list.
                HeroEntity entity = GameManager.archive.GetHero(strs[i]);
                if (entity != null)
                {
                    this._challengers.Add(entity);
                }
            }

            this._defenders = GameManager.matchEntity.heros;

            //开启录像
            GameVedioManager.instance.BeginRecord();
            vedioMode = GameVedioMode.record;
        }
        else //回放，获取回放需要的信息
        {
            // In replay, both rosters come from the replay data instead of the match entities.
            vedioMode = GameVedioMode.rePlay;
            this._challengers = GameVedioManager.vedioData.challengerHeros;
            this._defenders = GameVedioManager.vedioData.defenderHeros;
        }

        //初始化UI
        BattleNetUI.instance.Init();

        //职业出生并且隐藏
        HerosInit();

        //显示职业, 并自动移动到指定位置
        HerosReady();
    }

    /// <summary>
    /// 职业初始化
    /// </summary>
    private void HerosInit()
    {
        //职业初始化
        for (int i = 0; i < _challengers.Count; i++)
        {
            // A null roster entry is skipped, but the loop index still picks the birth point. A
            // hero therefore keeps the birth point of its roster slot, while challengerHeros stays
            // compact.
            if (_challengers[i] != null)
            {
                //初始化职业
                BaseCharactor cha = HeroResourceManager.InstantiateHero(_challengers[i], challengerBirthPoints[i].position, CampType.Alliance);
                //设置不自动巡逻
                cha.ai.patrol = false;

                challengerHeros.Add(cha);
            }
            
        }

        //防守方初始化
        for (int i = 0; i < _defenders.Count; i++)
        {
            if (_defenders[i] != null)
            {
                //初始化职业
                BaseCharactor cha = HeroResourceManager.InstantiateHero(_defenders[i], defenderBirthPoints[i].position, CampType.Tribe);
                //设置不自动巡逻
                cha.ai.patrol = false;

                defenderHeros.Add(cha);
            }
            
        }

        // Heroes stay disabled while they walk in; Battle re-enables them once every hero is in
        // place.
        EnableHeros(false);
    }

    /// <summary>
    /// 英雄开始准备
    /// </summary>
    private void HerosReady()
    {
        // Update does nothing in Ready status, so no end-of-battle check runs while heroes walk
        // in.
        status = BattleNetGameStatus.Ready;
        
        for (int i = 0; i < challengerHeros.Count; i++)
        {
            // Melee and long-range heroes read different arrays at their own list index, so both
            // arrays need an entry for every index in use.
            if(challengerHeros[i].attackType == AttackType.Melee)
            {
                challengerHeros[i].behaviour.MoveWithEvent(challengerMeleeReadyPoints[i].position, true, true, this.OnHeroFinishReady);
            }
            else
            {
                challengerHeros[i].behaviour.MoveWithEvent(challengerLongRangeReadyPoints[i].position, true, true, this.OnHeroFinishReady);
            }
            
        }

        for (int i = 0; i < defenderHeros.Count; i++)
        {
            if (defenderHeros[i].attackType == AttackType.Melee)
            {
                defenderHeros[i].behaviour.MoveWithEvent(defenderMeleeReadyPoints[i].position, true, true, this.OnHeroFinishReady);
            }
            else
            {
                defenderHeros[i].behaviour.MoveWithEvent(defenderLongRangeReadyPoints[i].position, true, true, this.OnHeroFinishReady);
            }
        }
    }

    /// <summary>
    /// 一个英雄准备完成
    /// </summary>
    /// <param name="hero"></param>
    private void OnHeroFinishReady(BaseCharactor hero)
    {
        _heroReadyMap.Add(hero, true);

        // Battle starts only when every hero of both sides is in the map. The defender scan is
        // skipped once any challenger is still missing.
        bool allReady = true;
        for (int i = 0; i < challengerHeros.Count; i++)
        {
            if (!_heroReadyMap.ContainsKey(challengerHeros[i]))
            {
                allReady = false;
                break;
            }
        }

        if (allReady)
        {
            for (int i = 0; i < defenderHeros.Count; i++)
            {
                if (!_heroReadyMap.ContainsKey(defenderHeros[i]))
                {
                    allReady = false;
                    break;
                }
            }
        }

        if (allReady)
        {
            // This runs from the last arrival callback, so it happens once as long as no hero
            // reports twice.
            Battle();
        }
    }

    /// <summary>
    /// Sets enableCharactor on every non-null hero of both sides. It freezes heroes during the
    /// walk-in and releases them for the fight.
    /// </summary>
    private void EnableHeros(bool enable)
    {
        for (int i = 0; i < challengerHeros.Count; i++)
        {
            if (challengerHeros[i] != null)
            {
                challengerHeros[i].enableCharactor = enable;
            }
        }

        for (int i = 0; i < defenderHeros.Count; i++)
        {
            if (defenderHeros[i] != null)
            {
                defenderHeros[i].enableCharactor = enable;
            }
        }
    }

    /// <summary>
    /// 开始战斗
    /// </summary>
    private void Battle()
    {
        EnableHeros(true);

        // Heroes are enabled before status becomes Running. BeginGame is skipped in replay, so
        // only a live match starts a game session.
        status = BattleNetGameStatus.Running;

        //如果不是回放，则开始游戏
        if (GameVedioManager.instance.mode != GameVedioMode.rePlay)
        {
            GameManager.instance.BeginGame();
        }

        BattleNetUI.instance.Show();
    }

    /// <summary>
    /// 进入一个状态
    /// </summary>
    /// <param name="newStatus"></param>
    public void EnterState(BattleNetGameStatus newStatus)
    {
        // Only a real change overwrites _lastStatus, so entering the current status again keeps
        // the older history. For example, Running then Pause leaves _lastStatus as Running.
        if (this.status != newStatus)
        {
            this._lastStatus = this.status;
            this.status = newStatus;
        }
    }

    /// <summary>
    /// 返回上个状态
    /// </summary>
    public void ReverseState()
    {
        // This swaps rather than pops. After Running then Pause, one call gives status Running and
        // _lastStatus Pause, and a second call goes back to Pause.
        BattleNetGameStatus backup = this.status;
        this.status = this._lastStatus;
        this._lastStatus = backup;
    }

    private void Update()
    {
        //回放
        if (Input.GetKeyDown(KeyCode.J))
        {
            // The J key starts a replay whatever the current status.
            GameVedioManager.instance.BeginRePlayWithNewLevel();
        }
        
        // Only Running drives any logic here; every other status, including Pause, skips the
        // end-of-battle check.
        switch (this.status)
        {
            
            case BattleNetGameStatus.Running:
            
                DoRunning();
                
                break;

            default:

                break;
        }

        
    }

    /// <summary>
    /// 进行中
    /// </summary>
    private void DoRunning()
    {
        //检测战斗是否结束
        if (_isOver)
        {
            return;
        }

        // A side counts as dead when each non-null hero is dead and not reborning. An empty or
        // all-null list also counts as dead, and a reborning hero keeps its side alive.
        bool defenderDead = true;
        for (int i = 0; i < defenderHeros.Count; i++)
        {
            if (defenderHeros[i] != null)
            {
                if (!defenderHeros[i].dead || defenderHeros[i].reborning)
                {
                    defenderDead = false;
                    break;
                }
            }
        }

        if (defenderDead)
        {
            this._isOver = true;

            // CalRresult re-checks both sides after 0.6 s of scaled time, so if the other side
            // also dies within that window the outcome becomes a draw.
            this.Invoke("CalRresult", 0.6f);
        }
        else
        {
            // Challengers are checked only while defenders survive. If both sides die in the same
            // frame, the defender branch schedules the result and CalRresult sees both dead.
            bool challengerDead = true;
            for (int i = 0; i < challengerHeros.Count; i++)
            {
                if (challengerHeros[i] != null)
                {
                    if (!challengerHeros[i].dead || challengerHeros[i].reborning)
                    {
                        challengerDead = false;
                        break;
                    }
                }
            }

            if (challengerDead)
            {
                this._isOver = true;

                this.Invoke("CalRresult", 0.6f);
            }
        }
    }

    /// <summary>
    /// 计算战斗结果
    /// </summary>
    private void CalRresult()
    {
        // Both sides are re-evaluated with the same rule as DoRunning, because deaths or rebirths
        // may have happened during the delay.
        bool defenderDead = true;
        for (int i = 0; i < defenderHeros.Count; i++)
        {
            if (defenderHeros[i] != null)
            {
                if (!defenderHeros[i].dead || defenderHeros[i].reborning)
                {
                    defenderDead = false;
                    break;
                }
            }
        }

        bool challengerDead = true;
        for (int i = 0; i < challengerHeros.Count; i++)
        {
            if (challengerHeros[i] != null)
            {
                if (!challengerHeros[i].dead || challengerHeros[i].reborning)
                {
                    challengerDead = false;
                    break;
                }
            }
        }

        //停止背景音乐
        if (BGMusic.instance != null)
        {
            BGMusic.instance.FadeOut();
        }

        // Draw needs both sides dead. Any result other than an all-dead defender side ends in
        // Fail, even if the challengers are not all dead at this moment.
        if (defenderDead && challengerDead)
        {
            Draw();
        }
        else if (defenderDead)
        {
            Win();
        }
        else
        {
            Fail();
        }
    }

    /// <summary>
    /// 替换角色
    /// </summary>
    /// <param name="oldCha"></param>
    /// <param name="newCha"></param>
    public void ReplaceCha(BaseCharactor oldCha, BaseCharactor newCha)
    {
        // The list is chosen by oldCha's camp, and a camp other than Alliance or Tribe changes
        // nothing. Every slot holding oldCha is replaced, so later death checks follow newCha.
        List<BaseCharactor> list = null;

        //寻找所属数组
        if (oldCha.camp == CampType.Alliance)
        {
            list = this.challengerHeros;
        }
        else if (oldCha.camp == CampType.Tribe)
        {
            list = this.defenderHeros;
        }

        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    if (list[i] == oldCha)
                    {
                        list[i] = newCha;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 胜利
    /// </summary>
    private void Win()
    {
        // The win event fires only in live battles, never during a replay.
        if (vedioMode != GameVedioMode.rePlay)
        {
            if (OnBattleWinEvent != null)
            {
                OnBattleWinEvent();
            }
        }
        

        EnterState(BattleNetGameStatus.Win);

        BattleNetUI.instance.Win();

        // Surviving winners return to patrolling; CharactorUtil.IsValid decides which entries
        // count.
        for (int i = 0; i < challengerHeros.Count; i++)
        {
            //设置自动巡逻
            if (CharactorUtil.IsValid(challengerHeros[i]))
            {
                challengerHeros[i].ai.patrol = true;
            }
        }

        // Result encoding shared with BattleNetReplayResult: 1 for a win, 0.5 for a draw, 0 for a
        // loss. EndRecord is called in replay mode as well.
        GameVedioManager.vedioData.result = 1;
        GameVedioManager.instance.EndRecord();

        GameManager.instance.StopGame();
    }

    /// <summary>
    /// 失败
    /// </summary>
    private void Fail()
    {
        EnterState(BattleNetGameStatus.Fail);

        BattleNetUI.instance.Fail();

        for (int i = 0; i < defenderHeros.Count; i++)
        {
            //设置自动巡逻
            if (CharactorUtil.IsValid(defenderHeros[i]))
            {
                defenderHeros[i].ai.patrol = true;
            }
        }

        GameVedioManager.vedioData.result = 0;
        GameVedioManager.instance.EndRecord();

        GameManager.instance.StopGame();
    }

    /// <summary>
    /// Unlike Win and Fail, no side is set back to patrol here.
    /// </summary>
    private void Draw()
    {
        EnterState(BattleNetGameStatus.Draw);

        BattleNetUI.instance.Draw();

        GameVedioManager.vedioData.result = 0.5f;
        GameVedioManager.instance.EndRecord();

        GameManager.instance.StopGame();
    }
}
