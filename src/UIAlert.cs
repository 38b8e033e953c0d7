/*
 * Static entry point for one message popup: the instance that wakes last registers itself. Alert
 * writes the text and activates the root, which stays shown until Hide is called.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIAlert : MonoBehaviour {
    public Text msg;
    public GameObject showRoot;

    private static UIAlert _instance;

    private void Show(string _msg) {
        msg.text=_msg;
        showRoot.SetActive(true);
    }
    public  void Hide(){
        showRoot.SetActive(false);
    }
    public static void Alert(string _msg){
        instance.Show(_msg);
    }

    public static UIAlert instance{get{return _instance;}}
    void Awake(){
        _instance=this;
    }
}
