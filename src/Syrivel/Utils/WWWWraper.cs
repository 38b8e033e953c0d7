/*
 * Wraps a POST request, adding a session cookie and a placeholder field. It parses the JSON reply
 * lazily and once: DoResult runs on the first read of status, error, msg, data or reJson after
 * completion. Any reply that carries a sessionId updates the shared static one. Helpers such as
 * nowTime, skey and GetString read _reJson directly, so one DoResult-backed property must be read
 * first.
 */
using UnityEngine;
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;
using Syrivel.Utils;

namespace Syrivel.Utils {
public class WWWWraper {

	public static string sessionId;

	private WWW _www;

	private bool _status;
	private string _error;
	private string _msg;
	private string _data;
	private Dictionary<string,object> _reJson;

	private bool _hasDoneResult;
	
	/*使用一个Dictionary来保持数据*/
	public Dictionary<string,object> properties = null;

	public WWWWraper(string url,WWWForm wf){
		if(wf==null){
			wf=new WWWForm ();
		}
		//服务器接受参数必须不能为空，但如果参数为空时却拿不到所有参数，所以为了防止空设置一个other字段
		if(wf.data.Length==0){
			wf.AddField ("other",0);
		}
		/*在此增加sessionid以保持在某个时期为使用统一数据库*/
		if(sessionId!=null){
			// On web player and WebGL platforms no headers are passed, so the session cookie is
			// not added here.
			if(Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.WebGLPlayer){
				_www=new WWW(url,wf.data);
			}else{
				Dictionary<string,string> headers=new Dictionary<string, string> ();
				headers.Add("Cookie",("JSESSIONID="+sessionId));
				_www=new WWW(url,wf.data,headers);
			}
		}else{
			_www = new WWW(url,wf);
		}
	}

	public bool isDone{
		get{
			return _www.isDone;
		}
	}

	public WWW www{
		get{
			return _www;
		}
	}

	public bool status{
		get{
			DoResult();
			return _status;
		}
	}

	public string error{
		get{
			DoResult();
			return _error;
		}
	}

	public string msg{
		get{
			DoResult();
			return _msg;
		}
	}

	public string data{
		get{
			DoResult();
			return _data;
		}
	}

	public Dictionary<string,object> reJson{
		get {
			DoResult();
			return _reJson;
				}
	}

	public T GetData<T>(){
		T t=JsonReader.Deserialize<T> (data);
		return t;
	}

	private void DoResult(){
		// Runs only once and only after completion; reads made before isDone leave everything at
		// its defaults, and parsing is attempted again on a later read.
		if(!_hasDoneResult && _www.isDone){
			
			_hasDoneResult=true;

			if(_www.error!=null){
				// A transport error ends parsing, leaving status false and the other fields null.
				_error=_www.error;
				return;
			}

			try{
				_reJson = JsonReader.Deserialize<Dictionary<string,object>>(_www.text);
			}catch(System.Exception e){
				_error=e.Message;
				return;
			}
			try{
				if(_reJson.ContainsKey("sessionId")){
					sessionId=(string)_reJson["sessionId"];
				}
				if(_reJson.ContainsKey("status")){
					// A missing status key leaves status false; a non-bool value also sets it to
					// false.
					_status=(bool)_reJson["status"];
				}
			}catch{
				_status=false;
			}

			if(!_status){
				//登录失败时，如果是因为当前未登录，则断线重连
				try{
					bool loginState=(bool)_reJson["login"];
					// A relogin is attempted only when the reply has login set to false and the
					// game is not standalone; a missing key is ignored.
					if(!loginState && !GameManager.standalone){
						Debug.Log("与服务器断开连接，正在尝试重新登录....");
						WWWNetwork.instance.ReLogin();
					}
				}catch{
				}
			}

			try{
				if(_reJson.ContainsKey("msg")){
					_msg=(string)_reJson["msg"];
				}
				if(_reJson.ContainsKey("data")){
					// data is re-serialized to JSON text so that GetData<T> can deserialize it.
					_data=JsonWriter.Serialize(_reJson["data"]);
				}
			}catch(System.Exception e){
				Debug.Log("解析返回数据出错："+e);
			}
		}
	}

	/************************方便使用的一些方法区************************/

	//返回服务器当前时间毫秒表示数atTimeInterval
	public int nowTime{
		get{
			//从返回状态集合中取值
			if(_reJson.ContainsKey("nowTime")){
				return (int)_reJson["nowTime"];
			}
			return 0;
		}
	}

	public string nowTimeStr{
		get{
			//从返回状态集合中取值
			if(_reJson.ContainsKey("nowTimeStr")){
				return (string)_reJson["nowTimeStr"];
			}
			return null;
		}
	}

	public string dataString{
		get{
			return GetString("data");
		}
	}

	/*获取返回格式为：{status:true,data:'字符串'}时键key对应的字符串值*/
	public string GetString(string key){
		string result=null;
		try{
			if(_reJson.ContainsKey(key)){
				// A missing key or a non-string value yields null.
				result=(string)_reJson[key];
			}
		}catch{
		}
		return result;
	}

	/*获取返回格式为：{status:true,data:true}时键key对应的布尔值*/
	public bool GetBoolean(string key){
		try{
			if(_reJson.ContainsKey(key)){
				return (bool)_reJson[key];
			}
		}catch{
		}
		return false;

	}

	/*获取返回格式为：{status:true,data:110}时键key对应的整数值*/
	public int GetInt(string key){
		int result=0;
		try{
			if(_reJson.ContainsKey(key)){
				result=(int)_reJson[key];
			}
		}catch{
		}
		return result;

	}

	public int errorCode{
		get{
			if(_reJson!=null && _reJson.ContainsKey("errorCode")){
				return (int)_reJson["errorCode"];
			}
			// Returns -1 when there is no parsed reply or no errorCode.
			return -1;
		}
	}

	/*
	 * 如果服务器端返回的数据混淆过，则返回用于解密的密钥
	 */
	public string skey{
		get{
			if(_reJson.ContainsKey("skey")){
				return (string)_reJson["skey"];
			}
			return null;
		}
	}

	/*
	 * 加密数据经解析后的真正数据
	 */
	public string realDataString{
		get{
			string content=this.dataString;

			string key=skey;
			// Decoding happens only for a non-blank skey; otherwise the data string is returned as
			// it is.
			if(key!=null && key.Trim()!=string.Empty){
				key=SecurityUtil.DecodeConst(key);
				content=SecurityUtil.Decode(content,key);
			}
			
			return content;
		}
	}
}
}
