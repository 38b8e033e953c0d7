/*
 * Customizes JsonFx serialization for game data. JsonUtil registers VectorJsonConverter and
 * ItemEntityJsonConverter on both its writer and its reader, so vectors and items use one
 * dictionary layout in both directions. NJsonWriter consults its own NAJsonConverter list before
 * base writing and writes enums as integers. ItemEntityJsonConverter stores a name, flags, and
 * either equipment data or a stack count, and rebuilds a new ItemEntity on read.
 */
using System;
using System.Text;
using UnityEngine;
using Pathfinding.Serialization.JsonFx;
using System.Collections.Generic;


// 资源属性扩展转换器

// const 类型转换器（现已经备用）
public class DIntJsonConverter : JsonConverter{
	public override bool CanConvert (Type t){
		return t == typeof(DInt);
	}

	public override Dictionary<string,object> WriteJson (Type type, object value) {
		return null;
	}

	public override object ReadJson ( Type type, Dictionary<string,object> value) {
		UnityEngine.Debug.Log(value);
		return null;
	}
}

// 非jsonfx和nonsonfx混合式解析工具
public abstract class NAJsonConverter{

	// 重写
	public abstract bool CanConvert (Type t);
	// 重写
	public abstract  object Read(JsonReader reader, Type type, Dictionary<string,object> value);
	// 重写
	public abstract void Write(JsonWriter writer, Type type, object value);
}

// const 类型转换器
public class DIntNJsonConverter : NAJsonConverter{ 
	public override bool CanConvert (Type t){
		return t == typeof(DInt);
	} 

	/// <summary>
	/// Writes the value from GetValue directly, so a DInt appears as a bare JSON value rather than
	/// an object.
	/// </summary>
	public override void Write(JsonWriter writer, Type type, object value){
		DInt tmpValue = (DInt)value;
		writer.Write(tmpValue.GetValue()); 
	}

	public override object Read(JsonReader reader, Type type, Dictionary<string,object> value){
		Debug.Log(value); 
		return null;
	}
}


// Item类型转换器
public class ItemEntityJsonConverter : JsonConverter{

	public override bool CanConvert (Type t){
		bool result = t == typeof(ItemEntity);
		return result;
	}

	/// <summary>
	/// Output always has itemName, newItem and l. Equipment adds starCount, rarity, seed and
	/// non-empty slots; other items add count. A null value gives an empty dictionary.
	/// </summary>
	public override Dictionary<string,object> WriteJson (Type type, object value) {
		Dictionary<string,object> objDic = new Dictionary<string,object>();
		if(value!=null){
			ItemEntity itemEntity = (ItemEntity)value;

			objDic.Add ("itemName",itemEntity.itemName);
			objDic.Add ("newItem",itemEntity.newItem);

			BaseItem item = itemEntity.itemPre;
			// 特殊数据
			objDic.Add ("l",itemEntity.l); 
			// itemPre must be set, since it decides between the equipment layout and the stackable
			// layout.
			if(item.IsEquipment){ 
				objDic.Add ("starCount",itemEntity.starCount); 
				objDic.Add ("rarity",itemEntity.GetRarity()); 
				// 写入  种子
				if(itemEntity.seed==0){
					// A seed of 0 triggers ReSetSeed on the entity itself before the value is
					// written, so saving changes the item.
					itemEntity.ReSetSeed();
				}
				objDic.Add ("seed",itemEntity.seed);

				if(itemEntity.slots != null && itemEntity.slots.Count>0)
					objDic.Add ("slots",itemEntity.slots);
			}else{
				objDic.Add ("count",itemEntity.GetCount());
			} 
		}
		return objDic;
	}

