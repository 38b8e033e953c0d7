/*
 * Records and replays a match as a timed list of commands held in the static vedioData. While
 * recording, AddRecord stamps each command with the time since BeginRecord minus paused time, and
 * EndRecord fixes the total length. Replay runs from Update, executing every record whose time has
 * been reached, and ends once the recorded length has passed. Data is loaded from the server by
 * coroutine, cached in PlayerPrefs per user and server, and uploaded later. A replay that needs a
 * fresh level carries its mode across the load through the static _initMode.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Syrivel.Utils;
/**
 * 录相类,可以保存命令录每一步
 * */
[System.Serializable]
public class GameVedioData
{
    public string id; //录相ID
    public string levelName;  //关卡名字
    public string createTime; //创建时间
    public float timeLength;  //录相的时长
    public List<GameVedioRecord> records;  //录相的所有动作
    public List<HeroEntity> challengerHeros;
    public List<HeroEntity> defenderHeros;
    public string challengerId;
    public string defenderId;
    public string challengerIcon;
    public string defenderIcon;
    public string challengerName;
    public string defenderName;
    public float result; //比赛结果
    public string msg; //比赛留言

    public BattleResultData battleData;

    public GameVedioData()
    {
        records = new List<GameVedioRecord>();
        // The level active when the data is created is the one BeginRePlayWithNewLevel loads
        // before replaying.
        levelName = Application.loadedLevelName;
    }

    public void AddRecord(GameVedioRecord record)
    {
        records.Add(record);
    }

    public void ChangeToArchiveData()
    {
        // Below 2000 records each record is converted; at or above that count the record list and
        // battle data are dropped, leaving only the header fields to be saved.
        if (records.Count < 2000)
        {
            for(int i = 0; i < records.Count; i ++)
            {
                records[i].ChangeToArchiveData();
            }
        }
        else
        {
            records = null;
            battleData = null;
        }
    }
}

/**
 * 录相管理器
 * */
public class GameVedioManager : MonoBehaviour {

    public static GameVedioManager instance;

    /// <summary>
    /// Static, so loaded or recorded data survives the level load between loading and replaying.
    /// </summary>
    public static GameVedioData vedioData;

    public GameVedioMode mode;

    private float _startTime;

    private float _pauseTime;

    /// <summary>
    /// Total seconds spent paused during recording; it is subtracted from every record time and
    /// from the final length.
    /// </summary>
    private float _pausePassedTime;

    private bool _hasBegin;

    private bool _pause;

    private int _currentRecord;

    /// <summary>
    /// Counts the frames in which the current record has failed to run; DoCurrentRecord uses it to
    /// move past that record.
    /// </summary>
    private int _waitFrameCount;

    /// <summary>
    /// Mode requested for the next Awake; static so it crosses a level load, and Awake resets it to
    /// none after use.
    /// </summary>
    private static GameVedioMode _initMode = GameVedioMode.none;

    public GameVedioManager()
        : base()
    {
    }

    /// <summary>
    /// 开始录制
    /// </summary>
    public void BeginRecord()
    {
        mode = GameVedioMode.record;
        vedioData = new GameVedioData();
        if (GameManager.matchEntity != null)
        {
            vedioData.defenderId = GameManager.matchEntity.evbeto.subArchiveId;
            vedioData.defenderName = GameManager.matchEntity.evbeto.chaName;
            vedioData.defenderIcon = GameManager.matchEntity.evbeto.icon;
            vedioData.defenderHeros = GameManager.matchEntity.heros;
        }
        if(GameManager.evbetoEntity != null)
        {
            List<HeroEntity> heros = new List<HeroEntity>();
            vedioData.challengerId = GameManager.evbetoEntity.subArchiveId;
            vedioData.challengerName = GameManager.evbetoEntity.chaName;
            vedioData.challengerIcon = GameManager.evbetoEntity.icon;
            // The heros field is a comma-separated id list; ids the archive cannot resolve are
            // skipped, so the stored list can be shorter.
            string[] tmp = GameManager.evbetoEntity.heros.Split(',');
            foreach(var s in tmp)
            {
                HeroEntity tmpH = GameManager.archive.GetHero(s);
                if(tmpH != null)
                {
                    heros.Add(tmpH);
                }
            }
            vedioData.challengerHeros = heros;
        }
        _hasBegin = true;
        _startTime = Time.time;
    }

