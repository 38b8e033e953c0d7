/*
 * Fetches the server list and the current server's messages and keeps both in PlayerPrefs as JSON.
 * OnGetServers stores the list, remembers its best server name and picks that server as current if
 * none is set; setting currentServer also points WWWUrlConst.SERVER_URL at its address.
 * GetServerInfo then asks for that server's info and notices, moves notice times onto the local
 * clock, sets the new-notice flag by comparing first notice ids with the saved copy, saves it and
 * notifies listeners. One _connecting flag lets only one request run at a time, and both share one
 * OnGetInfo callback cleared after each reply.
 */
using UnityEngine;
using Syrivel.Utils;
using System;
using System.Collections.Generic;

[Serializable]
public class AreaEntity{
	public int num;
	public string cnAlias;
	public string enAlias;
}
[Serializable]
public class NoticeEntity{
	public string id;
	public string serverName;
	/// <summary>
	/// Moved onto the local clock when server info arrives.
	/// </summary>
	public DateTime createTime;
	public string contentCN;
	public string contentEN;
}
[Serializable]
public class ServerEntity{
	public string address;
	public string cnAlias;
	public string enAlias;
	public int areaNum;
	public string serverName;
	public ServerStatusType status;
	public string ToJson(){
		return JsonUtil.SerializeObject(this);
	}
}
[Serializable]
public class ServerInfoEntity{
	public string serverName;
	public string cnNotice;
	public string enNotice;
	public bool promotion;
	public string rewards;
	/// <summary>
	/// Parsed lazily from the comma-separated rewards string.
	/// </summary>
	private List<int> promotionDiamonds;
	/// <summary>
	/// E.g. rewards "10,20,30" gives [10, 20, 30]; if any part fails to parse, the whole list is
	/// emptied, and null rewards leaves it empty.
	/// </summary>
	public void CalPromotions(){
		promotionDiamonds = new List<int>();
		try{
			if(rewards != null){
				string[] parts = rewards.Split(',');
				for(int i=0;i<parts.Length;i++){
					promotionDiamonds.Add(int.Parse(parts[i]));
				}
			}
		}catch{
			promotionDiamonds.Clear();
		}
	}
	/// <summary>
	/// An index past the end returns 0; the index must not be negative.
	/// </summary>
	public int GetPromotionDiamond(int index){
		if(promotionDiamonds == null){
			CalPromotions();
		}
		if(index < promotionDiamonds.Count){
			return promotionDiamonds[index];
		}
		return 0;
	}
	/// <summary>
	/// Same lookup as GetPromotionDiamond.
	/// </summary>
	public int GetPromotionDiamondByIndex(int index){
		if(promotionDiamonds == null){
			CalPromotions();
		}
		if(index < promotionDiamonds.Count){
			return promotionDiamonds[index];
		}
		return 0;
	}
}

/// <summary>
/// 服务器地址管理器。
/// </summary>
public class ServerManger : MonoBehaviour {
	/// <summary>
	/// PlayerPrefs keys; renaming them loses what earlier runs saved.
	/// </summary>
	private const string BEST_SERVER_KEY = "best_server_key";
	private const string SERVER_INOF_KEY = "server_info_key";
	private const string NEW_NOTICE_KEY = "new_notice_key";
	private const string SERVER_URLS_MODEL_KEY = "server_urls_model_key";
	private static ServerManger _instance;

	//是否加载完毕服务器信息。
	public Action<bool> OnFinishGetServerInfo;

