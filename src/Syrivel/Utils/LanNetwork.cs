/// 局域网内游戏联网工具
/// 提供：联网  创建房间  监听房间  查询房间 房间信息等功能
using UnityEngine;
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;

namespace Syrivel.Utils{

	public class LanNetwork : MonoBehaviour{

		/// <summary>
		/// Local port bound by every broadcasting UdpClient. Only one such client can hold it, so
		/// overlapping broadcasts fail and log instead of sending.
		/// </summary>
		static int broadPort = 16890; // 用于向同局域网中广播自己信息的端口
		/// <summary>
		/// The listener binds the first free port in this list. Every broadcast targets all of
		/// them, so a peer listening on either one receives it.
		/// </summary>
		static int[] receivePorts = new int[]{16800, 16801};	// 监听同局域网的广播信息的端口 （因为可能会监听失败而换端口）

		static string ip;  // 本机器的当前IP
		static string _ipNet; // 本地IP前缀 如：本机IP:192.168.1.2 则此值为192.168.1
		public static string ipNet  {get{ 
				if(_ipNet == null){
					if(ip == null)
						ip = RefreshIp();
					int ctLastIndex = ip.LastIndexOf(".");
					_ipNet = ip.Substring(0,ctLastIndex);
				}
				return _ipNet;
			}
		}
		/// <summary>
		/// Resolved lazily; it stays null when the host has no IPv4 address, which StartListenLater
		/// checks before listening.
		/// </summary>
		public static string lanIp {get{
				if(ip == null)
					ip = RefreshIp();
				return ip;
			}
		} // 暴露出去的局域网IP
			
		/// <summary>
		/// Keyed by LanHostServer.key. The listener thread and the main thread both change it, so
		/// every access in this class locks the map, and outside readers should do the same.
		/// </summary>
		public static Dictionary<string,LanHostServer> hostServerMap = new Dictionary<string, LanHostServer>();	// 搜索到的局域网内房间
		public static string gameName = string.Empty;	// 游戏名（暂用于区分标识哪个游戏）

		// 用于通讯用的数据 读画分开 以保证线程安全
		static UdpClient receiveClient;	// 用于接收
		static IPEndPoint sendIPEndPoint;
        static IPEndPoint listenIPEndPoint;
		static IPEndPoint[] msgToIPEndPoints;
		static IPEndPoint msgFromIPEndPoint;

		/// <summary>
		/// Non-null while a listener thread runs; StartListen uses it to avoid starting a second
		/// thread.
		/// </summary>
		static Thread msgListenThread;
		/// <summary>
		/// Loop flag for ReceiveMsg, cleared by CloseListen or by a listener error; Awake also
		/// checks it.
		/// </summary>
		static bool isListenning;

		// 服务器信息
		static LanHostServer localHostServer;

		// 获取本地IP
		static string GetIp(){
			if(ip == null)
				ip = RefreshIp();
			return ip;
		}

		// 刷新IP
		static string RefreshIp(){
			// Takes the first IPv4 (InterNetwork) address of the host; if there is none, ip keeps
			// its earlier value.
			IPHostEntry ips = Dns.GetHostEntry(Dns.GetHostName());		
			IPAddress[] papAddress =ips.AddressList;
			IPAddress _ip = null;
			for(int index = 0 ; index < papAddress.Length ; index++){
				if(papAddress[index].AddressFamily.ToString() == "InterNetwork" && _ip==null){
					_ip = papAddress[index];
					break;
				}
			}
			if(_ip != null){
				ip = _ip.ToString();
			}
			return ip;
		}

		// 释放资源
		static void ReleaseResource(){
			// Order matters: stop the loop, close the socket, announce that the hosted room is
			// closing, then clear the known rooms. Closing the socket also makes a Receive blocked
			// in the listener thread throw, which ends that thread through its catch.
			try{
				CloseListen();
				if(receiveClient!=null){
					receiveClient.Close();
					receiveClient = null;
				}
				UnRegisterServer();

				lock(hostServerMap){
					hostServerMap.Clear();
				}
			}catch(System.Exception ex){
				Debug.LogError("出错了:" + ex);
			}
		}