    /// <summary>
    /// 暂停录制
    /// </summary>
    public void PauseRecord()
    {
        // Pausing twice does not move _pauseTime, so the pause span is measured from the first
        // call.
        if (!_pause && mode == GameVedioMode.record)
        {
            _pauseTime = Time.time;
            _pause = true;
        }
    }

    /// <summary>
    /// 恢复录制
    /// </summary>
    public void ResumeRecord()
    {
        if (_pause && mode == GameVedioMode.record)
        {
            _pause = false;
            // Example: pausing at 20 s and resuming at 25 s adds 5 s, so a command issued at 30 s
            // after a start at 10 s is stamped 15 s.
            _pausePassedTime += Time.time - _pauseTime;
        }
    }

    /// <summary>
    /// 结束录制
    /// </summary>
    public void EndRecord()
    {
        if (mode == GameVedioMode.record)
        {
            vedioData.battleData = GameManager.instance.battleData;
            // Paused time is excluded here, matching the record timestamps, so the replay lasts as
            // long as the recorded play.
            vedioData.timeLength = Time.time - _startTime - _pausePassedTime;
            _hasBegin = false;
            mode = GameVedioMode.none;
            Debug.Log("录相时长：" + vedioData.timeLength);
            Debug.Log("命令条数：" + vedioData.records.Count);
        }
    }

    /// <summary>
    /// 开始播放
    /// </summary>
    public void BeginRePlay()
    {
        if(vedioData != null)
        {
            _hasBegin = true;
            _startTime = Time.time;
            mode = GameVedioMode.rePlay;
            // Replay times are compared with Time.time minus this new start, without any pause
            // offset.
            _currentRecord = 0;

            Debug.Log("录相数据条数:" + vedioData.records.Count);
        }
        else
        {
            Debug.LogError("录相数据为空，请先加载录相数据然后播放");
        }
    }

    /// <summary>
    /// 开始播放
    /// </summary>
    public void BeginRePlayWithNewLevel()
    {
        // The new level's manager reads this in Awake and starts the replay one second later,
        // while vedioData stays in its static field.
        _initMode = GameVedioMode.rePlay;
        GameManager.instance.LoadLevelByName(vedioData.levelName);
    }

    /// <summary>
    /// 结束播放
    /// </summary>
    public void EndRePlay()
    {
        _hasBegin = false;
        mode = GameVedioMode.none;
        _currentRecord = 0;

        if(GameManager.instance != null)
        {
            GameManager.instance.StopGame();
        }

        // A match that ended with an error shows the failure UI after the replay stops.
        if (vedioData.battleData.errorEnd && BattleNetUI.instance != null)
        {
            BattleNetUI.instance.Fail();
        }
    }

    /// <summary>
    /// 加载录相数据
    /// </summary>
    public void LoadVedioData(string vedioId)
    {
        LoadVedioData(vedioId, false);
    }

    /// <summary>
    /// 加载录相数据
    /// </summary>
    /// <param name="vedioId"></param>
    /// <param name="startRePlay"></param>
    public void LoadVedioData(string vedioId,bool startRePlay)
    {
        StartCoroutine(LoadVedioDataIEnumerator(vedioId, startRePlay, null));
    }

    /// <summary>
    /// 加载录相数据
    /// </summary>
    /// <param name="vedioId"></param>
    /// <param name="startRePlay"></param>
    public void LoadVedioData(string vedioId, bool startRePlay, Action<bool> OnFinishLoad)
    {
        StartCoroutine(LoadVedioDataIEnumerator(vedioId, startRePlay, OnFinishLoad));
    }

