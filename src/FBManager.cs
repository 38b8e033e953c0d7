/*
 * Computes dungeon drop-rate bonuses, entry gold costs and the refresh timer of endless dungeons,
 * reading and writing per-map records in GameManager.archive.otherData.fbData. Each method first
 * looks up the map through MapsInfoConfig.GetMapTipEntity and returns 0 or does nothing unless the
 * map is marked as a dungeon, or as the endless type. Tuning values come from an FBConfig
 * component that is loaded on first access to config. Endless records keep a seed and a begin-time
 * string; the seed feeds config.GetEndlessDropRate, and both reset when the interval elapses or
 * RereshEndLessFB runs.
 */
using UnityEngine;

/// <summary>
/// Serializable lets Unity save and show arrays of this class in the inspector.
/// </summary>
[System.Serializable]
public class RandomRateWeightArea {
	//这个区间产生在当前范围内随机的倍率
	public float minRateAddPercent;
	public float maxRateAddPercent;
	//当前区间的概率权值，整个数组的总权值和不等于100的话，这里采用转换为相对权值
	public float weight;
}

//副本管理
public class FBManager
{
	const string NEW_FB_KE="new_fb_key";
	static FBConfig _config;

	const string CONFIG_PATH = "Init/FBConfig";

	/// <summary>
	/// Shared by GetCurrentFBOpenMoney and EnterFB, so it must be set before either is called;
	/// EnterFB prices every dungeon with currentFBOpenMul.
	/// </summary>
	public static string  currentFBName;
	public static float  currentFBOpenMul;

	//获得战斗中副本掉落倍率附加倍率
	public static float GetDropRateAdditionInBattle(){
		return GetDropRateAddition(Application.loadedLevelName);
	}

	//掉落概率计算公式=已通关次数*30/(10+已通关次数*30)*概率上限5%*特定副本掉落概率系数
	//获得掉落比率
	public static float GetDropRateAddition(string fbMap){
		MapTipEntity mapEntity=MapsInfoConfig.GetMapTipEntity(fbMap);
		if(mapEntity!=null && mapEntity.isFB){
			if(mapEntity.type==MapType.ForEverFB){
				return GetEndlessDropRate(fbMap);
			}
			int count=GameManager.archive.otherData.fbData.GetCount(mapEntity.levelName);
			//某地藩市类型地图通关后，依然留在当前地图，所以当前次数
			if(fbMap==Application.loadedLevelName){
				// EnterFB already counted the run in progress, so while the player is still on
				// this map that run is taken back out.
				count--;
			}
			if(count>=0){
				// With the figures above (A=10, B=30, max 5%, multiplier 1), count 1 gives
				// 30/40*0.05=0.0375 and count 3 gives 90/100*0.05=0.045; count 0 yields 0, and the
				// value nears dropRateMax*fbDropRateMul as count grows.
				float dropRateAddition=(float)count*config.dropRateB/(config.dropRateA+count*config.dropRateB)*config.dropRateMax*mapEntity.fbDropRateMul;
				return dropRateAddition;
			}
		}
		return 0;
	}

	public static int GetOpenFBMoney(string fbMapName,float fbOpenMul){
		int count=GameManager.archive.otherData.fbData.GetCount(fbMapName);
		if(count>=0){
			// Cost grows geometrically with the clear count and is truncated to int: openA=100,
			// openB=2, count 3 and multiplier 1 give 800.
			return (int)(config.openA*Mathf.Pow(config.openB,count)*fbOpenMul);
		}
		return 0;
	}

	//获得当前开启副本需要的金币数量
	public static int GetCurrentFBOpenMoney(){
		return GetOpenFBMoney(currentFBName,currentFBOpenMul);
	}

	public static void EnterFB(string fbMap){
		MapTipEntity mapEntity=MapsInfoConfig.GetMapTipEntity(fbMap);
		if(mapEntity!=null && mapEntity.isFB){
			if(mapEntity.type!=MapType.ForEverFB)
				GameManager.archive.AddGold(-GetOpenFBMoney(fbMap,currentFBOpenMul));
			GameManager.archive.otherData.fbData.AddFBCount(fbMap);
		}
	}