		// 开启监听 用于接收同局域网发送的主机信息和请求信息
		static void StartListen(){
			// Starts at most one background listener thread, and none when every receive port
			// fails the PortInUse probe. Errors here are swallowed.
			try{
				if( msgListenThread == null ){
					// 检查要监听的端口是否都被占用
					bool allPortInUse = true;
					for(int index = 0 ; index < receivePorts.Length ; index++){
						if(!PortInUse(receivePorts[index])){
							allPortInUse = false;
							break;
						}
					}
					if(allPortInUse){
						Debug.LogError("所有监听端口已被占用");
						return;
					}

					isListenning = true;
					msgListenThread = new Thread(ReceiveMsg);
					msgListenThread.IsBackground = true;
					msgListenThread.Start();
				}
			}catch(System.Exception ex){
			}
		}

		// 关闭监听 用于接收同局域网发送的主机信息和请求信息
		static void CloseListen(){
			Debug.Log("关闭局域网监听");
			// Only clears the flag; a thread blocked in Receive notices it after the next datagram
			// arrives or after the socket closes.
			if(msgListenThread != null) isListenning = false;
		}

		// 自行创建一个主机(此时只创建了主机端口)
		static void RegisterServer(int port, string gameName){
			RegisterServer(port, gameName, null);
		}

		// 创建主机（有密码）
		static void RegisterServer(int port, string gameName, string password){
			// A null or empty password uses the constructor that leaves password unset. The new
			// room is added locally first, then announced.
			if(password == null || password == string.Empty){
				localHostServer = new LanHostServer(GetIp(),port,gameName);
			}else{
				localHostServer = new LanHostServer(GetIp(),port,gameName,password);
			}
			AddServer(localHostServer);
			BroadcastServerInfo();
		}

		// 自行创建一个主机
		static void RegisterServer(LanHostServer hostServer){
			localHostServer = hostServer;
			AddServer(localHostServer);
			BroadcastServerInfo();
		}

		// 关闭自行创建的服务器
		static void UnRegisterServer(){
			// The key is removed and the close broadcast sent before localHostServer is cleared,
			// because BroadcastCloseServer sends nothing once it is null.
			if(localHostServer!=null){
				RemoveServer(localHostServer.key);
				BroadcastCloseServer();
				localHostServer = null;
			}
		}

		// 请求搜索同局域网内的主机
		public static void RequestServersInfo(){
			// Broadcasts a REQUEST_SERVERS_INFO message on the subnet. Hosts reply with
			// BROADCAST_SERVER_INFO, which the listener thread adds to hostServerMap. Nothing is
			// sent while broadPort is busy.
			UdpClient broadcastClient = GetBroadcastUdpClient();
			if(broadcastClient != null){
				// 广播的终端节点
				IPEndPoint[] msgToIPEps = GetMsgToIPEndPoints();
				// 广播内容
				Dictionary<string,object> msgToobj = new Dictionary<string,object>();
				msgToobj.Add("optType",LanOptType.REQUEST_SERVERS_INFO);
				byte[] bytes= System.Text.Encoding.UTF8.GetBytes(JsonWriter.Serialize(msgToobj));

				// 开始广播
				foreach(var msgToIPEp in msgToIPEps)
					broadcastClient.Send(bytes, bytes.Length, msgToIPEp);

				// 释放资源
				broadcastClient.Close();
				broadcastClient=null;
			}
		}

		// 不断接收同局域网发送来的消息 
		static void ReceiveMsg(){
			// Runs on the background thread until isListenning is false. A bad datagram is logged
			// and skipped. Any other exception, such as the socket closing, resets the flag and
			// the thread reference so StartListen can start again.
			try{
				// 获得监听
				UdpClient receiveUdpClient = GetReceiveUdpClient();
				if(receiveUdpClient != null){
					Debug.Log("开启局域网监听...");
					IPEndPoint msgFrom = GetMsgFromIPEndPoint();
					// Receive blocks until a datagram arrives and assigns the sender's endpoint to
					// msgFrom.
					while(isListenning){
						// 接收内容
						byte[] receiveBuff = receiveUdpClient.Receive(ref msgFrom);
						string receiveStr = System.Text.Encoding.UTF8.GetString(receiveBuff);

						try{
							// 反序列化
							var receiveObj = JsonReader.Deserialize<Dictionary<string,object>>(receiveStr);

							// 处理消息
							DoReceiveMsg(receiveObj);
						}catch(System.Exception ex){
							Debug.LogError("出错了:" + ex);
						}
					}
				}
				// Clearing the reference on a normal exit lets a later StartListen create a new
				// thread.
				msgListenThread = null;
			}catch(System.Exception ex){
				Debug.LogError("出错了:" + ex);
				isListenning = false;
				msgListenThread = null;
			}
		}

