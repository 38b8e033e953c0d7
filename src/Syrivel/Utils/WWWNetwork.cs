/*
 * Sends form posts to the game server through coroutines on one scene instance, and keeps the
 * logged-in user and a server-based clock in static fields. Connect starts DoConnect, which polls
 * a WWWWraper each frame until it finishes or MAX_WAIT_CONNECT_TIME passes, then hands it to the
 * caller's callback. SetLoginUser and SetLoginTime fill the statics that ReLogin, GetNowTime and
 * GetNowDateTime read later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;

namespace Syrivel.Utils{
	public class WWWNetwork : MonoBehaviour {
		/// <summary>
		/// 单例对象
		/// </summary>
		private static WWWNetwork _instance;
		
		/// <summary>
		/// Null until the first WWWNetwork's Awake has run.
		/// </summary>
		public static WWWNetwork instance{
			get{ 
				return _instance; 
			}
		}
		
		
		/// <summary>
		/// Seconds, compared with Time.time in DoConnect.
		/// </summary>
		public const float MAX_WAIT_CONNECT_TIME = 32f;
		
		public static string password;
		public static int loginTime;
		public static DateTime loginDateTime;
		public static int loginGameTime;
		public static string alias = string.Empty;
		public static string username = string.Empty;
		
		public static string serverName{
			get{
				if(ServerManger.instance != null && ServerManger.instance.currentServer != null){
					return ServerManger.instance.currentServer.serverName;
				}else{
					return string.Empty;
				}
			}
		}

		public void Connect(string url,WWWForm wf,WWWNetworkRequestFinished OnFinish){
			StartCoroutine(DoConnect(url,wf,OnFinish,MAX_WAIT_CONNECT_TIME,null));
		}

		public void Connect(string url,WWWForm wf,WWWNetworkRequestFinished OnFinish,Dictionary<string,object> properties){
			StartCoroutine(DoConnect(url,wf,OnFinish,MAX_WAIT_CONNECT_TIME,properties));
		}
		
		private IEnumerator DoConnect(string url,WWWForm wf,WWWNetworkRequestFinished OnFinish,float waitConnectTime,Dictionary<string,object> properties){
			WWWWraper wp = new WWWWraper(url,wf);
			wp.properties = properties;

			float beginTime = Time.time ;
			// Ends on completion or timeout; after a timeout the callback still runs, so the
			// callback must check isDone itself.
			while(beginTime + waitConnectTime>Time.time&&!wp.isDone){
				yield return new WaitForEndOfFrame();
			}

			if(OnFinish!=null){
				// Any exception the callback throws is caught and dropped.
				try{
					OnFinish(wp);
				}catch{
				}
			}
		}

		public void UpdateEvbetoInfo(EvbetoEntity evbetoEntity){
			StartCoroutine(DoUpdateInfo(evbetoEntity));
		}
		
		private IEnumerator DoUpdateInfo(EvbetoEntity evbetoEntity){
			WWWForm wf = new WWWForm();
			wf.AddField("heroNames",evbetoEntity.heros);
			wf.AddField("icon",evbetoEntity.icon);
			
			WWWWraper wp = new WWWWraper(WWWUrlConst.SERVER_URL + WWWUrlConst.EVBETO_SAVE,wf);
			// Waits on the request with no timeout, and only logs the reply message.
			yield return wp.www;
			Debug.Log(wp.msg);
		}

		private static bool _isLogin;
		
		void Awake(){
			if(_instance != null ){
				// Removes just this component; the first registered instance stays the singleton.
				UnityEngine.Object.Destroy(this);
				return;
			}
			_instance = this;
		}

		public static bool isLogin{
			get{ return _isLogin;}
			set{ _isLogin = value;}
		}

		public static void SetLoginUser(string _username,string _password,string _alias){
			_isLogin = true;
			username = _username;
			password = _password;
			alias = _alias;
			
		}
		
		public static void SetLoginTime(int time,string timeStr){
			loginTime = time;
			loginGameTime = (int)Time.realtimeSinceStartup;
			// DateTime.Parse throws on a bad string after the two fields above are already set.
			loginDateTime = DateTime.Parse(timeStr);
		}
		
		public static int GetNowTime(){
			// Server seconds advanced by real seconds since login, e.g. loginTime 1000, login at
			// 50 s, now 80 s gives 1030.
			return loginTime + (int)Time.realtimeSinceStartup - loginGameTime;
		}
		
		public static DateTime GetNowDateTime(){
			if(_isLogin){
				// Only meaningful once SetLoginTime has stored loginDateTime; before that it holds
				// the DateTime default.
				DateTime time = loginDateTime.AddSeconds((int)Time.realtimeSinceStartup - loginGameTime); 
				return time;
			}else{
				return DateTime.Now;
			}
		}
		
		public void ReLogin(){
			// password starts null, so nothing is sent until SetLoginUser has run.
			if(username != null && password != null && alias != null){
				StartCoroutine(ReLoginIEnumerator());
			}
		}
		
		
		
		private IEnumerator ReLoginIEnumerator(){
			WWWForm wf = new WWWForm();
			wf.AddField("username",username);
			wf.AddField("password",password);
			wf.AddField("alias",alias);
			wf.AddField("deviceId",GlobalUtil.GetDeviceId());
			
			
			WWWWraper wp = new WWWWraper(WWWUrlConst.SERVER_URL + WWWUrlConst.RELOGIN,wf);
			yield return wp.www;
			DoFailed(wp);
			// isLogin follows the reply status; DoFailed above only logs.
			if(wp.status){
				_isLogin = true;
			}else{
				_isLogin = false;
			}
		}
		
		private void DoFailed(WWWWraper wp){
			if(wp.error != null){
				Debug.Log("出错了:" + wp.error);
			}
			
			if(!wp.status){
				Debug.Log(wp.status + ":"+wp.msg);
			}
		}
	}
}
