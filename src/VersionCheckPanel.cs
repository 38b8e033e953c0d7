/*
 * Checks the game version against the server before login. Check stores a callback and starts
 * DoCheck, which enables the canvas, shows the checking panel and polls a web request until it
 * finishes or waitTime runs out. A timeout or request error shows the network error panel; a
 * server version that differs from the configured one shows the new-version panel. Either case
 * blocks login, and the outcome goes to the stored callback; ReCheck reruns the coroutine with
 * that callback kept. The _checking flag stops a second check from starting while one runs.
 */
using UnityEngine;
using System.Collections;
using Syrivel.Utils;
public class VersionCheckPanel : MonoBehaviour {
    private static VersionCheckPanel _instance;
    public string newVersionDownUrl;
    public GameObject newVersionPanel;
    public GameObject netErrorPanel;
    public GameObject checkingPanel;
    private Canvas _canvas;
    private UnityEngine.UI.CanvasScaler _canvasScaler;
    private UnityEngine.UI.GraphicRaycaster _gRaycaster;
    private bool _checking;
    private float _beginTime;

    [Tooltip("连接服务器等待时间")]
    public float waitTime=15;

    private  System.Action<bool> OnFinishCheckEvent;

    public static VersionCheckPanel instance{get{
        return _instance;
    }}

    void Awake() {
        _canvas=GetComponent<Canvas>();
        _canvasScaler=GetComponent<UnityEngine.UI.CanvasScaler>();
        _gRaycaster=GetComponent<UnityEngine.UI.GraphicRaycaster>();
        // Starts hidden; the canvas, scaler and raycaster switch on only when a check begins.
        EnableCanvas(false);
        _instance=this;
    }

    public void ReCheck() {
         if(!_checking){
             StartCoroutine("DoCheck");  
        }
    }

    public void DownNewVersion() {
        Application.OpenURL(newVersionDownUrl);
    }
    public void ExitGame() {
        Application.Quit();
    }

    public void Check(System.Action<bool> OnFinishCheck) {
        if(!_checking){
            OnFinishCheckEvent=OnFinishCheck;
            StartCoroutine("DoCheck");  
        }
    }

    private IEnumerator DoCheck() {
        EnableCanvas(true);
        newVersionPanel.SetActive(false);
        netErrorPanel.SetActive (false);
        checkingPanel.SetActive(true);
        // Example: with waitTime 15 and a start at time 100, the loop gives up on the first frame
        // after time 115.
        _beginTime=Time.time;
        _checking=true;
        WWWForm wf=new WWWForm();
        WWWWraper wp=new WWWWraper(WWWUrlConst.SERVER_URL+"gameUpdate/get"+"?platformType="+GlobalUtil.GetCurrentPlatformName(),wf);
        bool result=true;
        //超时处理
        while (!wp.isDone){
            yield return new WaitForEndOfFrame();
            if(_beginTime+waitTime<Time.time){
                result=false;
                break;
            }
        }
        _checking=false;
        bool canLogin=true;
        // A finished request with no error but a false status, or one whose data fails to parse,
        // still leaves canLogin true.
        if(result){
            if(wp.www.error!=null){
                Debug.Log((wp.www.error)+",无法连接到服务器，或游戏不支持当前运行平台,目前只支持：WindowsEditor,Android,Iphone");
                netErrorPanel.SetActive (true);
                canLogin=false;
            }else if(wp.status){
                try{
                   VersionEntity serverVersion= (VersionEntity)JsonUtil.DeserializeObject(wp.data, typeof(VersionEntity));

                   // Two parts 1 and 3 give "1.3". Any mismatch with the local version string,
                   // older or newer, shows the new-version panel.
                   string sVersion=serverVersion.first+"."+serverVersion.second;
                   if(!sVersion.Equals(GameInitConfigUtil.config.version)){
                        newVersionPanel.SetActive(true);
                        canLogin=false;
                    }
                }catch(System.Exception e){
                    Debug.Log("出错了:"+e.ToString());
                }               
            }else{
               Debug.Log(wp.msg);
            }
        }else{
            netErrorPanel.SetActive (true);
            canLogin=false;
        }

        // Without a callback the checking panel stays shown; with one, it is hidden only after the
        // callback returns.
        if(OnFinishCheckEvent!=null){
            OnFinishCheckEvent(canLogin);
            checkingPanel.SetActive(false);
        }
    }

    public void Hide() {
        EnableCanvas(false);
        netErrorPanel.SetActive (false);
        newVersionPanel.SetActive(false);
    }

    /// <summary>
    /// Switching the GraphicRaycaster with the canvas also keeps the hidden panel from receiving
    /// clicks.
    /// </summary>
    private void EnableCanvas(bool value) {
        _canvas.enabled=value;
        _canvasScaler.enabled=value;
         _gRaycaster.enabled=value;
    }
}
