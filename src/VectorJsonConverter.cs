/*
 * Lets JsonFx store Vector2 and Vector3 values as plain objects with x, y and, for Vector3, z
 * keys.
 */
using UnityEngine;
using System.Collections.Generic;

public class VectorJsonConverter : Pathfinding.Serialization.JsonFx.JsonConverter{

	public override bool CanConvert (System.Type t){
		bool result = t == typeof(Vector2) || t == typeof(Vector3);
		return result;
	}

	public float CastFloat(object o){
		return 0f;
	}

	/// <summary>
	/// Any type other than the two vectors produces an empty dictionary.
	/// </summary>
	public override Dictionary<string,object> WriteJson (System.Type type, object value) {
		Dictionary<string,object> objDic = new Dictionary<string,object>();
		if(type == typeof(Vector2)){
			Vector2 vec2 = (Vector2)value;
			objDic.Add ("x",vec2.x);
			objDic.Add ("y",vec2.y);
		}else if(type == typeof(Vector3)){
			Vector3 vec3 = (Vector3)value;
			objDic.Add ("x",vec3.x);
			objDic.Add ("y",vec3.y);
			objDic.Add ("z",vec3.z);
		}
		return objDic;
	}

	public override object ReadJson ( System.Type type, Dictionary<string,object> value) {
		if(type == typeof(Vector2)){
			Vector2 vec2=Vector2.zero;
			vec2.x = (float)System.Convert.ToDouble(value["x"]);
			vec2.y = (float)System.Convert.ToDouble(value["y"]);
			return vec2;
		}else if(type == typeof(Vector3)){
			Vector3 vec3 = Vector3.zero;
			vec3.x = (float)System.Convert.ToDouble(value["x"]);
			vec3.y = (float)System.Convert.ToDouble(value["y"]);
			vec3.z = (float)System.Convert.ToDouble(value["z"]);
			return vec3;
		}
		return null;
	}
}
