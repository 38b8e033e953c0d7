/*
 * One recorded call for replay: a time t, the id of a target script, a method name or index m, and
 * its arguments. SetArgs rounds vector arguments to three decimals and keeps them in args;
 * ChangeToArchiveData turns them into strings in a, since args is left out of both serializers.
 * DoCommand finds the target through GameScriptManager, rebuilds args from a by the method's
 * parameter types when needed, and invokes the method by reflection; CompareTo orders records by
 * t.
 */
using UnityEngine;
using System;
using Pathfinding.Serialization.JsonFx;
using System.Reflection;

[System.Serializable]
public class GameVedioRecord : IComparable<GameVedioRecord>{
	public float t;
	public String id;
	public String m;
	[NonSerialized]
	[JsonIgnore]
	public object[] args;
	public String[] a;
	public GameVedioRecord(){}
	public void SetArgs(object[] args){
		for(int i=0;i<args.Length;i++){
			// Components are rounded to three places, e.g. 1.23456 becomes 1.235.
			if(args[i] is Vector2){
				Vector2 v = (Vector2)args[i];
				v.x = (float)Math.Round(v.x, 3);
				v.y = (float)Math.Round(v.y, 3);
				args[i] = v;
			}
			if(args[i] is Vector3){
				Vector3 v = (Vector3)args[i];
				v.x = (float)Math.Round(v.x, 3);
				v.y = (float)Math.Round(v.y, 3);
				v.z = (float)Math.Round(v.z, 3);
				args[i] = v;
			}
		}
		this.args = args;
	}
	public void ChangeToArchiveData(){
		// Runs once: an existing a is kept even if args changes later.
		if(a!=null){return;}
		if(args !=null){
			a = new string[args.Length];
			for(int i=0;i<args.Length;i++){
				if(args[i] != null){ 
					// Strings are stored as they are, not JSON-encoded; a null argument leaves its
					// slot null.
					if(args[i].GetType() == typeof(string)){
						a[i] = args[i].ToString();
					}else{
						a[i] = JsonUtil.SerializeObject(args[i]);
					}
				}
			}
		}
	}
	public bool DoCommand(){
		try{
			GameVedioBehaviour gb = (GameVedioBehaviour)GameScriptManager.instance.GetScript(id);
			if(gb==null){ 
				Debug.Log("目标对象为空：Id为:"+id+",方法:"+m);
				return false;
			}
			string methodName = this.m;
			int index = 0;
			// A numeric m is an index into the target's methodNameList, e.g. "3" picks
			// methodNameList[3]; otherwise m is the method name itself.
			if(int.TryParse(m, out index)){//is long method string
				methodName = gb.methodNameList[index];
			}
			Type t = gb.GetType();
			MethodInfo mif = t.GetMethod(methodName,BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
			// args is rebuilt only when missing, as after deserialization; each a[i] is decoded to
			// the type of parameter i.
			if(this.args==null){
				ParameterInfo[] ps = mif.GetParameters();
				if(ps !=null){
					this.args = new object[this.a.Length];//(C#特性，当反序列化json时，args可能为null);
					for(int i=0;i<ps.Length;i++){
						if(a[i] != null){
							Type type = ps[i].ParameterType;
							args[i] = JsonUtil.DeserializeObject(a[i].ToString(), type);
						}
					}
				}
			}
			// Errors thrown by the invoked method are logged here; the method returns true after
			// any failure except a missing target.
			try{
				mif.Invoke(gb,this.args);
			}catch(Exception e){
				Debug.Log("执行"+this.id+",类型"+this.t+"上方法"+methodName+"时出错:"+e);
			}
		}catch(Exception e){
			Debug.Log("出错了，方法名为"+this.m+",id:"+this.id+",error:"+e);
		}
		return true;
	}
	public int CompareTo(GameVedioRecord other)
	{
		if(other == null) { return 1; }
		
		// Orders by t through subtraction: a positive difference sorts after, and equal times tie.
		if (this.t - other.t > 0) { return 1; };
		if (this.t - other.t == 0) { return 0; };
		return -1;
	}
}
