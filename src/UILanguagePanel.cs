/*
 * Shows either the English child object or the Chinese one, based on the configured language. This
 * runs on Start and again for every registered instance when the static UpdateAll is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class UILanguagePanel : MonoBehaviour {
    public GameObject englishPanel;
    public GameObject chinessPanel;

     private static List<UILanguagePanel> list=new List<UILanguagePanel>();

    void Start() {
        Init();
        list.Add(this);
    }

    public void Init() {
       // Any language other than these two cases leaves both panels as they were.
       switch(GameInitConfigUtil.config.language){
           case LanguageType.中文简体:
               englishPanel.SetActive(false);
               chinessPanel.SetActive(true);
           break;
           case LanguageType.English:
              englishPanel.SetActive(true);
               chinessPanel.SetActive(false);
           break;
       }
    }

    void OnDestroy() {
        list.Remove(this);
    }

    public static void UpdateAll() {
        for(int i=0;i<list.Count;i++){
            if(list[i]!=null){
                list[i].Init();
            }
        }
    }
}