	private ServerEntity _currentServer;//当前服务器
	public ServerEntity currentServer{
		get{ return _currentServer; }
		// Keeps WWWUrlConst.SERVER_URL in step, so later requests go to the chosen server's
		// address.
		set{ 
			_currentServer = value;
			if(_currentServer!=null){
				Syrivel.Utils.WWWUrlConst.SERVER_URL = _currentServer.address;
			}else{
				Syrivel.Utils.WWWUrlConst.SERVER_URL = null;
			}
		}
	}
	/// <summary>
	/// Finds the area whose num matches the current server's areaNum; any exception, such as a
	/// missing model or areas list, yields null.
	/// </summary>
	public AreaEntity currentArea{
		get{
			try{
				if(_currentServer == null){ return null;}
				for(int i=0;i<serverUrlsModel.areas.Count;i++){
					if(_currentServer.areaNum == serverUrlsModel.areas[i].num){
						return serverUrlsModel.areas[i];
					}
				}
			}catch{}
			return null;
		}
	}
	private ServerUrlsModel _serverUrlsModel;//所有ServerUrl模型
	public ServerUrlsModel serverUrlsModel{
		get{
			// Restored from PlayerPrefs on first read; with no saved key it stays null and is
			// retried on each read.
			if(_serverUrlsModel == null){
				if(PlayerPrefs.HasKey(SERVER_URLS_MODEL_KEY)){
					_serverUrlsModel = JsonUtil.DeserializeObject<ServerUrlsModel>(PlayerPrefs.GetString(SERVER_URLS_MODEL_KEY));
				}
			}
			return _serverUrlsModel;
		}
		// Each assignment writes through to PlayerPrefs; null deletes the saved copy.
		set{
			_serverUrlsModel = value;
			if(value!=null){
				PlayerPrefs.SetString(SERVER_URLS_MODEL_KEY,JsonUtil.SerializeObject(value));
			}else{
				PlayerPrefs.DeleteKey(SERVER_URLS_MODEL_KEY);
			}
		}
	}
	private ServerMsgModel _serverMsg;//当前服务器的信息
	public ServerMsgModel serverMsg{
		get{
			// Falls back to the saved copy when no reply has arrived yet.
			if(_serverMsg==null){
				_serverMsg = getLocalServerInfo();
			}
			// Null unless the message belongs to the current server by name, so info cached for
			// one server is not handed out for another.
			if(_serverMsg == null || _serverMsg.serverInfo == null)
				return null;
			//防止因为BUG互相搞错服务器信息。
			if(this.currentServer == null || _serverMsg.serverInfo.serverName != this.currentServer.serverName)
				return null;
			return _serverMsg;
		}
	}

	private Action<bool> OnGetInfo;//当前状态
	/// <summary>
	/// Guards both GetServerUrls and GetServerInfo; each reply handler clears it first.
	/// </summary>
	private bool _connecting = false;//是否正在链接当中。
	public bool IsConnecting(){
		return _connecting;
	}

	/// <summary>
	/// Created on first access as a new GameObject; its Awake keeps it across scene loads.
	/// </summary>
	public static ServerManger instance{
		get{
			if(_instance==null){
				GameObject go = new GameObject();
				go.name = "ServerManger";
				_instance = go.AddComponent<ServerManger>();
			}
			return _instance;
		}
	}
	void Awake(){
		GameObject.DontDestroyOnLoad(gameObject);
	}
	/// <summary>
	/// 设置获取服务器信息的回调。
	/// </summary>
	/// <param name="OnFinishGetCall">On finish get call.</param>
	public void SetOnGetInfo(Action<bool> OnFinishGetCall){
		// Replaces any pending callback; the next reply handler invokes and clears it.
		OnGetInfo = OnFinishGetCall;
	}

	/// <summary>
	/// 获取服务器URL列表。
	/// </summary>
	/// <param name="OnFinishGetServersCall">On finish get servers call.</param>
	public void GetServerUrls(Action<bool> OnFinishGetServersCall){
		// The callback is replaced even while a request is running, so it then fires with that
		// earlier request's result.
		OnGetInfo = OnFinishGetServersCall;
		if(!_connecting){
			_connecting = true;
			WWWForm wf = new WWWForm();
			if(bestServerName != null){
				wf.AddField("bestServerName",bestServerName);
			}
			WWWNetwork.instance.Connect(WWWUrlConst.miniGateServersUrl,wf,OnGetServers);
		}
	}
	private void OnGetServers(WWWWraper wp){
		_connecting = false;
		// Success needs a finished transfer with no error and a true status; every other outcome
		// reports false.
		if(wp.isDone && wp.error == null){
			if(wp.status){
				serverUrlsModel = JsonUtil.DeserializeObject<ServerUrlsModel>(wp.realDataString);
				bestServerName = serverUrlsModel.bestServerName;
				// An already chosen server is kept; only when none is set is the best one taken,
				// which stays null if its name is not in the list.
				if(currentServer == null){
					currentServer = serverUrlsModel.getBestServer();
				}
				if(OnGetInfo!=null)
					OnGetInfo(true);
			}else{
				if(OnGetInfo!=null)
					OnGetInfo(false);
			}
		}else{
			if(wp.error!=null)
				Debug.Log("请求服务器列表出错:"+wp.error);
			if(OnGetInfo!=null)
				OnGetInfo(false);
		}
		// Cleared so a later reply cannot reach this caller again.
		OnGetInfo = null;
	}