	/// <summary>
	/// Builds a new ItemEntity. Only itemName and newItem are required keys; every other field is
	/// applied only when its key is present.
	/// </summary>
	public override object ReadJson ( Type type, Dictionary<string,object> value) {
		if(value!=null){
			ItemEntity resultItem = new ItemEntity();

			resultItem.itemName = Convert.ToString(value["itemName"]);
			resultItem.newItem = Convert.ToBoolean(value["newItem"]);

			if(value.ContainsKey("l"))	// 物品已被鉴定为传奇装备  买回默认已鉴定
				resultItem.l = Convert.ToBoolean(value["l"]); 
			if(value.ContainsKey("starCount"))
				resultItem.starCount = Convert.ToInt32(value["starCount"]);
			// rarity must arrive as a boxed int; NJsonWriter's enum override writes enums as
			// integers.
			if(value.ContainsKey("rarity"))
				resultItem.SetRarity((RarityType)((int)value["rarity"]));
			if(value.ContainsKey("seed"))
				resultItem.seed = Convert.ToInt32(value["seed"]); 
			if(value.ContainsKey("slots")){
				object[] slotsObj = (object[])value["slots"];
				// Null entries are kept as null so each slot keeps its index, which ItemPosyConfig
				// relies on when comparing slots[0], [1] and [2].
				if(slotsObj!=null){
					resultItem.slots = new List<string>();
					for(int index = 0 ; index < slotsObj.Length ; index++){
						if(slotsObj[index]!=null){
							resultItem.slots.Add(slotsObj[index].ToString());
						}else{
							resultItem.slots.Add(null);
						}
					}
				}
			}
			if(value.ContainsKey("count"))
				resultItem.SetCount(Convert.ToInt32(value["count"]));

			return resultItem;
		}
		return null;
	}
}

// 个性化jsonUtil
public class JsonUtil {

	// JsonFx json writerSettings（perId）
	public static string SerializeObject(object obj){
		// Null returns null, and a string is returned unchanged, without JSON quoting.
		if(obj==null)
			return null;
		if(obj.GetType()==typeof(string))
			return obj.ToString();

		ItemResourceManager.LoadAll();
		StringBuilder strBuilder = new StringBuilder();
		// The using block disposes the writer before the builder is read. The converters are
		// registered on this writer's settings only.
		using(NJsonWriter xmlWriter = new NJsonWriter(strBuilder)){
			// 添加自定义类型写入工具
			xmlWriter.Settings.AddTypeConverter(new VectorJsonConverter());
			xmlWriter.Settings.AddTypeConverter(new ItemEntityJsonConverter());
			xmlWriter.Write(obj);
		};
		return strBuilder.ToString();
	}
	public static T DeserializeObject<T>(string json){
		return (T)DeserializeObject(json,typeof(T));
	}

	// JsonFx json readerSettings（perId）
	public static object DeserializeObject(string json,Type type){
		JsonReaderSettings settings = new JsonReaderSettings();
		settings.AddTypeConverter(new VectorJsonConverter());
		settings.AddTypeConverter(new ItemEntityJsonConverter());

		JsonReader xmlReader= new JsonReader(json,settings);
		return xmlReader.Deserialize(type);
	}
}

// 数据结构的序列化请参看VectorJsonConverter
// Jsonwriter个性化 搭配gameConfig进行优化
public class NJsonWriter: JsonWriter{

	// 自定义类型解析 重写 write方法
	List<NAJsonConverter> nJsonConverters = new List<NAJsonConverter>();
	/// <summary>
	/// Converters added here are checked before JsonFx's own handling; the first, in insertion
	/// order, whose CanConvert accepts the runtime type wins.
	/// </summary>
	public void AddTypeNConverter(NAJsonConverter converter){
		this.nJsonConverters.Add (converter);
	}

	public NJsonWriter(StringBuilder strBuiler) : base(strBuiler){
	}

	// 参数个性化处理 ： 类型转化 #见EnimeItem的writeJson
	public override void Write(Enum value){
		// Enums are written as their integer value, so RarityType values become numbers in saved
		// JSON.
		int val = Convert.ToInt32(value);
		base.Write(val);
	}

	// 参数个性化处理  重载 write
	protected override void Write(object value, bool isProperty){
		// A null value skips the converter lookup and goes straight to base writing.
		if(value!=null){
			Type type = value.GetType();
			NAJsonConverter objConverter = GetNConverter(type);
			if(objConverter!=null){
				// The converter writes the whole value itself, so base writing must be skipped.
				objConverter.Write(this,type,value);
				// value已被处理
				return;
			}
		}
		base.Write(value,isProperty);
	}

	// 自定义类型写入器
	NAJsonConverter GetNConverter (Type type) {
		for(int index = 0 ; index<nJsonConverters.Count ; index++){
			if(nJsonConverters[index].CanConvert(type))
				return nJsonConverters[index];
		}
		return null;
	}
} 


// Jsonreader个性化 搭配gameConfig进行优化
public class NJsonReader: JsonReader{

	public NJsonReader(string str, JsonReaderSettings settings) : base(str, settings){
		
	}

	// 自定义解析
	public object  Deserialize (Type type) {
		UnityEngine.Debug.Log("xxxxxxxxxxxx");
		return null;
	}
} 