		// 广播服务器信息
		static void BroadcastServerInfo(){
			// Does nothing unless this machine hosts a room. The room is serialized to a JSON
			// string nested inside the message, and DoReceiveMsg deserializes that string
			// separately.
			if(localHostServer != null){
				UdpClient broadcastClient = GetBroadcastUdpClient();
				if(broadcastClient != null){
					// 广播的终端节点
					IPEndPoint[] msgToIPEps = GetMsgToIPEndPoints();
					// 广播内容
					Dictionary<string,object> msgToobj = new Dictionary<string,object>();
					msgToobj.Add("optType",LanOptType.BROADCAST_SERVER_INFO);
					msgToobj.Add("hostServer",JsonWriter.Serialize(localHostServer));
					byte[] bytes= System.Text.Encoding.UTF8.GetBytes(JsonWriter.Serialize(msgToobj));

					// 开始广播
					foreach(var msgToIPEp in msgToIPEps)
						broadcastClient.Send(bytes, bytes.Length, msgToIPEp);

					// 释放资源
					broadcastClient.Close();
					broadcastClient=null;
				}
			}
		}

		// 关闭房间（takeDown）
		static void BroadcastCloseServer(){
			// Carries only the room key, so peers can drop that entry.
			if(localHostServer != null){
				UdpClient broadcastClient = GetBroadcastUdpClient();
				if(broadcastClient != null){
					// 广播的终端节点
					IPEndPoint[] msgToIPEps = GetMsgToIPEndPoints();
					// 广播内容
					Dictionary<string,object> msgToobj = new Dictionary<string,object>();
					msgToobj.Add("optType",LanOptType.CLOSE_SERVER);
					msgToobj.Add("serverKey",localHostServer.key);
					byte[] bytes= System.Text.Encoding.UTF8.GetBytes(JsonWriter.Serialize(msgToobj));

					// 开始广播
					foreach(var msgToIPEp in msgToIPEps)
						broadcastClient.Send(bytes, bytes.Length, msgToIPEp);

					// 释放资源
					broadcastClient.Close();
					broadcastClient=null;
				}
			}
		}

		// 获得发送消息的目标端点
		static IPEndPoint[] GetMsgToIPEndPoints(){
			if(msgToIPEndPoints == null){
				msgToIPEndPoints = new IPEndPoint[receivePorts.Length];
				for(int index=0 ; index < receivePorts.Length ; index++){
					msgToIPEndPoints[index] = new IPEndPoint(IPAddress.Parse(ipNet + ".255"), receivePorts[index]);
				}
			}
			return msgToIPEndPoints;
		}

		// 获得接收消息的来源端点
		static IPEndPoint GetMsgFromIPEndPoint(){
			// Serves only as the initial ref argument to Receive, which then assigns the sender to
			// the caller's variable.
			if(sendIPEndPoint == null)
				sendIPEndPoint = new IPEndPoint(IPAddress.Any, broadPort);
			return sendIPEndPoint;
		}

		// 获取广播客户端
		static UdpClient GetBroadcastUdpClient(){
			UdpClient broadcastUdpClient = null;
			try{
				// Bound to broadPort for each send and closed by the caller; returns null while
				// another client holds that port.
				broadcastUdpClient = new UdpClient(new IPEndPoint(IPAddress.Any, broadPort));
			}catch(System.Exception ex){
				Debug.LogError("广播端口正被占用，请稍候");
			}
			return broadcastUdpClient;
		}

		// 获取监听客户端
		static UdpClient GetReceiveUdpClient(){
			try{
				// Picks the first receive port that passes the probe, e.g. 16801 when 16800 is
				// taken. With none free, null is returned and the listener exits.
				if(receiveClient == null){
					int port = 0;
					// 就绪端口
					foreach(int idx in receivePorts){
						if(!PortInUse(idx)){
							port = idx;
							break;
						}
					}
					if(port != 0){
						receiveClient = new UdpClient(new IPEndPoint(IPAddress.Any, port));
					}else{
						Debug.LogError("所有可用接收信息端口已被占用");
					}
				}
				return receiveClient;
			}catch(System.Exception ex){
				Debug.LogError("出错了:" + ex);
			}
			return null;
		}