	//获得当天副本进入次数
	public static int GetTodayEnterCount(string fbMap){
		MapTipEntity mapEntity=MapsInfoConfig.GetMapTipEntity(fbMap);
		if(mapEntity!=null && mapEntity.isFB){
			int count=GameManager.archive.otherData.fbData.GetCount(mapEntity.levelName);
			return count;
		}
		return 0;
	}

	//获得对应的无尽副本的掉落概率
	public static float GetEndlessDropRate(string fbMap){
		MapTipEntity mapEntity=MapsInfoConfig.GetMapTipEntity(fbMap);
		if(mapEntity!=null && mapEntity.type==MapType.ForEverFB){
			FBMapDataEntity mapData=GameManager.archive.otherData.fbData.GetFBMapDataEntity(fbMap);
			// A seed of 0 marks a record never rolled, so one is created on first use and stored
			// in the archive.
			if(mapData.seed==0){
				mapData.seed=Random.Range(0,int.MaxValue);
			}
			return config.GetEndlessDropRate(mapData.seed);
		}
		return 0;
	}

	//获得无尽副本可以经过多少小时后刷新
	public static int GetEndlessLeftRefreshTime(string fbMap){
		MapTipEntity mapEntity=MapsInfoConfig.GetMapTipEntity(fbMap);
		if(mapEntity!=null && mapEntity.type==MapType.ForEverFB){
			FBMapDataEntity mapData=GameManager.archive.otherData.fbData.GetFBMapDataEntity(fbMap);
			System.DateTime now=GlobalUtil.GetNowDateTime();
			System.DateTime lastBeginTime=now;
			try{
				// A missing or unparsable begin time is replaced by now, leaving a zero span and
				// the full interval remaining.
				if(mapData.beginTime!=null){
					lastBeginTime=System.DateTime.Parse(mapData.beginTime);
				}
				else{
					mapData.beginTime=now.ToString();
				}
			}
			catch{
				mapData.beginTime=now.ToString();
			}
			int leftTime=0;
			System.TimeSpan span=now-lastBeginTime;
			//刷新时间到达
			if(span.TotalSeconds>=config.endlessRefreshInterval*3600f){
				//当前真实
				int loseSecond=(int)(span.TotalSeconds%(config.endlessRefreshInterval*3600f));
				//获得剩余时间 
				leftTime=(int)(config.endlessRefreshInterval*3600f-loseSecond);
				System.DateTime newBeginTime=now.AddSeconds(-loseSecond);
				mapData.beginTime=newBeginTime.ToString();
				mapData.seed=Random.Range(0,int.MaxValue);
			}
			else{
				leftTime=(int)(config.endlessRefreshInterval*3600f-span.TotalSeconds);
			}
			return leftTime;
		}	
		return 0;
	}

	//刷新无尽副本产物，用于获得副本掉落倍率成功时调用
	public static void RereshEndLessFB(string fbMap){
		MapTipEntity mapEntity=MapsInfoConfig.GetMapTipEntity(fbMap);
		if(mapEntity!=null && mapEntity.type==MapType.ForEverFB){
			FBMapDataEntity mapData=GameManager.archive.otherData.fbData.GetFBMapDataEntity(fbMap);
			// Restarts the timer from now and rerolls the seed, so the next GetEndlessDropRate
			// call gives a new rate.
			mapData.beginTime=GlobalUtil.GetNowDateTime().ToString();
			mapData.seed=Random.Range(0,int.MaxValue);
		}
	}

	public static FBConfig config{get{
			LoadConfig();
			return _config;
	}}

	/// <summary>
	/// Loads the prefab once and caches its FBConfig in the static field; the resource must exist
	/// and carry that component.
	/// </summary>
	static void LoadConfig(){
		if(_config==null){
			GameObject go=(GameObject)Resources.Load(CONFIG_PATH);
			_config=go.GetComponent<FBConfig>();
		}	
	}

	public static FBMapDataEntity GetFBMapDataEntity(string fbName){
		return GameManager.archive.otherData.fbData.GetFBMapDataEntity(fbName);
	}

	public static void ResetFbCount(string fbName){
		GameManager.archive.otherData.fbData.RestFBCount(fbName);
	}

}
