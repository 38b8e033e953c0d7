/*
 * On start, round-trips an ItemEntity with null slot entries through JsonUtil and logs the JSON
 * and the slot count. Keys A, S and D then load all items, unload unused assets, and log whether
 * each loaded item is null.
 */
using System.Collections.Generic;
using UnityEngine;

public class RDemo : MonoBehaviour {

	// Use this for initialization
	void Start () {
		ItemEntity entity = new ItemEntity();
		entity.itemName = "knife";
		entity.slots = new List<string>();
		entity.slots.Add("posy_1");
		// The null entries show, through the count log, how many empty slots survive
		// deserialization.
		entity.slots.Add(null);
		entity.slots.Add(null);
		string str = JsonUtil.SerializeObject(entity);
		Debug.Log(str);
		ItemEntity entity2 = JsonUtil.DeserializeObject<ItemEntity>(str);
		Debug.Log("count:" + entity2.slots.Count);
		string str2 = JsonUtil.SerializeObject(entity2);
		Debug.Log(str2);
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.A))
		{
			Load();
		}
		if(Input.GetKeyDown(KeyCode.S))
		{
			Release();
		}
		if(Input.GetKeyDown(KeyCode.D))
		{
			Check();
		}
	}

	private void Load()
	{
		ItemResourceManager.LoadAll();
		Debug.Log("加载资源...");
	}

	private void Release()
	{
		Resources.UnloadUnusedAssets();
		Debug.Log("释放资源...");
	}

	private void Check()
	{
		Debug.Log("开始检测:");
		foreach(KeyValuePair<string,BaseItem> item in ItemResourceManager.loadedItems)
		{
			// Logs True when the stored BaseItem compares equal to null, as a destroyed Unity
			// object does.
			Debug.Log(item.Key+":" + (item.Value == null));
		}
	}

	private void ListPath()
	{
		Object[] objs = Resources.LoadAll("Items",typeof(BaseItem));
		for (int i = 0; i < objs.Length; i++) {
			BaseItem item = objs[i] as BaseItem;
			if(item != null)
			{
			}
		}
	}
}