		// 处理接收的信息
		static void DoReceiveMsg(Dictionary<string,object> receiveData){
			// optType must be a boxed int, and unknown types are ignored. A host also hears its
			// own broadcasts; adding itself again only replaces the entry under the same key.
			int optType = (int)receiveData["optType"];
			switch(optType){
				case LanOptType.BROADCAST_SERVER_INFO:
					// 收到游戏主机发送来的信息
					LanHostServer hostServer = JsonReader.Deserialize<LanHostServer>(receiveData["hostServer"].ToString());
					AddServer(hostServer);
					break;
				case LanOptType.REQUEST_SERVERS_INFO:
					// 收到client的请求
					BroadcastServerInfo();
					break;
				case LanOptType.CLOSE_SERVER:
					RemoveServer((string)receiveData["serverKey"]);
					break;

			}
		}

		/// <summary>
		/// Replaces an existing entry with the same key, so repeated announcements refresh the room
		/// details.
		/// </summary>
		static void AddServer(LanHostServer hostServer){
			string key = hostServer.key;

			lock(hostServerMap){
				if(hostServerMap.ContainsKey(key)){
					hostServerMap[key] = hostServer;
				}else{
					hostServerMap.Add(key,hostServer);
				}
			}
		}

		static void RemoveServer(string serverKey){
			lock(hostServerMap){
				if(hostServerMap.ContainsKey(serverKey)){
					hostServerMap.Remove(serverKey);
				}
			}
		}

		public static LanHostServer GetServer(string serverKey){
			lock(hostServerMap){
				if(hostServerMap.ContainsKey(serverKey)){
					return hostServerMap[serverKey];
				}else{
					return null;
				}
			}
		}

		/// <summary>
		/// Probes by binding a temporary UdpClient to the port; any exception counts as the port
		/// being in use.
		/// </summary>
		static bool PortInUse(int port){
			bool bInUse = false;

		  	try{
		  		UdpClient client = new UdpClient(port);
		  		client.Close();
		  	}catch(System.Exception ex){
		  		bInUse = true;
		  	}
		   
		   return bInUse;
		}

		void RefreshServerInfo(){
			
		}

		// 此接口已无用
		public static void CreateServer(string _gameName, int connections){
			
		}

		public static void Disconnect(){
			
		}

		public static void Connect(LanHostServer hostServer){
			
		}


		// ******* 游戏回调函数 ******* //
		void Awake(){
			// All of this state is static, so a second component instance skips starting while a
			// listener runs.
			if(!isListenning){
				StartCoroutine(StartListenLater());
			}
		}

		// 初始化工作
		System.Collections.IEnumerator StartListenLater(){
			// The one-second waits give the listener time to start before the request goes out, so
			// replies to it can be received.
			yield return new WaitForSeconds(1);
			if(lanIp!=null)
				StartListen();
			yield return new WaitForSeconds(1);
			RequestServersInfo();
		}

		void OnServerInitialized(){
			
		}

		System.Collections.IEnumerator RequestServersInfoIEnumerator(){
			yield return new WaitForSeconds(1);
			RequestServersInfo();

		}

		/// <summary>
		/// Frees the sockets and announces that the hosted room is closing; errors are ignored at
		/// quit.
		/// </summary>
		void OnApplicationQuit(){
			try{
				ReleaseResource();
			}catch(System.Exception ex){
			}
		}

	}

	// 局域网操作类型 optType
	public class LanOptType{
		/// <summary>
		/// Wire values of optType; every peer must use the same numbers.
		/// </summary>
		public const int BROADCAST_SERVER_INFO = 1;
		public const int REQUEST_SERVERS_INFO = 2;
		public const int CLOSE_SERVER = 3;
	}

	[Serializable]
	public class LanHostServer{
		/// <summary>
		/// Parameterless constructor used when JsonReader.Deserialize&lt;LanHostServer&gt; builds
		/// instances in DoReceiveMsg.
		/// </summary>
		public LanHostServer(){
		}

		public LanHostServer(string ip, int port, string gameName){
			this.ip = ip;
			this.port = port;
			this.gameName = gameName;
		}
		public LanHostServer(string ip, int port, string gameName,string password){
			this.ip = ip;
			this.port = port;
			this.gameName = gameName;
			this.password = password;
		}

		public string key{get{return ip +":" + port;}}

		public string ip;	// ip
		public int port; 	// 端口
		public string gameName;	// 游戏名
		/// <summary>
		/// Among the constructors, only the four-argument one sets it.
		/// </summary>
		public string password; // 是否有密码
		public int maxConnectionCount;	// 最大连接数
		public int currentConnectionCount; // 当前联接数
		public Dictionary<string,string> otherInfo = new Dictionary<string,string>();	// 附加信息
	}
}
