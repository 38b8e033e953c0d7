/*
 * Holds the game's shared static state and one scene component that tracks whether a battle is
 * running and drives level loads. The static state covers per-camp hero and skill lists, hero
 * birth points, the loaded archive, and the current map and mode. Saving splits the in-memory
 * archive into a share part and a per-alias sub part. Both are written as JSON to PlayerPrefs
 * under keys built from server URL, username and alias, then posted to the server; standalone mode
 * instead stores the whole archive under one fixed key. Loading reverses the split and accepts
 * local parts only when their stored username matches the current one. Creating or switching a sub
 * archive goes through the server, with the caller's callback parked in a static field until the
 * response arrives.
 */
using UnityEngine;
using System.Collections;
using Syrivel.Utils;
using System;
using System.Text;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {
	private const string BEGIN_TIME = "beginTime";
	private const string TOTAL_TIME = "totalTime";
	/// <summary>
	/// Assigned in Awake with no duplicate check, so the most recently awakened GameManager is the
	/// one returned by instance.
	/// </summary>
	private static GameManager _instance = null;

	public static bool noUserId = false; //为true时，允许输入账号密码登录，否则从账号列表选择账号登录
	public static bool showThirdPay = false; //第3方付款控制
	public static bool evbetoDisabled = false;//禁用天神挑战
	public static int rewardDiamond = 0; //获取到的宝石

	/// <summary>
	/// Static, so these survive scene loads; Clear empties them together with the skills, birth
	/// points and player status.
	/// </summary>
	public static List<HeroEntity> allianceHeros = new List<HeroEntity>();
	public static List<HeroEntity> tribeHeros = new List<HeroEntity>();


	public static List<PlayerSkillEntity> allianceSkills = new List<PlayerSkillEntity>();
	public static List<PlayerSkillEntity> tribeSkills = new List<PlayerSkillEntity>();

	/// <summary>
	/// Keyed by hero name, one dictionary per camp; written by SetBirthPos and read by GetBirthPos.
	/// </summary>
	public static Dictionary<string,Vector3> aHeroBirthPoints = new Dictionary<string,Vector3>();
	public static Dictionary<string, Vector3> tHeroBirthPoints = new Dictionary<string,Vector3>();

	/// <summary>
	/// One status per camp; emptied by Clear.
	/// </summary>
	public static Dictionary<CampType,NetPlayerStatus> netPStatus = new Dictionary<CampType,NetPlayerStatus>();

	public bool debug{
		get{
			// Read from the config on every access, so a config change takes effect at once.
			return GameInitConfigUtil.config.debugVersion;
		}
	}
	
	// single ton
	public static GameManager instance{
		get{
			return _instance;
		}
	}

	public static bool inMainScene{
		get{
			// True only while the loaded scene is named "main", the same name TurnToMainMenu
			// loads.
			if(Application.loadedLevelName=="main"){
				return true;
			}
			return false;
		}
	}

	public static bool inLoginScene{
		get{
			if(Application.loadedLevelName=="login"){
				return true;
			}
			return false;
		}
	}

	public static bool inIntroScene{
		get{
			if(Application.loadedLevelName=="battleIntro"){
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Unity runs every Awake of a loaded scene before any Start, so other components can use
	/// instance from their Start.
	/// </summary>
	private void Awake()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		_instance = this;
	}

	void Start ()
	{
		HeroResourceManager.LoadAll ();
    }

	public bool IsDebug()
	{
		// True when the config's debug flag is set or the current network username is exactly
		// "test".
		if(debug || WWWNetwork.username == "test")
		{
			return true;
		}
		return false;
	}

	//账号是否登录
	public static bool isLogin{
		get{
			// debugMode short-circuits to true whatever the network login state is.
			if(debugMode){return true;}
			return Syrivel.Utils.WWWNetwork.isLogin;
		}
	}

	[HideInInspector]
	public BattleResultData battleData;
	/// <summary>
	/// Invoked by SetIsBegin: gameBeingEvent on true, gameStopEvent on false.
	/// </summary>
	public Action gameBeingEvent;
	public Action gameStopEvent;
	public bool _isBegin = false;
	
	/// <summary>
	/// Acts only when GlobalUtil.IsMine(this) is true. SetIsBegin fires gameBeingEvent before
	/// battleData is replaced, so listeners still see the previous battle's data, or null on the
	/// first battle.
	/// </summary>
	public void BeginGame ()
	{
		if (GlobalUtil.IsMine (this)) {
			SetIsBegin (true);
			battleData = new BattleResultData ();
			battleData.beginTime = Time.time;
		}

	}
	
	/// <summary>
	/// gameStopEvent fires before endTime is written. endTime is set only if BeginGame created
	/// battleData earlier.
	/// </summary>
	public void StopGame ()
	{
		if (GlobalUtil.IsMine (this)) {
			SetIsBegin (false);
			if (battleData != null) {
				battleData.endTime = Time.time;
			}
		}
	}


	private void SetIsBegin (bool result)
	{
		_isBegin = result;
		if (result) {
			if (gameBeingEvent != null) {
				gameBeingEvent ();
			}
		} else {
			if (gameStopEvent != null) {
				gameStopEvent ();
			}
		}
	}

	public bool isBegin
	{
		get{
			return _isBegin;
		}
	}


	/// <summary>
	/// Loads by index directly, so the bookkeeping in LoadLevelByName is skipped: mapName, the
	/// archive's scene index, analytics and the curtain.
	/// </summary>
	public void LoadLevel (int level)
	{
		Application.LoadLevel (level);
	}

	public void RandLoadBattleNetMap ()
	{
		// The int overload of Random.Range excludes the upper bound, so three maps give r in 0..2.
		// An empty list gives Range(0,0), which returns 0, and the index lookup then throws.
		int r = UnityEngine.Random.Range (0, GameInitConfigUtil.config.battleNetMaps.Length);
		LoadLevelByName (GameInitConfigUtil.config.battleNetMaps [r]);
	}

	//保存当前大地图场景到档案
	public static int bigSceneIndexTemp;

	public void LoadLevelByName (string levelName)
	{

		// mapName is set before the curtain load starts, so scripts in the new scene can read it.
		GAUtil.StarLevel (levelName);
		if (archive != null) {
			archive.otherData.bigSecneIndex = bigSceneIndexTemp;
		}

		mapName = levelName;
        FBManager.EnterFB (levelName);
		CurtainManager.LoadLevel (levelName);
	}

	public static string firstFinishMap;
	public void TurnToMainMenu ()
	{
		LoadLevelByName ("main");
	}

	public void Relogin (float delayTime)
	{
		StartCoroutine (DoRelogin (delayTime));
	}

	/// <summary>
	/// Runs as a coroutine on this component, so destroying or disabling its GameObject before the
	/// delay ends stops it and login is never loaded. The load bypasses LoadLevelByName.
	/// </summary>
	private IEnumerator DoRelogin (float delayTime)
	{
		yield return new WaitForSeconds (delayTime);
		Application.LoadLevel ("login");
	}

	
	/// <summary>
	/// Resets only the per-battle collections; archive, camp, map and mode fields keep their
	/// values.
	/// </summary>
	public static void Clear ()
	{
		allianceHeros.Clear ();
		allianceSkills.Clear ();

		tribeHeros.Clear ();
		tribeSkills.Clear ();

		netPStatus.Clear ();


		aHeroBirthPoints.Clear ();tHeroBirthPoints.Clear ();
	}

	/// <summary>
	/// When null, UpdateRuntime, SaveGame and SaveGameDirect return without doing anything.
	/// </summary>
	public static GameArchiveEntity archive;
	public static CampType camp;
	
	public static string mapName;
	public static int mapNeedPhyPower;
	public static MapMode mapMode;
	public static GameMode gameMode;

	
	public static EvbetoMatchResult matchEntity;
	
	public static EvbetoEntity evbetoEntity;
	
	
	
	/// <summary>
	/// A non-null knightName takes priority over charactorName for the lookup. Nothing changes when
	/// the archive is null or has no hero of that name.
	/// </summary>
	public static void UpdateHeroLevel (BaseCharactor hero)
	{
		HeroEntity heroEntity;
		if(hero.knightName!=null){
			heroEntity = GetHeroEntiy(hero.knightName);
		}else{
			heroEntity = GetHeroEntiy(hero.charactorName);
		}
		if (heroEntity != null) {
			heroEntity.level = hero.property.level;
			heroEntity.exp = hero.property.experience;
		}
	}


	public static void UpdateHeroStar (BaseCharactor hero)
	{
		HeroEntity heroEntity;
		if (hero.knightName != null) {
			heroEntity = GetHeroEntiy (hero.knightName);
		} else {
			heroEntity = GetHeroEntiy (hero.charactorName);
		}
		if (heroEntity != null) {
			heroEntity.starCount = hero.property.starCount;
			heroEntity.soulcount = hero.property.soulCount;
		}
	}
	
	
	/// <summary>
	/// Linear scan where the first name match wins. Returns null when there is no archive or no
	/// match.
	/// </summary>
	public static HeroEntity GetHeroEntiy (string heroName)
	{
		if (archive != null) {
			for(int i=0;i<archive.heros.Count;i++){
				if(archive.heros[i].heroName == heroName){
					return archive.heros[i];
				}
			}
		}
		return null;
	}

	//专门用来测试的
	public bool debugDrop=false;
	/// <summary>
	/// Time.time at which the runtime not yet added to archive.runTime began; starts at 0.
	/// </summary>
	private static float _beginTime = 0;

	/// <summary>
	/// Adds whole seconds since the last call and restarts the interval. For example, _beginTime
	/// 10.0 and Time.time 15.7 add 5 and set _beginTime to 15.7, so the 0.7 s fraction is dropped.
	/// With no archive the interval is not reset.
	/// </summary>
	public static void UpdateRuntime ()
	{
		if (archive == null) {
			return;
		}
		archive.runTime += (int)(Time.time - _beginTime);//mabe 会溢出,不过先这么写
		_beginTime = Time.time;
	}

	//统一archive_key前缀
	private static string archiveKeyPre
	{
		// With server URL "U" and username "u1" this yields "U_u1_". Suffixes that start with "_"
		// then give keys such as "U_u1__shareArchive_".
		get{
			return WWWUrlConst.SERVER_URL+"_"+WWWNetwork.username+"_";
		}
	}
	
	//给登录界面用的
	private static string GetArchiveKeyPre(string username)
	{
		// Same prefix for a username other than the logged-in one; hasLocalArchive and
		// DeleteArchive build it inline with the server URL passed in.
		return WWWUrlConst.SERVER_URL+"_"+username+"_";
	}

	//强制存档
	public static void SaveGameDirect()
	{
		// Synchronous variant of SaveGame: serialization and the PlayerPrefs writes finish before
		// it returns. A failure in the video upload is only logged and does not stop the save. It
		// always sends exit as "false" and reports to OnFinishSaveArchive.
		if (archive == null) {
			return;
		}
		// Runtime is folded in before Validate and serialization so the saved archive includes it.
		UpdateRuntime ();
		archive.Validate ();
		if(standalone){
			SaveAsStandaloneArchiveDirect();
			return;
		}
		
		string deviceId = GlobalUtil.GetDeviceId();
		
		SubArchiveEntity subArchive = new SubArchiveEntity();
		ShareArchiveEntity shareArchive = new ShareArchiveEntity();
		ArchiveUtil.ChangeOldToNew (archive, ref shareArchive, ref subArchive);
		subArchive.deviceId = deviceId;
		try {
			GameVedioManager.SaveLocalVedioDataToServer ();
		} catch (Exception e) {
			Debug.Log (e);
		}
		
		// GetLocalShareArchive and GetLocalSubArchive reject stored parts whose username differs
		// from the current one.
		shareArchive.otherData.username = WWWNetwork.username;
		subArchive.otherData.username = WWWNetwork.username;
		
		var shareKey = archiveKeyPre+"_shareArchive_";
		var subKey = archiveKeyPre+"_subarchive_"+WWWNetwork.alias;
		try {
			string subArchiveStr = JsonUtil.SerializeObject(subArchive);
			string shareArchiveStr = JsonUtil.SerializeObject(shareArchive);
			
			// The local copy is written before the request, so it exists even when the upload
			// fails.
			PlayerPrefs.SetString (subKey,subArchiveStr);
			PlayerPrefs.SetString(shareKey ,shareArchiveStr);

			GameDataUtil.instance.Clear();
			string enDeviceId = 	SecurityUtil.EncodeConst (GlobalUtil.GetDeviceId ());
			string enUsername = SecurityUtil.EncodeConst(WWWNetwork.username);

			string enPassword= SecurityUtil.EncodeConst(WWWNetwork.password);
			WWWForm form = new WWWForm ();

			form.AddField ("shareData", shareArchiveStr);
			form.AddField ("subData", subArchiveStr);
			form.AddField ("safeData", "false");

			form.AddField ("alias", WWWNetwork.alias);
			form.AddField ("uEnstr", enUsername);
			form.AddField ("pEnstr", enPassword);
			form.AddField ("exit","false");
			form.AddField ("deviceIdEnstr", enDeviceId);
			WWWNetwork.instance.Connect (WWWUrlConst.SERVER_URL + "game/newarchive/saveArchive",
			                             form, OnFinishSaveArchive);
		} catch (Exception e) {
			Debug.Log (e);
		}
		
	}
	
	public static void SaveGame()
	{
		SaveGame (WWWNetwork.alias, null);
	}
	
	public static void SaveGame(WWWNetworkRequestFinished OnFinish)
	{
		SaveGame (WWWNetwork.alias, OnFinish);
	}
	
	public static void SaveGame(string alias)
	{
		SaveGame (alias, null);
	}
	
	public static void SaveGame(string alias, WWWNetworkRequestFinished OnFinish)
	{
		SaveGame (alias, false, OnFinish);
	}
	
	/// <summary>
	/// Every overload ends here. The archive is split on the calling thread, so later changes to
	/// archive do not reach this save. JSON serialization runs through ThreadLoom.RunAsync, and the
	/// PlayerPrefs writes and the request are queued back onto the main thread. The catch covers
	/// only the setup before that hand-off, and it calls OnFinish with null.
	/// </summary>
	public static void SaveGame(string alias, bool exitGame, WWWNetworkRequestFinished OnFinish)
	{
		if (archive == null) {
			return;
		}
		UpdateRuntime ();
		archive.Validate ();

		// Standalone mode skips the split and the network and stores the whole archive locally.
		if(standalone){
			SaveAsStandaloneArchive();
			GameDataUtil.instance.Clear();
			return;
		}
		try {

			string deviceId = GlobalUtil.GetDeviceId ();
			SubArchiveEntity subArchive = new SubArchiveEntity ();
			ShareArchiveEntity shareArchive = new ShareArchiveEntity ();
			ArchiveUtil.ChangeOldToNew (archive, ref shareArchive, ref subArchive);
			shareArchive.otherData.username = WWWNetwork.username;
			subArchive.otherData.username = WWWNetwork.username;
			subArchive.deviceId = deviceId;

			GameVedioManager.SaveLocalVedioDataToServer();
			ThreadLoom.RunAsync (delegate() {
				string subArchiveStr = null;
				lock(subArchive){
					subArchiveStr = JsonUtil.SerializeObject (subArchive);
				}

				string shareArchiveStr = null;
				lock(shareArchive){
					shareArchiveStr = JsonUtil.SerializeObject (shareArchive);
				}

				ThreadLoom.QueueOnMainThread(delegate() {
					
					var shareKey = archiveKeyPre + "_shareArchive_";
					// alias is the captured parameter, so the key stays the one requested even if
					// WWWNetwork.alias changes before this delegate runs.
					var subKey = archiveKeyPre + "_subarchive_" + alias;
					
					PlayerPrefs.SetString (subKey, subArchiveStr);
					PlayerPrefs.SetString (shareKey, shareArchiveStr);
					
					GameDataUtil.instance.Clear();
					string enDeviceId = 	SecurityUtil.EncodeConst (GlobalUtil.GetDeviceId ());
					string enUsername = SecurityUtil.EncodeConst(WWWNetwork.username);
					string enPassword= SecurityUtil.EncodeConst(WWWNetwork.password);
					WWWForm form = new WWWForm ();
					form.AddField ("shareData", shareArchiveStr);
					form.AddField ("subData", subArchiveStr);
					form.AddField ("alias", alias);
					form.AddField ("safeData", "false");
					
					form.AddField ("uEnstr", enUsername);
					form.AddField ("pEnstr", enPassword);
					
					// Concatenating a bool gives "True" or "False" with a capital letter.
					form.AddField ("exit", exitGame + string.Empty);
					form.AddField ("deviceIdEnstr", enDeviceId);
					
					
					// A caller-supplied OnFinish replaces OnFinishSaveArchive, so its logging and
					// its errorCode 9 handling do not run.
					if (OnFinish != null) {
						WWWNetwork.instance.Connect (WWWUrlConst.SERVER_URL + "game/newarchive/saveArchive",
						                             form, OnFinish);
					} else {
						WWWNetwork.instance.Connect (WWWUrlConst.SERVER_URL + "game/newarchive/saveArchive", 
						                             form, OnFinishSaveArchive);
					}
				});
			});
		} catch (Exception e) {
			Debug.Log (e);
			if(OnFinish != null)
			{
				OnFinish(null);
			}
		}
	}
	
	
	/// <summary>
	/// Three outcomes: a transport error, server success, or server failure. Only failure with
	/// errorCode 9 does more than log, showing the LoginOffFrameManager panel when one exists.
	/// </summary>
	private static void OnFinishSaveArchive (WWWWraper wp)
	{
		if (wp.error != null) {
			Debug.Log ("保存共享与子存档出错:" + wp.error);
		} else {
			if (wp.status) {
				Debug.Log ("保存共享与子存档成功");
			} else {
				Debug.Log ("保存共享与子存档失败:" + wp.msg + "");
				int errorCode = wp.errorCode;
				if (errorCode == 9) {
					if(LoginOffFrameManager.instance!=null){
						LoginOffFrameManager.instance.Show();
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// Both parts must load; a missing, unparsable or other-user part on either side makes the
	/// result null.
	/// </summary>
	public static GameArchiveEntity GetLocalArchive ()
	{
		GameArchiveEntity archive = null;
		ShareArchiveEntity shareArchive = GetLocalShareArchive ();
		SubArchiveEntity subArchive = GetLocalSubArchive ();
		if (shareArchive != null && subArchive != null) {
			archive = new GameArchiveEntity ();
			ArchiveUtil.ChangeNewToOld (shareArchive, subArchive, ref archive);
		}
		return archive;
	}



	/// <summary>
	/// Returns null when nothing is stored. Unparsable data is deleted, so the next call returns
	/// null instead of failing again.
	/// </summary>
	public static GameArchiveEntity GetStandaloneArchive ()
	{
		GameArchiveEntity archive = null;
		string key = "standalone_archive_key";
		if(PlayerPrefs.HasKey(key))
		{
			try{
				string str = PlayerPrefs.GetString(key);
				archive = (GameArchiveEntity)JsonUtil.DeserializeObject(str,typeof(GameArchiveEntity));
			}catch(Exception e)
			{
				Debug.Log("解析单机存档出错:"+e);
				PlayerPrefs.DeleteKey(key);
			}
		}
		return archive;
	}


	public static bool hasStandaloneArchive{
		get{
			string key = "standalone_archive_key";
			return PlayerPrefs.HasKey(key);
		}
	}

	public static void SaveAsStandaloneArchive ()
	{
		if (archive == null) {
			return;
		}

		// Serialized on the calling thread, so the stored text reflects the archive at call time.
		// Only the PlayerPrefs write is deferred to the main-thread queue.
		string encodeArchiveStr = JsonUtil.SerializeObject (archive);
		ThreadLoom.RunAsync (delegate() {
			ThreadLoom.QueueOnMainThread(delegate() {
				string key = "standalone_archive_key";
				PlayerPrefs.SetString (key, encodeArchiveStr);
				Debug.Log("异步保存单机存档");
			});
		});
	}

	public static void SaveAsStandaloneArchiveDirect()
	{
		if (archive == null) {
			return;
		}
		// Writes at once, overwriting any earlier standalone save.
		string encodeArchiveStr = JsonUtil.SerializeObject (archive);

		string key = "standalone_archive_key";
		PlayerPrefs.SetString (key, encodeArchiveStr);
		Debug.Log ("保存单机存档");
	}

	public static void DeleteStandaloneArchive()
	{
		string key = "standalone_archive_key";
		if (PlayerPrefs.HasKey (key)) {
			PlayerPrefs.DeleteKey(key);
		}
	}
	
	public static float lastSaveTime {
		get {
			// Time.time of the last UpdateRuntime, which SaveGame and SaveGameDirect call before
			// saving.
			return _beginTime;
		}
	}
	
	
	/// <summary>
	/// Builds the new sub from the initial template, seeded from the current share data. newSub and
	/// diamondCost travel in the request properties so the response handler gets them back. The
	/// callback sits in a static field, so an overlapping call replaces it and only the latest one
	/// is invoked.
	/// </summary>
	public static void CreateSubArchive (string alias, int diamondCost, Action<bool, int> OnFinishLoad)
	{
		ShareArchiveEntity shareArchive = new ShareArchiveEntity ();
		SubArchiveEntity subArchive = new SubArchiveEntity ();
		
		OnFinishCreateSubCallFun = OnFinishLoad;

		ArchiveUtil.ChangeOldToNew(archive, ref shareArchive, ref subArchive);
		SubArchiveEntity newSub = GlobalInitArchiveManager.instance.initArchive.CreateSubArchive();
		newSub.InitByShareArchive(shareArchive);
		newSub.alias = alias;
		
		Dictionary<string, object> properties = new Dictionary<string, object>();
		properties.Add("newSub",newSub);
		
		properties.Add("diamondCost",diamondCost);
		
		WWWForm wf = new WWWForm();
		ThreadLoom.RunAsync (delegate() {
			string encodeStr = newSub.ToEncodeStr();
			ThreadLoom.QueueOnMainThread(delegate() {
				wf.AddField("data",encodeStr);
				wf.AddField("alias",alias);
				WWWNetwork.instance.Connect(WWWUrlConst.SERVER_URL+"game/newarchive/createSub", wf, OnFinishCreateSubArchive,properties);
			});
		});
	}
	
	private static void OnFinishCreateSubArchive (WWWWraper wp)
	{
		if (wp.error != null) {
			Debug.Log ("创建子存档出错:" + wp.error);
			if (OnFinishCreateSubCallFun != null) {
				// 500 stands in for transport failures; server failures pass the server's
				// errorCode.
				OnFinishCreateSubCallFun (false, 500);
			}
		} else {
			if (wp.status) {
				// Diamonds are deducted before the save. SaveGame splits the archive synchronously
				// under the old alias, so that snapshot is taken before newSub overwrites the
				// archive.
				int diamondCost = (int)wp.properties["diamondCost"];
				archive.AddDiamond(-diamondCost);
				SaveGame(WWWNetwork.alias);
				SubArchiveEntity newSub = (SubArchiveEntity)wp.properties["newSub"];
				ArchiveUtil.InitOldArchiveBySubArchive(archive,newSub);
				
				WWWNetwork.alias = newSub.alias;
				LoginTools.SetAlias (WWWNetwork.username, newSub.alias);
				instance.TurnToMainMenu ();
				if (OnFinishCreateSubCallFun != null) {
					OnFinishCreateSubCallFun (true, 0);
				}
			} else {
				int errorCode = wp.errorCode;
				if (errorCode == 4) {
					Debug.Log ("加载存档失败:用户名不可用");
				} else {
					Debug.Log ("加载存档失败:" + wp.msg + "");
				}
				if (OnFinishCreateSubCallFun != null) {
					OnFinishCreateSubCallFun (false, wp.errorCode);
				}
			}
		}
	}
	
	
	private static Action <bool> OnFinishLoadSubCallFun;
	private static Action<bool, int> OnFinishCreateSubCallFun;
	/// <summary>
	/// Returns without invoking OnFinishLoad when the alias is already current, so the caller gets
	/// no callback in that case.
	/// </summary>
	public static void LoadSubArchive (string alias, Action <bool> OnFinishLoad)
	{
		if (alias == WWWNetwork.alias) {
			Debug.Log ("当前存档即要加载的存档");
			return;
		}
		OnFinishLoadSubCallFun = OnFinishLoad;

		WWWForm form = new WWWForm();
		form.AddField ("alias", alias);
		WWWNetwork.instance.Connect (WWWUrlConst.SERVER_URL + "game/newarchive/loadSub",
		                             form, OnFinishLoadSubArchive);
	}
	
	private static void OnFinishLoadSubArchive (WWWWraper wp)
	{
		if (wp.error != null) {
			Debug.Log ("加载存档出错:" + wp.error);
			if (OnFinishLoadSubCallFun != null) {
				OnFinishLoadSubCallFun (false);
			}
		} else{
			if (wp.status) {
				// Saves current progress under the old alias before switching. Decoding and
				// deserialization of the response then run through ThreadLoom.
				SaveGame(WWWNetwork.alias);
				ThreadLoom.RunAsync (delegate() {
					SubArchiveEntity subArchive = JsonUtil.DeserializeObject<SubArchiveEntity>(SecurityUtil.DecodeConst(wp.dataString));
					ThreadLoom.QueueOnMainThread(delegate() {
						ShareArchiveEntity shareArchive = new ShareArchiveEntity ();
						SubArchiveEntity oldSubArc = new SubArchiveEntity ();

						ArchiveUtil.ChangeOldToNew(archive, ref shareArchive, ref oldSubArc);
						
						// The current share data is kept, and only the sub part comes from the
						// server. The archive is rebuilt from both into the static field.
						subArchive.InitByShareArchive(shareArchive);
						ArchiveUtil.ChangeNewToOld(shareArchive, subArchive, ref archive);
						//改alias
						WWWNetwork.alias = subArchive.alias;
						LoginTools.SetAlias (WWWNetwork.username, subArchive.alias);
						instance.TurnToMainMenu ();
						if (OnFinishLoadSubCallFun != null) {
							OnFinishLoadSubCallFun (true);
						}
					});
				});
			} else {
				Debug.Log ("加载存档失败:" + wp.msg + "");
				if (OnFinishLoadSubCallFun != null) {
					OnFinishLoadSubCallFun (false);
				}
			}
		} 
	}
	
	//获取本地共享存档
	public static ShareArchiveEntity GetLocalShareArchive ()
	{
		// Null when the key is absent or the stored username differs. Unparsable data is deleted.
		// A non-null bag list from GameDataUtil replaces the stored bag items.
		ShareArchiveEntity shareArchive = null;
		var key = archiveKeyPre + "_shareArchive_";
		
		if(PlayerPrefs.HasKey(key))
		{
			try{
				string str = PlayerPrefs.GetString(key);
				shareArchive = (ShareArchiveEntity)JsonUtil.DeserializeObject(str,typeof(ShareArchiveEntity));
				if(shareArchive.otherData.username!=WWWNetwork.username)
				{
					shareArchive = null;
				}
				else{
					List<ItemEntity> bagItems = GameDataUtil.instance.GetBackItems();
					if(bagItems!=null){
						shareArchive.bag.items = bagItems;
					}
				}
			}catch(Exception e)
			{
				Debug.Log("解析本地共享存档出错:"+e);
				PlayerPrefs.DeleteKey(key);
			}
		}
		return shareArchive;
	}
	
	public static bool hasLocalArchive(string serverurl, string username, string alias)
	{
		// True only when both the alias's sub key and the user's share key exist.
		string archiveKeyPre = serverurl+"_"+username+"_";
		var subKey = archiveKeyPre + "_subarchive_" + alias;
		var shareKey = archiveKeyPre + "_shareArchive_";
		return PlayerPrefs.HasKey(subKey) && PlayerPrefs.HasKey(shareKey);
	}
	
	public static void DeleteArchive(string username, string alias, string serverurl)
	{
		// Any null argument deletes nothing. The share key has no alias, so deleting it affects
		// every alias of that user on that server.
		if(username!=null && alias!=null && serverurl!=null)
		{
			string archiveKeyPre = serverurl+"_"+username+"_";
			var subKey = archiveKeyPre + "_subarchive_" + alias;
			var shareKey = archiveKeyPre + "_shareArchive_";
			PlayerPrefs.DeleteKey (subKey);
			PlayerPrefs.DeleteKey (shareKey);
		}
	}
	
	//获取本地子存档
	public static SubArchiveEntity GetLocalSubArchive ()
	{
		SubArchiveEntity subArchive = null;
		// Keyed by the current alias, with the same username check and the same deletion of
		// unparsable data as the share lookup.
		var key = archiveKeyPre +"_subarchive_" + WWWNetwork.alias;
		if(PlayerPrefs.HasKey(key))
		{
			try{
				string str = PlayerPrefs.GetString(key);
				subArchive = (SubArchiveEntity)JsonUtil.DeserializeObject(str,typeof(SubArchiveEntity));
				if(subArchive.otherData.username!=WWWNetwork.username)
				{
					subArchive = null;
				}
			}catch(Exception e)
			{
				Debug.Log("解析本地共享存档出错:"+e);
				PlayerPrefs.DeleteKey(key);
			}
		}
		return subArchive;
	}
	
	public static int GetRestPSkillPoint ()
	{
		return GlobalUtil.GetRestPSkillPoints ();
	}
	
	public static void SetBirthPos (CampType camp, string heroName, Vector3 pos)
	{
		// Inserts or overwrites. Camps other than Alliance and Tribe are ignored.
		if (camp == CampType.Alliance) {
			if (aHeroBirthPoints.ContainsKey (heroName)) {
				aHeroBirthPoints[heroName] = pos;
			} else {
				aHeroBirthPoints.Add (heroName, pos);
			}
		} else if (camp == CampType.Tribe) {
			if (tHeroBirthPoints.ContainsKey (heroName)) {
				tHeroBirthPoints[heroName] = pos;
			} else {
				tHeroBirthPoints.Add(heroName,pos);
			}
		}
		
	}
	
	public static Vector3 GetBirthPos (CampType cmap, string heroName)
	{
		if (cmap == CampType.Alliance) {
			if (aHeroBirthPoints.ContainsKey (heroName)) {
				return aHeroBirthPoints [heroName];
			}
		} else if (cmap == CampType.Tribe) { 
			if (tHeroBirthPoints.ContainsKey (heroName)) {
				return tHeroBirthPoints [heroName];
			}
		}
		// Unknown heroes get Vector3.zero, which a caller cannot tell apart from a birth point
		// stored at the origin.
		return Vector3.zero;
	}
	
	
	public static void ClearBirths (CampType camp)
	{
		if (camp == CampType.Alliance) {
			aHeroBirthPoints.Clear ();
		} else if(camp == CampType.Tribe){
			tHeroBirthPoints.Clear();
		}
	}
	
	public Action OnArchiveBagChangeEvent;
	
	#region Trigger Game Event

	public void TriggerArchiveBagChangeEvent(){
		// Invoked only when at least one listener is attached to OnArchiveBagChangeEvent.
		if(OnArchiveBagChangeEvent!=null){
			OnArchiveBagChangeEvent();
		}
	}
	#endregion

	#region 上下文菜单弹出控制游戏暂停
	
	//暂用游戏暂停事件回调
	public Action<bool> OnGamePauseEvent;
	
	public void PauseGame(bool pause)
	{
		// Listeners run before the time scale changes. At scale 0 Time.time stops advancing, so
		// paused time counts neither in UpdateRuntime nor in battle times. Unpausing always
		// restores 1, not any earlier scale.
		if(OnGamePauseEvent!=null)
		{
			OnGamePauseEvent(pause);
		}
		if(pause)
		{
			Time.timeScale = 0;
		}
		else
		{
			Time.timeScale = 1;
		}
	}
	
	#endregion	
	
	public bool paused;
	
	public static bool debugMode = false;  //调试模式
	
	/// <summary>
	/// Sends SaveGame and SaveGameDirect to the single-key standalone storage instead of the
	/// server.
	/// </summary>
	public static bool standalone = false;  //单机模式

	public static bool onlyStandalone = false; //仅限单机模式 
	public static bool failed = false;
}