	/// <summary>
	/// 获取当前服务器服务的helper消息。
	/// </summary>
	public void GetServerInfo(){
		// Does nothing without a current server or while another request is running.
		if(!_connecting && currentServer != null){
			_connecting = true;
			WWWForm wf = new WWWForm();
			wf.AddField("serverName",currentServer.serverName);
			WWWNetwork.instance.Connect(WWWUrlConst.miniGateServerMsgUrl,wf,OnGetServerInfo);
		}
	}
	private void OnGetServerInfo(WWWWraper wp){
		_connecting = false;
		if(wp.isDone && wp.error == null){
			try{
				if(wp.status){
					_serverMsg = JsonUtil.DeserializeObject<ServerMsgModel>(wp.realDataString);
					// dis is local time minus server time; adding it to each createTime moves
					// notices onto the device clock, e.g. server 10:00, local 10:05, a notice at
					// 09:30 becomes 09:35.
					TimeSpan dis = DateTime.Now- _serverMsg.nowTime;
					if(_serverMsg.notices != null){
						for(int i=0;i<_serverMsg.notices.Count;i++){
							_serverMsg.notices[i].createTime = _serverMsg.notices[i].createTime + dis;
						}
					}else{
						_serverMsg.notices = new List<NoticeEntity>();
					}
					// Read before saving, since the saved copy is overwritten below.
					ServerMsgModel oldMsg = getLocalServerInfo();
					if(oldMsg ==null || oldMsg.notices==null || oldMsg.notices.Count==0){
						if(_serverMsg.notices.Count >0)
							hasNewNotice = true;
						else
							hasNewNotice = false;
					}else{
						if(_serverMsg.notices.Count >0){
							// Only the first notice id is compared: a different first id counts as
							// new, the same id as nothing new, whatever the rest holds.
							if(_serverMsg.notices[0].id != oldMsg.notices[0].id){
								hasNewNotice = true;
							}else{
								hasNewNotice = false;
							}
						}else{
							hasNewNotice = false;
						}
					}
					SaveServerInfo(_serverMsg);
					// After saving, notifies the one-shot caller, the public listener and the
					// main-UI buttons that exist.
					if(OnGetInfo!=null)
						OnGetInfo(true);
					if(OnFinishGetServerInfo!=null){
						OnFinishGetServerInfo(true);
					}
					if(MainUIMsgBtt.instance!=null){
						MainUIMsgBtt.instance.OnGetServerInfo(true);
					}
					if(MainUIBuyBtt.instance!=null){
						MainUIBuyBtt.instance.OnGetServerInfo(true);
					}
				}else{
					if(OnGetInfo!=null)
						OnGetInfo(false);
				}
			}catch(Exception e){
				// A failure before the callback means it is not invoked, though it is still
				// cleared below.
				Debug.Log("error:"+e);
			}
		}else{
			if(OnGetInfo!=null)
				OnGetInfo(false);
		}
		OnGetInfo = null;
	}


	private void WrapWf(WWWForm wf){
		if(bestServerName != null){
			wf.AddField("bestServerName",bestServerName);
		}
	}

	/// <summary>
	/// 服务器是否在维护。
	/// </summary>
	public bool IsMaintaining{
		// False when no server list is known.
		get{
			if(serverUrlsModel !=null){
				return serverUrlsModel.maintained;
			}
			return false;
		}
	}
	/// <summary>
	/// Stored as 1 or -1; a missing key reads as no new notice.
	/// </summary>
	public bool hasNewNotice{
		get{
			if(PlayerPrefs.HasKey(NEW_NOTICE_KEY)){
				int i = PlayerPrefs.GetInt(NEW_NOTICE_KEY);
				return i>0;
			}
			return false;
		}
		set{
			if(value){
				PlayerPrefs.SetInt(NEW_NOTICE_KEY,1);
			}else{
				PlayerPrefs.SetInt(NEW_NOTICE_KEY,-1);
			}
		}
	}

	/// <summary>
	/// Null until a server list reply has saved one.
	/// </summary>
	private string bestServerName{
		get{
			if(PlayerPrefs.HasKey(BEST_SERVER_KEY)){
				return PlayerPrefs.GetString(BEST_SERVER_KEY);
			}
			return null;
		}
		set{
			PlayerPrefs.SetString(BEST_SERVER_KEY,value);
		}
	}

