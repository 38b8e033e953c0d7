/*
 * Static UI helpers. One group raycasts the mouse position through the EventSystem and checks the
 * hits against given objects. Another caches player icon sprites read from a UIConfig prefab
 * loaded from Resources. The super icons are added first when the archive's pets include the
 * configured super pet name. RefreshPlayerIcons clears the cache so the next read rebuilds it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class UITools {
    private static UIConfig _config;
    private static Sprite[] _playerIcons;
    ///<summary>
    ///判断光标的检测点下面是否存在UI，用于处理是否点击到了UI
    ///</summary>
    public static bool IsPointOverUI() {
        if(FUIRoot.instance!=null){
            return FUIRoot.instance.IsOptUI();
        }
        return false;
    }

    public static bool IsPointOverGameobject(GameObject obj) {
        return IsPointOVer(obj,false);
    }

    public static bool IsFirstPointOverGameobject(GameObject obj) {
        return IsPointOVer(obj,true);
    }

    private static bool IsPointOVer(GameObject obj,bool first){
       List<GameObject> list= new List<GameObject>();
        list.Add(obj);
        return IsPointOverGameObjects(list,first);
    }

    public static bool IsPointOverGameObjects(List<GameObject> checkObjs,bool first) {
        bool b=false;
        // RaycastAll lists every UI hit under the cursor, sorted with the topmost first.
        PointerEventData eventDataCurrentPosition = new PointerEventData( EventSystem.current);
        eventDataCurrentPosition.position=new Vector2(Input.mousePosition.x,Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition,results);
        // With first set, only the topmost hit counts, so an object covered by another UI element
        // gives false; otherwise a hit anywhere in the list counts.
        if(first){
             if (results.Count>0){
                if(checkObjs.Contains(results[0].gameObject)){
                    b=true;
                }
             }
        }else{
           for (int i=0 ;i<results.Count;i++ ){
                if(checkObjs.Contains(results[i].gameObject)){
                    b=true;
                }
            }
        }
        return b;
    }

    public static Sprite[] playerIcons{
        get{
            if(_playerIcons==null){
                // Super icons come before the defaults: with 2 super and 4 default icons, indices
                // 0 and 1 are super and 2 to 5 are default.
                if(IsSuperPlayer()){
                    List<Sprite> list=new List<Sprite>();
                    list.AddRange(config.superPlayerIcons);
                    list.AddRange(config.playerIcons);
                    _playerIcons=list.ToArray();
                }else{
                    _playerIcons=config.playerIcons;
                }
            }
            return _playerIcons;
        }
    }

    public static void RefreshPlayerIcons() {
        _playerIcons=null;
    }

    public static bool IsSuperPlayer() {
        // With no archive loaded, the player is treated as not super.
        if(GameManager.archive!=null&& GameManager.archive.pets.Contains(config.superPetName)){            
            return true;
        }
        return false;
    }

    public static Sprite GetPlayerIcon(string iconName) {
        // Reading through the property builds the cache on first use.
        _playerIcons=playerIcons;
        // The array must hold at least one sprite; a name with no match returns the first one.
        Sprite temp=_playerIcons[0];
        for(int i=0;i<_playerIcons.Length;i++){
            if(_playerIcons[i].name==iconName){
                temp=_playerIcons[i];
                break;
            }
        }
        return temp;
    }

    public static UIConfig config{
        get{
            if(_config==null){                
                // Loaded once from Init/UIInitConfig under a Resources folder and reused by later
                // calls.
                GameObject temp=Resources.Load("Init/UIInitConfig") as GameObject;
                _config=temp.GetComponent<UIConfig>();
            }
            return _config;
        }
    }

}
