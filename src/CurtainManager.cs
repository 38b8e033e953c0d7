/*
 * Covers scene changes with a full-screen black image and a loading text that both fade in and out
 * on sine curves, and fades out the background music and sounds first. A request to LoadLevel goes
 * to BeginLoadLevel, which starts the DoLoadLevel coroutine. That coroutine starts
 * BeginAsynLoadLevel twice: once for "mScene", then for the requested level. It waits on the
 * shared _finishLoadScene flag after each one. Only one persistent instance is kept, created from
 * a Resources prefab on first use of instance.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;

public class CurtainManager : MonoBehaviour 
{
    /**
     * 加载的时候遮在最上面的全屏黑布 
     * */
    public Image bg;
    /**
     * 加载的地图名称
     * */
    public Text tip;

    [Range(0,5)]
    public float bgfadeOutTime = 1.0f;          //背景淡出时间
    [Range(0, 5)]
    public float bgfadeInTime = 1.0f;           //背景淡入时间

    [Range(0,3)]
    public float tipFadeInTime = 1.0f;             //加载文字淡入时间
    [Range(0, 3)]
    public float tipFadeOutTime = 1.0f;           //加载文字淡出时间
    [Range(0, 5)]
    public float tipFadeInStayTime = 0.8f;          //加载文字在淡入后停留时间
    private bool _finishLoadScene = false;

    /// <summary>
    /// Set by Awake or by the instance getter, and kept across scene loads by DontDestroyOnLoad.
    /// </summary>
    private static CurtainManager _instance;
    public static CurtainManager instance
    {
        get 
        {
            // On first access, clones the "UI/SceneCurtain" prefab's CurtainManager and keeps the
            // clone; later calls return the same object.
            if (_instance == null)
            {
                GameObject prefab = Resources.Load("UI/SceneCurtain") as GameObject;
                CurtainManager temp = prefab.GetComponent<CurtainManager>();
                _instance = (CurtainManager)Instantiate(temp);

            }
            return _instance;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else if(_instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
    }

    /**
     * 停止当前场景过度
     * */
    public void Stop()
    {
        StopAllCoroutines();
    }

    private void BeginLoadLevel(string levelName)
    {
        // A new request cancels any running transition, including a pending BeginAsynLoadLevel,
        // before starting again.
        StopAllCoroutines();
        StartCoroutine("DoLoadLevel", levelName);
    }

    IEnumerator DoLoadLevel(string levelName)
    {
        this.bg.gameObject.SetActive(true);
        this.tip.gameObject.SetActive(true);

        // Both images start fully transparent so each fade-in begins at alpha 0.
        Color tempColor = bg.color;
        tempColor.a = 0;
        bg.color = tempColor;

        tempColor = tip.color;
        tempColor.a = 0;
        tip.color = tempColor;

        //渐隐背景音乐
        if (BGMusic.instance != null)
        {
            BGMusic.instance.FadeOut();
        }

        if (GlobalSoundManager.instance != null)
        {
            GlobalSoundManager.instance.FadeOut();
        }

        MainBgMusic.FadeOut();

        tip.text = LanguageUtil.GetLoadingTip();

        yield return new WaitForEndOfFrame(); 

        float beginTime = Time.time;
        float t=0;
        //渐隐
        if (bgfadeInTime > 0)
        {
            // The angle grows at π/2 per fade duration so alpha = sin(angle) rises from 0 to 1.
            // With bgfadeInTime = 1, at t = 0.5 the alpha is sin(π/4) ≈ 0.71.
            float addPerSeconAngle = (float)(Mathf.PI / 2) / bgfadeInTime;
            while (beginTime + bgfadeInTime >= Time.time)
            {
                t = Time.time - beginTime;
                tempColor = bg.color;
                tempColor.a = Mathf.Sin(t * addPerSeconAngle);
                bg.color = tempColor;
                
                yield return new WaitForEndOfFrame();
            }
        }
          
        // The loop can stop just short of the full value, and a zero duration skips it, so alpha
        // is set to exactly 1 here.
        tempColor = bg.color;
        tempColor.a = 1;
        bg.color = tempColor;

        // The text stay time below is also measured from this point, so it includes the text
        // fade-in, the save and the first load.
        beginTime = Time.time;
       
        //显示文字
        if (tipFadeInTime > 0)
        {
            float addPerSeconAngle = (float)(Mathf.PI / 2) / tipFadeInTime;
            while (beginTime + tipFadeInTime >= Time.time)
            {
                t = Time.time - beginTime;
                tempColor = tip.color;
                tempColor.a = Mathf.Sin(t * addPerSeconAngle);
                tip.color = tempColor;

                yield return new WaitForEndOfFrame();
            }
        }
        tempColor = tip.color;
        tempColor.a = 1;
        tip.color = tempColor;
        try
        {
            // Exceptions from saving are swallowed so a failed save cannot stop the coroutine and
            // leave the black curtain on screen.
            if (!GameManager.inLoginScene)
            {
                GameManager.SaveGame();
            }
        }
        catch
        {

        }
        // Read before any scene is loaded, so the save after loading follows the state from before
        // the transition.
        bool save = !GameManager.inLoginScene;

        // The flag is cleared before each load and set only by BeginAsynLoadLevel, so the loop
        // waits for that particular load.
        _finishLoadScene = false;
        StartCoroutine("BeginAsynLoadLevel", "mScene");
        while (!_finishLoadScene)
        {
            yield return new WaitForEndOfFrame();
        }

        //存储当前关卡进度
        try
        {
            if (save)
            {
                GameManager.SaveGame();
            }
        }
        catch
        {

        } 

        // Waits only for the part of tipFadeInStayTime that is still left. For example, with 0.8 s
        // and 0.5 s already spent, it waits 0.3 s; if more time has passed, it does not wait.
        float tValue = beginTime + tipFadeInStayTime - Time.time;
        if (tValue >  0)
        { 
            yield return new WaitForSeconds(tValue ); 
        } 

        _finishLoadScene = false;
        StartCoroutine("BeginAsynLoadLevel", levelName);
        while (!_finishLoadScene)
        {
            yield return new WaitForEndOfFrame();
        }

        beginTime = Time.time;
        if(tipFadeOutTime>0)
        {
            float addPerSeconAngle = (float)(Mathf.PI / 2) / tipFadeOutTime;
            while (beginTime + tipFadeOutTime >= Time.time)
            {
                t = Time.time - beginTime;
                tempColor = tip.color;
                // Adding π/2 turns the curve into a cosine, so alpha falls from 1 to 0 over
                // tipFadeOutTime.
                tempColor.a = Mathf.Sin(t * addPerSeconAngle + Mathf.PI / 2);
                tip.color = tempColor;

                yield return new WaitForEndOfFrame();
            }
        }

        tempColor = tip.color;
        tempColor.a = 0;
        tip.color = tempColor;

        //隐藏加载背景
        beginTime = Time.time;
        if (bgfadeOutTime > 0)
        {
            float addPerSeconAngle = (float)(Mathf.PI / 2) / bgfadeOutTime;
            while (beginTime + bgfadeOutTime >= Time.time)
            {
                t = Time.time - beginTime;
                tempColor = bg.color;
                tempColor.a = Mathf.Sin(t * addPerSeconAngle + Mathf.PI / 2);
                bg.color = tempColor;

                yield return new WaitForEndOfFrame();
            }
        }
        
        tempColor = bg.color;
        tempColor.a = 0;
        bg.color = tempColor;

        this.bg.gameObject.SetActive(false);
        this.tip.gameObject.SetActive(false);
    }

    /**
     * 开始异步加载关卡
     * */
    IEnumerator BeginAsynLoadLevel(string levelName)
    {
        // Yielding the AsyncOperation resumes the coroutine when the load completes, and then
        // signals DoLoadLevel through the flag.
        AsyncOperation asyn = Application.LoadLevelAsync(levelName);
        yield return asyn;
        _finishLoadScene = true;
    }

    /**
     * 加载关卡
     * @param levelName
     * */
    public static void LoadLevel(string levelName)
    {
        Debug.Log("加载关卡:" + levelName);
        // With no instance yet, the level loads at once without a curtain; the instance property
        // is not used, so no prefab is created here.
        if (_instance != null)
        {
            _instance.BeginLoadLevel(levelName);
        }
        else
        {
            Application.LoadLevel(levelName);
        }
    }
    
}