    System.Collections.IEnumerator LoadVedioDataIEnumerator(string vedioId, bool startRePlay, Action<bool> OnFinishLoad)
    {
        WWWForm wf = new WWWForm();
        wf.AddField("id", vedioId);
        WWWWraper wp = new WWWWraper(WWWUrlConst.SERVER_URL + "game/vedio/newread", wf);

        // Yielding the request suspends the coroutine until the download finishes.
        yield return wp.www;

        if (wp.status)
        {
            //解包获取数据
            Debug.Log("视频大小：" + wp.data.Length / 1024 + "kb");
            vedioData = (GameVedioData)JsonUtil.DeserializeObject(wp.data, typeof(GameVedioData));
            Debug.Log("加载视频成功");
            if (startRePlay)
            {
                // Waits half a second, reports success, then reloads the recorded level, so the
                // replay starts only after the new scene wakes.
                yield return new WaitForSeconds(0.5f);
                if (OnFinishLoad != null)
                {
                    OnFinishLoad(true);
                }
                BeginRePlayWithNewLevel();
            }
            else
            {
                if (OnFinishLoad != null)
                {
                    OnFinishLoad(true);
                }
            }
        }
        else
        {
            // The callback gets false before logging whenever the request status is not
            // successful, whether or not an error text is present.
            if (OnFinishLoad != null)
            {
                OnFinishLoad(false);
            }
            if (wp.error != null)
            {
                Debug.Log("出错了:" + wp.error);
            }
            if (!wp.status)
            {
                Debug.Log(wp.status + ":" + wp.msg);
            }
        }
    }

    public void SaveVedioDataToLocal()
    {
        try
        {
            // Blank messages are left as they are; others pass through
            // LanguageUtil.ReplaceIgnoreWords before saving.
            if (vedioData.msg != null && vedioData.msg.Trim() != string.Empty)
            {
                vedioData.msg = LanguageUtil.ReplaceIgnoreWords(vedioData.msg);
            }
            vedioData.battleData = GameManager.instance.battleData;
            vedioData.ChangeToArchiveData();
            string jsonDataStr = JsonUtil.SerializeObject(vedioData);
            string serverName = "local";
            if (ServerManger.instance.currentServer != null)
            {
                serverName = ServerManger.instance.currentServer.serverName;
            }
            // There is one slot per user and server, with "local" used when no server is selected,
            // so each save overwrites the previous unsent replay.
            string key = WWWNetwork.username + "_" + serverName + "_LocalVedioData";
            PlayerPrefs.SetString(key, jsonDataStr);
        }
        catch (Exception e)
        {
            Debug.Log("保缓存录相数据到本地出错:" + e);
        }
    }

    public static void SaveLocalVedioDataToServer()
    {
        try
        {
            string serverName = "local";
            if (ServerManger.instance.currentServer != null)
            {
                serverName = ServerManger.instance.currentServer.serverName;
            }
            string key = WWWNetwork.username + "_" + serverName + "_LocalVedioData";
            if (PlayerPrefs.HasKey(key))
            {
                WWWForm wf = new WWWForm();
                string jsonDataStr = PlayerPrefs.GetString(key);
                // The cached entry is removed as soon as it is read, before the upload starts.
                PlayerPrefs.DeleteKey(key);
                wf.AddField("data", jsonDataStr);
                WWWNetwork.instance.Connect(WWWUrlConst.SERVER_URL + "game/vedio/newsave", wf, OnFinishSaveVedioData);
            }
        }
        catch (Exception e)
        {
            Debug.Log("保存录相数据出错:" + e);
        }
    }