	private void SaveServerInfo(ServerMsgModel sInfo){
		if(sInfo!=null)
			PlayerPrefs.SetString(SERVER_INOF_KEY,JsonUtil.SerializeObject(sInfo));
		else
			PlayerPrefs.DeleteKey(SERVER_INOF_KEY);
	}
	/// <summary>
	/// A saved copy that fails to parse is deleted and treated as absent.
	/// </summary>
	private ServerMsgModel getLocalServerInfo(){
		if(PlayerPrefs.HasKey(SERVER_INOF_KEY)){
			try{ 
				ServerMsgModel sf = JsonUtil.DeserializeObject<ServerMsgModel>(PlayerPrefs.GetString(SERVER_INOF_KEY));
				return sf;
			}catch{
				PlayerPrefs.DeleteKey(SERVER_INOF_KEY);
			}
		}
		return null;
	}
}
[Serializable]
public class ServerMsgModel{
	/// <summary>
	/// Server clock at reply time, used to shift notice times.
	/// </summary>
	public DateTime nowTime;
	public ServerInfoEntity serverInfo;
	public List<NoticeEntity> notices; 
}
[Serializable]
public class ServerUrlsModel{
	/// <summary>
	/// 服务器是否处于维护期。
	/// </summary>
	public bool maintained = false;
	/// <summary>
	/// 维护期起始时间。
	/// </summary>
	public DateTime maintainBeginTime;
	/// <summary>
	/// 维护结束时间。
	/// </summary>
	public DateTime maintainEndTime;
	/// <summary>
	/// 默认/最好的服务器名。
	/// </summary>
	public string bestServerName;
	/// <summary>
	/// 现在的时间。
	/// </summary>
	public DateTime nowTime;
	/// <summary>
	/// 所有服务器的信息。
	/// </summary>
	public List<ServerEntity> servers;
	/// <summary>
	/// 所有分区的信息。
	/// </summary>
	public List<AreaEntity> areas;
	
	/// <summary>
	/// Cached on the first successful lookup; later changes to servers or bestServerName are not
	/// picked up.
	/// </summary>
	private AreaEntity _bestArea;
	private ServerEntity _bestServer;
	
	/// <summary>
	/// 获取当前最佳服务器。
	/// </summary>
	/// <returns>The best server.</returns>
	public ServerEntity getBestServer(){
		// A null or blank name or a missing list returns null; a failed search is not cached and
		// is retried.
		if(_bestServer == null && bestServerName!=null && bestServerName.Trim()!=string.Empty && servers!=null){
			for(int i=0;i<servers.Count;i++){
				if(servers[i].serverName == bestServerName){
					_bestServer = servers[i];
					break;
				}
			}
		}
		return _bestServer;
		
	}
	/// <summary>
	/// 获取当前最佳服务器分区。
	/// </summary>
	/// <returns>The best area.</returns>
	public AreaEntity getBestArea(){
		// Needs areas to be non-null once a best server is found.
		if(_bestArea == null ){
			ServerEntity best = getBestServer();
			if(best!=null){
				for(int i=0;i<areas.Count;i++){
					if(best.areaNum == areas[i].num){
						_bestArea = areas[i];
						break;
					}
				}
			}
		}
		return _bestArea;
	}
	/// <summary>
	/// 通过服务器名称获取服务器信息。
	/// </summary>
	/// <returns>The server by name of the server name.</returns>
	/// <param name="serverName">Server name.</param>
	public ServerEntity getServerByServerName(string serverName){
		// First exact, case-sensitive name match; null when absent or when the list is null.
		if(servers!=null){
			for(int i=0;i<servers.Count;i++){
				if(servers[i].serverName == serverName)
					return servers[i];
			}
		}
		return null;
	}
	/// <summary>
	/// 通过分区名称获取具体信息
	/// </summary>
	/// <returns>The area entity.</returns>
	/// <param name="areaNum">Area name.</param>
	public AreaEntity getAreaByAreaNum(int areaNum){
		// First area with a matching num, or null.
		if(areas!=null){
			for(int i=0;i<areas.Count;i++){
				if(areas[i].num == areaNum)
					return areas[i];
			}
		}
		return null;
	}
}
