/*
 * Runs a map's enemy waves from a per-frame state machine: Begin sets Finish, Update turns Finish
 * into Ready once the field is clear or the next wave may start early, and Ready starts one wave
 * coroutine and marks it Running. Normal waves are spawn schedules or scripted cutscene waves that
 * pause the game and resume through a callback; loop mode replays loopWaves from loopIndex,
 * scaling enemy stats by the number of sub-waves started. Each spawn joins a tracking list at
 * once, then appears through an optional effect and walks to a ready point. _charactors, _bossList
 * and _addChas decide advancing, boss-phase length and victory.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Syrivel.plugins;
public class MapWaveManager : MonoBehaviour
{
    public bool noSkull;
    //波次是否样循环
    public bool loop;
    //循环阶段从第loopIndex波开始
    public int loopIndex;
    //在第beginStrongIndex波开始进入强化阶段
    public int beginStrongIndex;
    //每次强化，生命上涨百分比
    public float hpAddPercent;
    //每次强化，攻击上涨百分比
    public float attackAddPercent;
    //这一模式下，最多同时存在的怪物
    private const int MAX_LOOP_CHA_COUNT = 20;
    //解锁的英雄
    public BaseCharactor unlockHero;
    //解锁的英雄初始等级
    public int unlockHeroLevel = 1;
    //解锁的专属技能
    public ABasePlayerSkill unlockPSkill;
    /// <summary>
    /// Index of the next wave to start, in waves or, in loop mode, in loopWaves; Update raises it
    /// right after starting a wave, so the running wave sits at currentWaveIndex - 1. In loop mode
    /// it is reset to loopIndex once loopWaves runs out.
    /// </summary>
    [ReadOnly]
    public int currentWaveIndex;
    /// <summary>
    /// Zero-based index of the latest wave, never below 0: in loop mode the count of sub-waves
    /// started minus one, otherwise currentWaveIndex - 1 capped at the last entry of waves.
    /// Example: 5 waves and currentWaveIndex 3 give 2; currentWaveIndex 0 gives -1, raised to 0.
    /// </summary>
    public int currentBeginWaveIndex
    {
        get
        {
            int tempBeginWaveIndex = 0;
            if (loop)
            {
                tempBeginWaveIndex = _totalWaveCount - 1;
            }
            else
            {
                tempBeginWaveIndex = currentWaveIndex - 1;
                tempBeginWaveIndex = tempBeginWaveIndex >= waves.Count ? waves.Count - 1 : tempBeginWaveIndex;
            }
            tempBeginWaveIndex = tempBeginWaveIndex < 0 ? 0 : tempBeginWaveIndex;
            return tempBeginWaveIndex;
        }
    }
    /// <summary>
    /// SetFinishWavesEvent replaces any handlers here instead of adding to them.
    /// </summary>
    public event System.Action OnFinishWavesEvent;
    /// <summary>
    /// Called after each non-cutscene wave: normal mode passes that wave's index in waves, loop
    /// mode passes the running sub-wave count minus one. Cutscene waves do not call it.
    /// </summary>
    public System.Action<int> OnFinishNotCosWaveEvent;
    public List<MapWaveData> waves = new List<MapWaveData>();
    public List<LoopWaveData> loopWaves = new List<LoopWaveData>();

    /// <summary>
    /// None means idle or a cutscene is playing; Ready starts the next wave this frame; Running
    /// leaves spawning to a wave coroutine; Finish lets Update decide when the next wave may start.
    /// </summary>
    private WaveStatus waveStatus;
    private bool _begin;
    /// <summary>
    /// _beginWait and _beginWaitTime form the early-start countdown: once the next wave allows it,
    /// Update records the time and starts that wave spawnWait seconds later even if enemies remain.
    /// </summary>
    private bool _beginWait;
    private float _beginWaitTime;

    /// <summary>
    /// Sub-waves started in loop mode, counting every repetition; it drives stat scaling in
    /// InstantiateLoopCha and currentBeginWaveIndex.
    /// </summary>
    private int _totalWaveCount;
    /// <summary>
    /// _inLoop turns on once loopWaves has been played through; _loopCount then counts sub-waves
    /// started in the loop phase and picks the enemy template and spawn interval in place of the
    /// sub-wave index.
    /// </summary>
    private bool _inLoop;
    private int _loopCount;

    /// <summary>
    /// Set when the current normal or cutscene wave spawned a boss; it enables the boss phase that
    /// keeps spawning loopCharactors while tracked bosses live.
    /// </summary>
    private bool bossWave;
    void Update()
    {
        switch (waveStatus)
        {
            case WaveStatus.None:
                break;
            case WaveStatus.Ready:
                if (loop)
                {
                    if (currentWaveIndex < loopWaves.Count)
                    {
                        // Started by name so that Stop can end it by the same name.
                        StartCoroutine("BeginLoopWave", loopWaves[currentWaveIndex]);
                        waveStatus = WaveStatus.Running;
                        currentWaveIndex++;
                    }
                    else
                    {
                        // All loopWaves have been played: enter the loop phase and restart at
                        // loopIndex clamped into the list; the status stays Ready, so that wave
                        // starts on the next frame. Example: 4 loop waves and loopIndex 9 give
                        // index 3.
                        _inLoop = true;
                        if (loopIndex > loopWaves.Count - 1)
                        {
                            loopIndex = loopWaves.Count - 1;
                        }
                        loopIndex = loopIndex < 0 ? 0 : loopIndex;
                        currentWaveIndex = loopIndex;
                    }
                }
                else
                {
                    if (currentWaveIndex < waves.Count)
                    {
                        // Cutscene waves go through PlayCosWave, which sets None and returns to
                        // Finish when the parser calls OnFinishCosWave; other waves set Finish
                        // themselves.
                        if (waves[currentWaveIndex].cosWave)
                        {
                            StartCoroutine("PlayCosWave", waves[currentWaveIndex]);
                        }
                        else
                        {
                            StartCoroutine("BeginNotCosWave", waves[currentWaveIndex]);
                        }
                        waveStatus = WaveStatus.Running;
                        currentWaveIndex++;
                    }
                }
                break;
            case WaveStatus.Running:
                break;
            case WaveStatus.Finish:
                // Loop mode does not wait for the field to clear; the spawn cap in BeginLoopWave
                // limits crowding instead.
                if (loop)
                {
                    waveStatus = WaveStatus.Ready;
                }
                else
                {
                    // Every wave has been started, so only the win check remains.
                    if (currentWaveIndex >= waves.Count)
                    {
                        ListenEnemies();
                    }
                    else
                    {
                        CheckAllChas();
                        //判断当前是否所有角色都已经杀死了，可以跳到下一波
                        if (_charactors.Count == 0)
                        {
                            // A cleared field sends Update to Ready at once, skipping the
                            // spawnWait countdown.
                            _beginWait = false;
                            waveStatus = WaveStatus.Ready;
                        }
                        else
                        {
                            // Reads the upcoming wave's settings, since currentWaveIndex already
                            // points past the wave that just finished.
                            MapWaveData mapWaveData = waves[currentWaveIndex];
                            //如果这一波可以提前开始
                            if (_beginWait)
                            {
                                //如果预开始时间到了，就跳到下一波开始
                                if (_beginWaitTime + mapWaveData.spawnWait <= Time.time)
                                {
                                    _beginWait = false;
                                    waveStatus = WaveStatus.Ready;
                                }
                            }
                            else
                            {
                                //如果可以提前开始战斗，就进提前开始战斗的状态
                                if (mapWaveData.beginMinCount < 0 || _charactors.Count <= mapWaveData.beginMinCount || (currentWaveIndex == 0 && waves[0].cosWave))
                                {
                                    // Early start is allowed when beginMinCount is negative, when
                                    // living enemies are at or below it, or for a first wave that
                                    // is a cutscene, so preplaced enemies cannot hold it back.
                                    // Example: beginMinCount 3 with 2 alive starts the countdown.
                                    _beginWait = true;
                                    _beginWaitTime = Time.time;
                                }
                            }
                        }
                    }
                }
                break;
        }
    }
    //替换角色，调用时机在分裂机制中
    public void ReplaceCha(BaseCharactor oldCha, BaseCharactor newCha)
    {
        // Only Tribe replacements are tracked; oldCha stays in _charactors until CheckAllChas
        // drops it as null or dead. A boss replacement joins _bossList and so lengthens a boss
        // phase.
        if (newCha.camp == CampType.Tribe)
        {
            AddEnemy(newCha, false);
        }
    }
    /// <summary>
    /// Drops null entries and dead ones that are not reborning, walking backwards so RemoveAt skips
    /// nothing; reborning characters still count as alive.
    /// </summary>
    private void CheckAllChas()
    {
        for (int i = _charactors.Count - 1; i >= 0; i--)
        {
            if (_charactors[i] == null || (_charactors[i].dead && !_charactors[i].reborning))
            {
                _charactors.RemoveAt(i);
            }
        }
    }
    /// <summary>
    /// Same pruning for _bossList; an empty list ends a boss phase.
    /// </summary>
    private void CheckBossList()
    {
        for (int i = _bossList.Count - 1; i >= 0; i--)
        {
            if (_bossList[i] == null || (_bossList[i].dead && !_bossList[i].reborning))
            {
                _bossList.RemoveAt(i);
            }
        }
    }
    /// <summary>
    /// Plays one loopWaves entry as waveCount sub-waves, each a timed spawn stream, then sets
    /// Finish so Update starts the next entry.
    /// </summary>
    IEnumerator BeginLoopWave(LoopWaveData lwd)
    {
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < lwd.waveCount; i++)
        {
            // Raised before the delay, so stat scaling and currentBeginWaveIndex already count
            // this sub-wave while it waits.
            _totalWaveCount++;
            yield return new WaitForSeconds(lwd.beginWaveDelay);
            // A positive beginMinCount holds the sub-wave until living enemies drop to that
            // number; zero or less skips the wait.
            if (lwd.beginMinCount > 0)
            {
                while (true)
                {
                    CheckAllChas();
                    if (_charactors.Count <= lwd.beginMinCount)
                    {
                        break;
                    }
                    yield return new WaitForEndOfFrame();
                }
            }

            if (_inLoop)
            {
                _loopCount++;
            }
            // The stream lasts waveTime seconds of unblocked spawning, since time spent stalled at
            // the cap is added to waitTime. Example: waveTime 30 with 5 seconds at the cap ends 35
            // seconds after the start.
            float beginWaveTime = Time.time;
            float waitTime = 0;
            while (Time.time - beginWaveTime < lwd.waveTime + waitTime)
            {
                CheckAllChas();
                // At MAX_LOOP_CHA_COUNT living enemies spawning halts and is rechecked once per
                // frame; InstantiateLoopCha adds to _charactors before its first yield, so new
                // spawns count at once.
                while (_charactors.Count >= MAX_LOOP_CHA_COUNT)
                {
                    yield return new WaitForEndOfFrame();
                    waitTime += Time.deltaTime;
                    CheckAllChas();
                }
                // Integer Random.Range excludes the maximum, so min 1 and max 3 yield 1 or 2;
                // results below 1 become 1.
                int scCount = Random.Range(lwd.minSameBirthCount, lwd.maxSameBirthCount);
                scCount = scCount < 1 ? 1 : scCount;
                //比如skull的地方，会同时出3个
                for (int sc = 0; sc < scCount; sc++)
                {
                    //如果在循环阶段，就取合适波次的怪物模板，否则就是第一波
                    LoopChaWaveData chaData = null;
                    if (_inLoop)
                    {
                        chaData = lwd.GetCha(_loopCount);
                    }
                    else
                    {
                        chaData = lwd.GetCha(i);
                    }
                    StartCoroutine(InstantiateLoopCha(chaData));
                    yield return new WaitForEndOfFrame();
                }
                if (_inLoop)
                {
                    // The spawn interval uses the same index as the template choice above.
                    yield return new WaitForSeconds(lwd.getSpInterval(_loopCount));
                }
                else
                {
                    yield return new WaitForSeconds(lwd.getSpInterval(i));
                }
            }
            // Fires once per sub-wave, with the sub-wave count minus one as the index.
            if (OnFinishNotCosWaveEvent != null)
            {
                OnFinishNotCosWaveEvent(_totalWaveCount - 1);
            }
        }
        yield return new WaitForEndOfFrame();
        // Finish makes Update set Ready on the next frame.
        waveStatus = WaveStatus.Finish;
    }
    /// <summary>
    /// Spawns a normal wave: each charactors entry releases count enemies, the first after
    /// startSpawnTime and then one per spawnInterval, and an empty field releases the next due
    /// enemy early. If a boss appeared and loopCharactors exist, a boss phase keeps spawning those
    /// until every tracked boss is dead or the game is over.
    /// </summary>
    IEnumerator BeginNotCosWave(MapWaveData mData)
    {
        float[] beginTimes = new float[mData.charactors.Count];
        for (int i = 0; i < beginTimes.Length; i++)
        {
            beginTimes[i] = Time.time + mData.charactors[i].startSpawnTime;
        }
        int[] spawnCounts = new int[beginTimes.Length];
        yield return new WaitForEndOfFrame();
        bossWave = false;
        while (true)
        {
            CheckAllChas();
            bool finish = true;
            for (int i = 0; i < mData.charactors.Count; i++)
            {
                CharactorWaveData chaData = mData.charactors[i];
                if (spawnCounts[i] < chaData.count)
                {
                    finish = false;
                    // InstantiateCha adds the enemy before its first yield, so the empty-field
                    // shortcut frees one enemy at a time rather than a whole entry.
                    if (beginTimes[i] <= Time.time || _charactors.Count == 0)
                    {
                        if (chaData.charactor.boss)
                        {
                            bossWave = true;
                        }
                        StartCoroutine(InstantiateCha(chaData, false));
                        // The next time counts from the later of schedule and now, so a late spawn
                        // causes no catch-up burst and an early one keeps its schedule. Example:
                        // due 10, now 12, interval 2 gives 14; due 10, now 7 gives 12.
                        beginTimes[i] = Mathf.Max(beginTimes[i], Time.time);
                        beginTimes[i] = beginTimes[i] + chaData.spawnInterval;
                        spawnCounts[i]++;
                        // At most one spawn per entry per frame.
                        yield return new WaitForEndOfFrame();
                    }
                }
            }
            yield return new WaitForEndOfFrame();
            // finish stays true only when no entry had spawns left during this pass.
            if (finish)
            {
                break;
            }
        }
        // Boss phase: extras spawn with ignoreBoss true, so they never join _bossList and only
        // bosses already tracked decide when it ends.
        if (bossWave && mData.loopCharactorCount > 0)
        {
            beginTimes = new float[mData.loopCharactors.Count];
            for (int i = 0; i < beginTimes.Length; i++)
            {
                beginTimes[i] = Time.time + mData.loopCharactors[i].startSpawnTime;
            }

            while (!FBattleManager.instance.gameIsOver)
            {
                CheckBossList();
                if (_bossList.Count == 0)
                {
                    break;
                }
                for (int i = 0; i < mData.loopCharactors.Count; i++)
                {
                    CharactorWaveData chaData = mData.loopCharactors[i];
                    if (chaData.charactor != null && beginTimes[i] <= Time.time)
                    {
                        StartCoroutine(InstantiateCha(chaData, true));
                        beginTimes[i] = Mathf.Max(beginTimes[i], Time.time);
                        beginTimes[i] = beginTimes[i] + chaData.spawnInterval;
                        yield return new WaitForEndOfFrame();
                    }
                }
                yield return new WaitForEndOfFrame();
            }
        }
        // The event index is currentWaveIndex - 1 because Update raised the index when this wave
        // started.
        waveStatus = WaveStatus.Finish;
        if (OnFinishNotCosWaveEvent != null)
        {
            OnFinishNotCosWaveEvent(currentWaveIndex - 1);
        }
    }

    /// <summary>
    /// Cutscene wave: hides the UI, waits spawnWait, wakes living enemies, adds the cutscene cast,
    /// then hands control to BattleCosCommandParser and pauses the game until OnFinishCosWave
    /// resumes it.
    /// </summary>
    IEnumerator PlayCosWave(MapWaveData cosWave)
    {
        FUIRoot.instance.Hide();
        yield return new WaitForSeconds(cosWave.spawnWait);
        for (int i = 0; i < _charactors.Count; i++)
        {
            if (!_charactors[i].dead)
            {
                _charactors[i].enableCharactor = true;
                _charactors[i].behaviour.Idle();
            }
        }

        bossWave = false;
        List<BaseCharactor> chas = new List<BaseCharactor>();
        for (int i = 0; i < cosWave.cosCharactors.Count; i++)
        {
            BaseCharactor newCha = null;
            if (cosWave.cosCharactors[i].cha.boss)
            {
                bossWave = true;
            }
            // Prefab entries are cloned at birthPos and kept inactive until WaitToBirth reveals
            // them; other entries are scene objects used directly.
            if (cosWave.cosCharactors[i].isPrefab)
            {
                newCha = Instantiate(cosWave.cosCharactors[i].cha, cosWave.cosCharactors[i].birthPos.position, Quaternion.identity) as BaseCharactor;
                newCha.enableCharactor = true;
                newCha.gameObject.SetActive(false);
                StartCoroutine(WaitToBirth(newCha, cosWave.cosCharactors[i]));
            }
            else
            {
                newCha = cosWave.cosCharactors[i].cha;
            }
            if (newCha != null)
            {
                newCha.camp = CampType.Tribe;
                // The Contains check keeps characters already tracked, such as those from
                // SetRawChas, from being added twice. Bosses join _bossList, which
                // CheckCosPlayBossWave waits on.
                if (!_charactors.Contains(newCha))
                {
                    AddEnemy(newCha, false);
                }
                chas.Add(newCha);
            }
        }
        // The parser receives the cast, stay time and commands before Parse, which calls
        // OnFinishCosWave when done.
        BattleCosCommandParser.instance.chas = chas;
        BattleCosCommandParser.instance.afterCosStayTime = cosWave.afterCosStayTime;
        if (cosWave.herosMoveToReadyPoint)
        {
            FBattleManager.instance.HerosMoveToReadyPoints();
        }
        BattleCosCommandParser.instance.cList = cosWave.cosCommands;
        BattleCosCommandParser.instance.Parse(OnFinishCosWave);

        // None keeps Update from advancing while the cutscene plays.
        waveStatus = WaveStatus.None;
        GameManager.instance.paused = true;
    }
    void OnFinishCosWave()
    {
        StartCoroutine("CheckCosPlayBossWave");
    }
    /// <summary>
    /// Resumes after a cutscene: shows the UI, unpauses, runs the boss phase for that wave if the
    /// cast held a boss, then sets Finish and enables every tracked enemy.
    /// </summary>
    IEnumerator CheckCosPlayBossWave()
    {
        FUIRoot.instance.Show();
        GameManager.instance.paused = false;
        // currentWaveIndex - 1 is the cutscene wave just played.
        MapWaveData mData = waves[currentWaveIndex - 1];
        if (bossWave && mData.loopCharactorCount > 0)
        {
            float[] beginTimes = new float[mData.loopCharactors.Count];
            for (int i = 0; i < beginTimes.Length; i++)
            {
                beginTimes[i] = Time.time + mData.loopCharactors[i].startSpawnTime;
            }

            while (!FBattleManager.instance.gameIsOver)
            {
                CheckBossList();
                if (_bossList.Count == 0)
                {
                    break;
                }
                for (int i = 0; i < mData.loopCharactors.Count; i++)
                {
                    CharactorWaveData chaData = mData.loopCharactors[i];
                    if (chaData.charactor != null && beginTimes[i] <= Time.time)
                    {
                        // Passes ignoreBoss false, so boss-flagged loopCharactors spawned here
                        // join _bossList and keep this phase going until they die as well.
                        StartCoroutine(InstantiateCha(chaData, false));
                        beginTimes[i] = Mathf.Max(beginTimes[i], Time.time);
                        beginTimes[i] = beginTimes[i] + chaData.spawnInterval;
                        yield return new WaitForEndOfFrame();
                    }
                }
                yield return new WaitForEndOfFrame();
            }
        }
        waveStatus = WaveStatus.Finish;
        for (int i = 0; i < _charactors.Count; i++)
        {
            if (_charactors[i] != null)
            {
                _charactors[i].enableCharactor = true;
            }
        }
    }
    /// <summary>
    /// Reveals a prefab cutscene character after birthTime, either directly or after its birth
    /// effect, whose finish callback activates it and parents the effect to it.
    /// </summary>
    IEnumerator WaitToBirth(BaseCharactor charactor, BattleCosCharactor chaData)
    {
        yield return new WaitForSeconds(chaData.birthTime);
        charactor.enableCharactor = true;
        if (chaData.normalEffect != null)
        {
            NormalEffect normalEffect = Instantiate(chaData.normalEffect);
            Vector3 effectPos = charactor.transform.position;
            // The effect height is the character's middle or head point local y added to its
            // position; any other type keeps the feet position.
            if (normalEffect.posType == EffectPosType.Middle)
            {
                effectPos = effectPos + new Vector3(0, charactor.middlePoint.transform.localPosition.y);
            }
            else if (normalEffect.posType == EffectPosType.Top)
            {
                effectPos = effectPos + new Vector3(0, charactor.headPoint.transform.localPosition.y);
            }
            normalEffect.transform.position = effectPos;
            normalEffect.properties.Add("cha", charactor);
            normalEffect.SetOnFinishEvent(OnFinishInstantiateCosCha);
            if (normalEffect.aniEvent != null)
            {
                normalEffect.aniEvent.autoDestrory = true;
            }
            normalEffect.Active();
        }
        else
        {
            charactor.gameObject.SetActive(true);
        }
    }
    void OnFinishInstantiateCosCha(NormalEffect normalEffect)
    {
        BaseCharactor charator = normalEffect.properties["cha"] as BaseCharactor;
        charator.gameObject.SetActive(true);
        normalEffect.transform.SetParent(charator.transform);
    }

    /// <summary>
    /// Does nothing without birth points, since every spawn path picks one. Otherwise it resets the
    /// wave counters and sets Finish, so the following Updates start the first wave, and enables
    /// preplaced enemies.
    /// </summary>
    public void Begin()
    {
        if (FMapBirthPosManager.instance.births.Count == 0)
        {
            Debug.LogError("一个出生点数据也没有，请检测");
            return;
        }
        currentWaveIndex = 0;
        _totalWaveCount = 0;
        _inLoop = false;
        _loopCount = 0;
        waveStatus = WaveStatus.Finish;
        for (int i = 0; i < _charactors.Count; i++)
        {
            if (_charactors[i] != null)
            {
                _charactors[i].enableCharactor = true;
            }
        }
    }
    /// <summary>
    /// Stops only coroutines started under these names and sets None; spawns started from
    /// enumerators, DoAWD and CheckCosPlayBossWave are not stopped here.
    /// </summary>
    public void Stop()
    {
        StopCoroutine("BeginLoopWave");
        StopCoroutine("BeginNotCosWave");
        StopCoroutine("PlayCosWave");
        waveStatus = WaveStatus.None;
    }
    /// <summary>
    /// Replaces the tracked enemies with preplaced ones; _bossList is not cleared, and null entries
    /// are added and later pruned by CheckAllChas.
    /// </summary>
    public void SetRawChas(List<BaseCharactor> rawChas)
    {
        _charactors.Clear();
        for (int i = 0; i < rawChas.Count; i++)
        {
            AddEnemy(rawChas[i], false);
            if (rawChas[i] != null)
            {
                rawChas[i].enableCharactor = true;
            }
        }
    }
    public void SetFinishWavesEvent(System.Action onFinish)
    {
        OnFinishWavesEvent = onFinish;
    }



    /// <summary>
    /// Spawns one wave enemy: picks birth data by explicit index, else a random in-scene or
    /// out-of-scene birth, falling back to any birth; places it at a random point in the birth area
    /// and tracks it at once, still disabled. After a frame it appears through the effect or walks
    /// to the ready point.
    /// </summary>
    IEnumerator InstantiateCha(CharactorWaveData chaData, bool ignoreBoss)
    {
        BirthData bd = null;
        if (chaData.birtDataIndex >= 0 && chaData.birtDataIndex < FMapBirthPosManager.instance.births.Count)
        {
            bd = FMapBirthPosManager.instance.births[chaData.birtDataIndex];
        }
        else
        {
            if (chaData.inSceneBirth)
            {
                if (FMapBirthPosManager.instance.inSceneBirths.Count > 0)
                {
                    bd = FMapBirthPosManager.instance.inSceneBirths[Random.Range(0, 
                        FMapBirthPosManager.instance.inSceneBirths.Count)];
                }
            }
            else
            {
                if (FMapBirthPosManager.instance.outSceneBirths.Count > 0)
                {
                    bd = FMapBirthPosManager.instance.outSceneBirths[Random.Range(0,
                        FMapBirthPosManager.instance.outSceneBirths.Count)];
                }
            }
            if (bd == null)
            {
                bd = FMapBirthPosManager.instance.births[Random.Range(0,
                    FMapBirthPosManager.instance.births.Count)];
            }
        }
        // The offset is uniform within the birth area centred on the point. Example: posSize (4,
        // 2) gives x in [-2, 2] and y in [-1, 1].
        Vector3 bPos = bd.birthPoint.transform.position + new Vector3(
            Random.Range(-bd.birthPoint.posSize.x / 2, bd.birthPoint.posSize.x / 2),
            Random.Range(-bd.birthPoint.posSize.y / 2, bd.birthPoint.posSize.y / 2)
            );
        BaseCharactor charactor = Instantiate(chaData.charactor, bPos, Quaternion.identity) as BaseCharactor;
        charactor.camp = CampType.Tribe;
        charactor.enableCharactor = false;
        // Tracked before the first yield, so wave loops count it before it is visible.
        AddEnemy(charactor, ignoreBoss);

        yield return new WaitForSeconds(0);
        if (chaData.normalEffect != null)
        {
            charactor.gameObject.SetActive(false);
            NormalEffect normalEffect = Instantiate(chaData.normalEffect);

            Vector3 effectPos = charactor.transform.position;
            if (normalEffect.posType == EffectPosType.Middle)
            {
                effectPos = effectPos + new Vector3(0, charactor.middlePoint.transform.localPosition.y);
            }
            else if (normalEffect.posType == EffectPosType.Top)
            {
                effectPos = effectPos + new Vector3(0, charactor.headPoint.transform.localPosition.y);
            }
            normalEffect.transform.position = effectPos;
            normalEffect.properties.Add("cha", charactor);
            normalEffect.properties.Add("noReadyPoint", chaData.noReadyPoint);
            normalEffect.properties.Add("bd", bd);
            normalEffect.SetOnFinishEvent(OnFinishInstantiateCha);
            if (normalEffect.aniEvent != null)
            {
                normalEffect.aniEvent.autoDestrory = true;
            }
            normalEffect.Active();
        }
        else
        {
            charactor.gameObject.SetActive(true);
            if (!chaData.noReadyPoint)
            {
                StartCoroutine(ForceMoveTo(charactor, bd.readyPoint.transform.position
                    , bd.readyPoint.posSize.x / 2, bd.readyPoint.posSize.y / 2));
            }
            else
            {
                charactor.enableCharactor = true;
            }
        }
    }
    /// <summary>
    /// Effect finish callback shared by wave and loop spawns; reads the character, ready-point flag
    /// and birth data stored in properties. An enemy killed during the effect is destroyed, with
    /// any exception swallowed.
    /// </summary>
    void OnFinishInstantiateCha(NormalEffect normalEffect)
    {
        BaseCharactor charator = normalEffect.properties["cha"] as BaseCharactor;
        if (!charator.dead)
        {
            bool noReadyPoint = (bool)normalEffect.properties["noReadyPoint"];
            charator.gameObject.SetActive(true);
            // Enabled here, but ForceMoveTo disables it again until the walk ends.
            charator.enableCharactor = true;
            if (!noReadyPoint)
            {
                BirthData bData = (BirthData)normalEffect.properties["bd"];
                StartCoroutine(ForceMoveTo(charator, bData.readyPoint.transform.position,
                    bData.readyPoint.posSize.x / 2, bData.readyPoint.posSize.y / 2));
            }
        }
        else
        {
            try
            {
                Destroy(charator.gameObject);
            }
            catch { }
        }
    }
    /// <summary>
    /// Walks a character to a random walkable point within ±waveX and ±waveY of target, disabled
    /// until OnFinishMove; an unwalkable pick is retried once per frame until a walkable node turns
    /// up.
    /// </summary>
    IEnumerator ForceMoveTo(BaseCharactor tempCha, Vector3 target, float waveX, float waveY)
    {
        tempCha.enableCharactor = false;
        Vector3 toPos = target + new Vector3(Random.Range(-waveX, waveX), Random.Range(-waveY, waveY));
        GridNode node = MapGridFactory.instance.GetNode(toPos);
        while (node == null || !node.walkable)
        {
            yield return new WaitForEndOfFrame();
            toPos = target + new Vector3(Random.Range(-waveX, waveX), Random.Range(-waveY, waveY));
            node = MapGridFactory.instance.GetNode(toPos);
        }
        tempCha.enableCharactor = false;
        GridNode chaNode = MapGridFactory.instance.GetNode(tempCha.transform.position);
        // The second MoveWithEvent argument is true only when the character already stands on a
        // walkable node.
        if (chaNode != null && chaNode.walkable)
        {
            tempCha.behaviour.MoveWithEvent(toPos, true, true, OnFinishMove);
        }
        else
        {
            tempCha.behaviour.MoveWithEvent(toPos, false, true, OnFinishMove);
        }
    }
    void OnFinishMove(BaseCharactor cha)
    {
        cha.enableCharactor = true;
    }
    /// <summary>
    /// _charactors drives wave advancement and the win check; _addChas holds AddNewWaveData spawns,
    /// which block victory but not wave advancement; _bossList holds tracked bosses for boss
    /// phases.
    /// </summary>
    private List<BaseCharactor> _charactors = new List<BaseCharactor>();
    private List<BaseCharactor> _addChas = new List<BaseCharactor>();
    private List<BaseCharactor> _bossList = new List<BaseCharactor>();
    /// <summary>
    /// Returns the live list itself, so changes made by callers affect wave tracking.
    /// </summary>
    public List<BaseCharactor> allChas
    {
        get
        {
            return _charactors;
        }
    }
    /// <summary>
    /// Win check run each frame after the last wave, only while battleResult is Default and no
    /// DoAWD batch runs. The backward scans drop dead tail entries and stop at the first living
    /// one, so a single living enemy in either list blocks Win.
    /// </summary>
    private void ListenEnemies()
    {
        if (FBattleManager.instance.battleResult == FBattleResultType.Default)
        {
            if (addWaveDataList.Count > 0)
            {
                return;
            }
            bool isAllDead = true;
            //先判断角色存货的，并移除死亡的
            for (int i = _charactors.Count - 1; i >= 0; i--)
            {
                if (_charactors[i] == null || (_charactors[i].dead && !_charactors[i].reborning))
                {
                    _charactors.RemoveAt(i);
                }
                else
                {
                    isAllDead = false;
                    break;
                }
            }
            if (isAllDead)
            {
                for (int i = _addChas.Count - 1; i >= 0; i--)
                {
                    if (_addChas[i] == null || (_addChas[i].dead && !_addChas[i].reborning))
                    {
                        _addChas.RemoveAt(i);
                    }
                    else
                    {
                        isAllDead = false;
                        break;
                    }
                }
            }
            //如果在增加怪物阶段的时候角色已经全死了，但是还有wave没放完，则不用处理（进来这个方法已经确定还没会有怪物)
            //如果全都死了，就胜利
            if (isAllDead)
            {
                FBattleManager.instance.Win();
            }
        }
    }
    /// <summary>
    /// Adds even null enemies to _charactors; ignoreBoss keeps boss-phase extras out of _bossList.
    /// </summary>
    private void AddEnemy(BaseCharactor enemy, bool ignoreBoss)
    {
        if (enemy != null && enemy.boss && !ignoreBoss)
        {
            _bossList.Add(enemy);
        }
        _charactors.Add(enemy);
    }

    private List<AddWaveData> addWaveDataList = new List<AddWaveData>();
    /// <summary>
    /// Ignores null or empty batches; DoAWD runs by name and keeps the batch in addWaveDataList
    /// until its last spawn, which blocks the victory in ListenEnemies.
    /// </summary>
    public void AddNewWaveData(AddWaveData awd)
    {
        if (awd != null && awd.chas.Count > 0)
        {
            StartCoroutine("DoAWD", awd);
        }
    }
    /// <summary>
    /// Same schedule as BeginNotCosWave, but without pruning _charactors first, so the empty-field
    /// shortcut relies on pruning done elsewhere; each spawn happens synchronously.
    /// </summary>
    IEnumerator DoAWD(AddWaveData awd)
    {
        addWaveDataList.Add(awd);
        float[] beginTimes = new float[awd.chas.Count];
        for (int i = 0; i < beginTimes.Length; i++)
        {
            beginTimes[i] = Time.time + awd.chas[i].startSpawnTime;
        }
        int[] spawnCounts = new int[beginTimes.Length];
        yield return new WaitForEndOfFrame();
        while (true)
        {
            bool finish = true;
            for (int i = 0; i < awd.chas.Count; i++)
            {
                ChaAddWaveData chaData = awd.chas[i];
                if (spawnCounts[i] < chaData.count)
                {
                    finish = false;
                    if (beginTimes[i] <= Time.time || _charactors.Count == 0)
                    {
                        InstantiateAddCha(chaData);
                        beginTimes[i] = Mathf.Max(beginTimes[i], Time.time);
                        beginTimes[i] = beginTimes[i] + chaData.spawnInterval;
                        spawnCounts[i]++;
                        yield return new WaitForEndOfFrame();
                    }
                }
            }
            yield return new WaitForEndOfFrame();
            if (finish)
            {
                break;
            }
        }
        addWaveDataList.Remove(awd);
    }

    /// <summary>
    /// Spawns an AddNewWaveData enemy at an out-of-scene birth, or any birth if there are none,
    /// with the batch's camp; it joins _addChas only and always walks to its ready point.
    /// </summary>
    void InstantiateAddCha(ChaAddWaveData chaData)
    {
        List<BirthData> birthList = FMapBirthPosManager.instance.outSceneBirths;
        if (birthList.Count == 0)
        {
            birthList = FMapBirthPosManager.instance.births;
        }
        BirthData bd = birthList[Random.Range(0, birthList.Count)];
        Vector3 bPos = bd.birthPoint.transform.position + new Vector3(
            Random.Range(-bd.birthPoint.posSize.x / 2, bd.birthPoint.posSize.x / 2),
            Random.Range(-bd.birthPoint.posSize.y / 2, bd.birthPoint.posSize.y / 2)
            );
        BaseCharactor charactor = Instantiate(chaData.charactor, bPos, Quaternion.identity) as BaseCharactor;
        charactor.camp = chaData.camp;
        charactor.enableCharactor = false;
        _addChas.Add(charactor);
        charactor.gameObject.SetActive(true);
        StartCoroutine(ForceMoveTo(charactor, bd.readyPoint.transform.position
                    , bd.readyPoint.posSize.x / 2, bd.readyPoint.posSize.y / 2));
    }


    /// <summary>
    /// Loop-mode counterpart of InstantiateCha with the same birth choice, but it scales stats,
    /// uses birthEffect and adds straight to _charactors, bypassing _bossList.
    /// </summary>
    IEnumerator InstantiateLoopCha(LoopChaWaveData chaData)
    {
        BirthData bd = null;
        if (chaData.birtDataIndex >= 0 && chaData.birtDataIndex < FMapBirthPosManager.instance.births.Count)
        {
            bd = FMapBirthPosManager.instance.births[chaData.birtDataIndex];
        }
        else
        {
            if (chaData.inSceneBirth)
            {
                if (FMapBirthPosManager.instance.inSceneBirths.Count > 0)
                {
                    bd = FMapBirthPosManager.instance.inSceneBirths[Random.Range(0,
                        FMapBirthPosManager.instance.inSceneBirths.Count)];
                }
            }
            else
            {
                if (FMapBirthPosManager.instance.outSceneBirths.Count > 0)
                {
                    bd = FMapBirthPosManager.instance.outSceneBirths[Random.Range(0,
                        FMapBirthPosManager.instance.outSceneBirths.Count)];
                }
            }
            if (bd == null)
            {
                bd = FMapBirthPosManager.instance.births[Random.Range(0,
                    FMapBirthPosManager.instance.births.Count)];
            }
        }
        Vector3 bPos = bd.birthPoint.transform.position + new Vector3(
            Random.Range(-bd.birthPoint.posSize.x / 2, bd.birthPoint.posSize.x / 2),
            Random.Range(-bd.birthPoint.posSize.y / 2, bd.birthPoint.posSize.y / 2)
            );
        BaseCharactor charactor = Instantiate(chaData.charactor, bPos, Quaternion.identity) as BaseCharactor;
        // Linear scaling per sub-wave past beginStrongIndex, truncated to int. Example:
        // beginStrongIndex 5, _totalWaveCount 8 and hpAddPercent 10 give add 3, so 1000 health
        // becomes 1300.
        if (_totalWaveCount > beginStrongIndex)
        {
            //这一波要增强的次数
            int add = _totalWaveCount - beginStrongIndex;
            charactor.property.baseHealth = (int)(charactor.property.baseHealth * (1 + hpAddPercent * add / 100));
            charactor.property.baseAttackPower = (int)(charactor.property.baseAttackPower * (1 + attackAddPercent * add / 100));
        }
        charactor.camp = CampType.Tribe;
        charactor.enableCharactor = false;
        // Hidden at once, unlike InstantiateCha, which hides only when an effect follows.
        charactor.gameObject.SetActive(false);
        _charactors.Add(charactor);

        yield return new WaitForSeconds(0);
        if (chaData.birthEffect != null)
        {
            NormalEffect normalEffect = Instantiate(chaData.birthEffect);

            Vector3 effectPos = charactor.transform.position;
            if (normalEffect.posType == EffectPosType.Middle)
            {
                effectPos = effectPos + new Vector3(0, charactor.middlePoint.transform.localPosition.y);
            }
            else if (normalEffect.posType == EffectPosType.Top)
            {
                effectPos = effectPos + new Vector3(0, charactor.headPoint.transform.localPosition.y);
            }
            normalEffect.transform.position = effectPos;
            normalEffect.properties.Add("cha", charactor);
            normalEffect.properties.Add("noReadyPoint", chaData.noReadyPoint);
            normalEffect.properties.Add("bd", bd);
            normalEffect.SetOnFinishEvent(OnFinishInstantiateCha);
            if (normalEffect.aniEvent != null)
            {
                normalEffect.aniEvent.autoDestrory = true;
            }
            normalEffect.Active();
        }
        else
        {
            charactor.gameObject.SetActive(true);
            if (!chaData.noReadyPoint)
            {
                StartCoroutine(ForceMoveTo(charactor, bd.readyPoint.transform.position
                    , bd.readyPoint.posSize.x / 2, bd.readyPoint.posSize.y / 2));
            }
            else
            {
                charactor.enableCharactor = true;
            }
        }
    }
}
