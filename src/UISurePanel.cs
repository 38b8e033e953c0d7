/*
 * Yes-or-no dialog that activates its own object, can fill a placeholder in the tip text and
 * stores a callback. OK and Cancel call the callback with true or false, then hide and clear it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISurePanel : MonoBehaviour {
    private System.Action<bool> OnSureEvent;
    public string param = "${param}";
    public Text tip;
    private string oldValue;
    /// <summary>
    /// 回调中通过bool参数表示用户点击的是OK还是取消按钮
    /// </summary>
    /// <param name="value"></param>
    /// <param name="OnSureEvent"></param>
    public void Show(string value, System.Action<bool> OnSureEvent) {
        this.OnSureEvent=OnSureEvent;
        gameObject.SetActive(true);
        // The tip's first text is kept as a template, so a template of "Buy ${param}?" with value
        // "sword" shows "Buy sword?", and the next Show starts again from the template.
        if(oldValue==null){
            oldValue=tip.text;
        }
        string temp=oldValue.Replace(param,value);
        tip.text=temp;
    }

    /// <summary>
    /// Leaves the tip text as the last Show set it.
    /// </summary>
    public void Show(System.Action<bool> OnSureEvent){
         this.OnSureEvent=OnSureEvent;
        gameObject.SetActive(true);
        
    }
    public void Show(){
        gameObject.SetActive(true);
    }
    public void OK() {
        if(OnSureEvent!=null){
            OnSureEvent(true);
        }
       Hide();
    }
    public void Cancel() {
        if(OnSureEvent!=null){
            OnSureEvent(false);
        }
        Hide();
    }
    private void Hide(){
        OnSureEvent=null;
        gameObject.SetActive(false);
    }
    void OnDisable() {
        Hide();
    }
}
