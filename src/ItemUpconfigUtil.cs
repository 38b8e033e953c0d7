/*
 * Static accessor for the ItemUpConfig prefab. It reloads on every access while the debug flag is
 * set, and outside the Windows editor that flag is cleared after loading.
 */
using UnityEngine;

// 获得升星曲线配置
public class ItemUpConfigUtil : MonoBehaviour {

	static ItemUpConfig _config;
	public static ItemUpConfig config{
		get{
			Load();
			return _config;
		}
	}

	static void Load(){
		if(_config == null || _config.debug){
			GameObject gameObj = (GameObject)Resources.Load("Init/ItemUpConfig");
			_config = gameObj.GetComponent<ItemUpConfig>();

			if(Application.platform != RuntimePlatform.WindowsEditor){
				_config.debug = false;
			}
		}
	}
}
