/*
 * On Start, sets a Text label to LanguageUtil's UI value for its key. Every started instance is
 * kept in a static list, so UpdateAll can re-read all labels at once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class UILabelLanguage : MonoBehaviour {
   public string key;

    private Text _label;

    private static List<UILabelLanguage> list=new List<UILabelLanguage>();
    void Start() {
        list.Add(this);
        Init();
    }

    public Text label {
        get {
            if(_label==null){
                // The Text is looked up lazily, so Init works even when called before Start.
                _label=GetComponent<Text>();
            }
            return _label;
        }
    }

    public void Init() {
        label.text=LanguageUtil.GetUIValue(key);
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