    private static void OnFinishSaveVedioData(WWWWraper wp)
    {
        // After a completed request without a transport error, the key is cleared whether or not
        // the server reported success.
        if (wp.isDone)
        {
            if (wp.error != null)
            {
                Debug.Log("出错了:" + wp.error);
            }
            else
            {
                if (!wp.status)
                {
                    Debug.Log(wp.status + ":" + wp.msg);
                }
                else
                {
                    Debug.Log("保存成功");
                }
                string serverName = "local";
                if (ServerManger.instance.currentServer != null)
                {
                    serverName = ServerManger.instance.currentServer.serverName;
                }
                string key = WWWNetwork.username + "_" + serverName + "_LocalVedioData";
                PlayerPrefs.DeleteKey(key);
            }
        }
    }

    /// <summary>
    /// 添加录相
    /// </summary>
    /// <param name="id">录相对象ID</param>
    /// <param name="command">录相对象的行为方法</param>
    /// <param name="args">参数</param>
    public GameVedioRecord AddRecord(string id, string command, params object[] args)
    {
        GameVedioRecord record = new GameVedioRecord();
        // The stamp excludes paused seconds. vedioData must exist, so BeginRecord has to run
        // before the first record is added.
        record.t = Time.time - _startTime - _pausePassedTime;
        record.id = id;
        record.m = command;
        record.SetArgs(args);
        vedioData.AddRecord(record);

        return record;
    }

    public bool hasBegin
    {
        get
        {
            return _hasBegin;
        }
    }

    /// <summary>
    /// 获取已录相时长
    /// </summary>
    public float hasRecordTimeLength
    {
        get
        {
            if(mode != GameVedioMode.record)
            {
                return 0;
            }
            // Counts every second since BeginRecord, paused ones included, unlike the record
            // timestamps.
            return Time.time - _startTime;
        }
    }

    /// <summary>
    /// 获取已回放时长
    /// </summary>
    public float hasReplayedTimeLength
    {
        get
        {
            if (mode != GameVedioMode.rePlay)
            {
                return 0;
            }
            return Time.time - _startTime;
        }
    }

    /// <summary>
    /// 开始回放时间
    /// </summary>
    public float startTime
    {
        get
        {
            return _startTime;
        }
    }

    /// <summary>
    /// 获取剩余回放时长
    /// </summary>
    public float leftReplayTimeLength
    {
        get
        {
            if (mode != GameVedioMode.rePlay)
            {
                return 0;
            }
            // Example: a replay started at 100 s for a 60 s video has 30 s left when Time.time is
            // 130.
            return _startTime + vedioData.timeLength - Time.time;
        }
    }

    void Awake()
    {
        instance = this;
        // Only the manager created first after a request sees _initMode, since Awake clears it at
        // the end.
        if(_initMode == GameVedioMode.record)
        {
            BeginRecord();
        }
        else if(_initMode == GameVedioMode.rePlay)
        {
            mode = GameVedioMode.rePlay;
            Invoke("BeginRePlay", 1f);
        }

        Debug.Log("视频模式：" + mode);
        _initMode = GameVedioMode.none;
    }

    // Update is called once per frame
    void Update()
    {
        if (mode == GameVedioMode.rePlay && _hasBegin)
        {
            DoCurrentRecord();
        }
    }

    void DoCurrentRecord()
    {
        if (vedioData == null) return;
        // All records have run; the replay ends only once the recorded length has elapsed, so
        // trailing idle time is still played out.
        if (_currentRecord >= vedioData.records.Count)
        {
            if (leftReplayTimeLength <= 0)
            {
                EndRePlay();
            }
        }
        else
        {
            GameVedioRecord current = vedioData.records[_currentRecord];
            // Recursing after each advance runs every record already due within the same frame.
            if (current.t <= Time.time - _startTime)
            {
                // A record whose DoCommand returns false is tried again next frame. Once 11 frames
                // have failed, the following attempt advances whatever its result.
                if (current.DoCommand() || _waitFrameCount > 10)
                {
                    _waitFrameCount = 0;
                    _currentRecord++;
                    DoCurrentRecord();
                }
                else
                {
                    _waitFrameCount++;
                }
            }
        }
    }
}
