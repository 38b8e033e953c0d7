/*
 * Runs the login scene. It plays the logo and panel animations, then sends the player through an
 * offline standalone start or one of four server flows: guest register, guest login, account login
 * or register, and guest-to-account conversion. Each public entry point checks its input and the
 * maintenance status, then stores credentials in the temp fields. Most entry points then ask for
 * confirmation on the claim panel, fetch the server address if SERVER_URL is blank, and post a
 * WWWForm that WrapWf completes. The OnFinish* callbacks read the reply, turn error codes into
 * localized tips and, on success, fill the local share/sub archive pair. EnterMainScene merges
 * that pair into GameManager.archive and loads the next scene.
 */
using Syrivel.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameLogin : MonoBehaviour
{

    /// <summary>
    /// When true, AniIEnumerator opens the main panel in register mode instead of choosing by
    /// standalone. Because it is static, it can be set before this scene's object exists.
    /// </summary>
    public static bool directRegister = false;

    public Animator logoAni;
    /// <summary>
    /// Trigger that ShowLogo fires on logoAni.
    /// </summary>
    public string logoAniParam = "drop";

    public Animator rootPanelAni;
    /// <summary>
    /// Seconds AniIEnumerator waits after starting the logo animation before it picks which panel
    /// to show.
    /// </summary>
    public float rootPanelShowDeay = 1.2f;

    /// <summary>
    /// Its isShow flag tells ShowSimple whether the main panel is up and needs the hide trigger.
    /// </summary>
    public LoginMainAniEvent aniEvent;
    public GameObject mainLanguageBttRoot;
    public GameObject backToSimpleBtt;
    public GameObject aboutPanel;

    public LoginInputPanel inputPanel;
    public LoginUISimplePanel simpleUIPanel;

    /// <summary>
    /// Trigger names fired on rootPanelAni: show by ShowMain, hide by ShowSimple, and the about
    /// pair by ShowAbout and BackToMain.
    /// </summary>
    public string aniShowTrigger = "show";
    public string aniHideTrigger = "hide";
    public string aniAboutTrigger = "mainToAbout";
    public string aniBackTrigger = "aboutToMain";

    /// <summary>
    /// Moved from 0 to 1 by DoConnect while a request is pending.
    /// </summary>
    public LoadProcessBar loadProcessBar;
    /// <summary>
    /// Toggled by ShowLoadingBar; every failure path hides it again so the player can retry.
    /// </summary>
    public GameObject loadingBar;

    /// <summary>
    /// Made visible by ShowVersionErrorTip when the server answers with error code 5; on platforms
    /// other than iPhone, DownNewVersion hides it again.
    /// </summary>
    public GameObject newVersionRoot;

    /// <summary>
    /// Hidden in Start and reopened with a callback before each registration or guest conversion,
    /// so those requests only go out after the player confirms.
    /// </summary>
    public LoginClaimUIPanel claimPanel;

    /// <summary>
    /// Scene setting that makes AniIEnumerator open on the simple panel. It is separate from
    /// GameManager.standalone, which DoStandalone sets at run time.
    /// </summary>
    [Header("是否提供单机功能")]
    public bool standalone = true;

    /// <summary>
    /// When true, a stored user whose synLogin flag is false enters the game at once on the local
    /// archive through DoAsynGuestLogin or DoAsynLogin.
    /// </summary>
    [Header("是否异步登录")]
    public bool asynLogin = true;

    /// <summary>
    /// Makes Start wipe every PlayerPrefs key before anything else in Start reads them.
    /// </summary>
    public bool clearCache = false;
    /// <summary>
    /// Makes Start call LoginTools.Clear.
    /// </summary>
    public bool deleteLoginInfo = false;

    /// <summary>
    /// Each *TipKey field is a localization key resolved through LanguageUtil.GetUIValue; this one
    /// is shown by ConnectTimeOut when a request ends without isDone.
    /// </summary>
    public string connectionTimeOutTipKey;

    /// <summary>
    /// Fallback tip for transport errors, failed server-address lookups, missing server archives
    /// and any unmapped error code.
    /// </summary>
    public string netErrorTipKey;

    /// <summary>
    /// The user key is shown for login error code 6; the device key for code 7 in every response
    /// handler.
    /// </summary>
    public string disabledUserErrorTipKey = "login.user.disabled";
    public string disabledDeviceErrorTipKey = "login.device.disabled";

    public string archiveConflictTipKey = "login.archive.conflict";

    /// <summary>
    /// Shown when a username fails the word filter and for server error code 3.
    /// </summary>
    public string mulIdTipKey;

    /// <summary>
    /// Shown when an alias fails the word filter and for server error code 4.
    /// </summary>
    public string mulAliasTipKey;

    /// <summary>
    /// Localized text expected to contain the beginTimeParam and endTimeParam tokens, which
    /// ShowMaintainedMsg replaces with times.
    /// </summary>
    public string serverMaintainedTipKey = "login.server.maintained";

    /// <summary>
    /// Shown for error code 2 on login and on guest conversion.
    /// </summary>
    public string noUserTipKey;

    public string passwordErrorTipKey;

    public string oldPasswordErrorTipKey;

    /// <summary>
    /// Confirmation text that Login shows before it signs in to an account missing from the login
    /// history while a standalone archive or guest info exists on the device.
    /// </summary>
    public string lostStandaloneTipKey = "login.lost.guestArchive";

    /// <summary>
    /// Shown for login error code 9.
    /// </summary>
    public string notExitPreDeviceTipKey = "login.notExitLastDevice";

    /// <summary>
    /// Placeholder tokens in the maintenance text; each is replaced by an H:mm string from
    /// GetTimeStr.
    /// </summary>
    string beginTimeParam = "${beginTime}";
    string endTimeParam = "${endTime}";

    /// <summary>
    /// Copied into FrameRate.show in Awake.
    /// </summary>
    public bool showFPS = false;

    /// <summary>
    /// When true, EnterMainScene throws away whatever archive was loaded and starts from a newly
    /// created one.
    /// </summary>
    public bool use_new_archive = false;

    [Tooltip("是否进入新手引导场景")]
    public bool enterGuidScene = false;

    [Header("是否重新获取服务器地址，只在Windows编辑器中有效")]
    public bool reFreshServerUrlOnPC = false;

    /// <summary>
    /// The server pair is filled only by OnFinishLogin. The local pair is what EnterMainScene
    /// converts into GameManager.archive, and OnFinishSelectArchive copies the server pair into it.
    /// </summary>
    ShareArchiveEntity serverShareArchive;
    ShareArchiveEntity localShareArchive;
    SubArchiveEntity serverSubArchive;
    SubArchiveEntity localSubArchive;

    /// <summary>
    /// These carry the player's input across the callback chain: entry points write them, and the
    /// later OnLoginClaim, DoRegister, DoGuestRegister and OnFinish* steps read them.
    /// </summary>
    string tempUserName;
    string tempPassword;
    string tempAlias;

    private const float MAX_WAIT_CONNECT_TIME = 90f;

    /// <summary>
    /// Set true by GuestLogoin and false by Login; OnFinishLogin reads it so guest credentials are
    /// never added to the login history.
    /// </summary>
    private bool _guest_login;

    /// <summary>
    /// Continuation stored by GetServerUrl and called by OnGetServerInfo on success. Only one is
    /// kept, so a second lookup replaces the first callback.
    /// </summary>
    Action<bool> OnFinishGetServerUrlFun;

    /// <summary>
    /// Registers the singleton in Awake, so other objects can reach it through instance in their
    /// own Start.
    /// </summary>
    void Awake() 
    {
        FrameRate.show = showFPS;
        _instance = this;
    }

    public void ShowMoreGame() {
        AndroidIapStore.ShowMoreGame ();
    }
    
    void Start()
    {
        // Runs first, so the later calls in Start already see the cleared preferences.
        if (clearCache) {
            PlayerPrefs.DeleteAll ();
        }
        // Starts the server-address lookup early with no callback; login flows that find
        // SERVER_URL still blank fetch it again through GetServerUrl.
        ServerManger.instance.GetServerUrls (null);
        claimPanel.gameObject.SetActive(false);
        // Clears any session left over from an earlier visit before a new login.
        WWWWraper.sessionId = null;
        if (deleteLoginInfo) {
            LoginTools.Clear ();
        }
        // The coroutine waits for the end of the frame before it acts, so Init on the next line
        // finishes before ShowLogo and the panel choice.
        StartCoroutine (AniIEnumerator());
        Init ();

        GameManager.rewardDiamond = 0;

        // Online by default; only DoStandalone switches it to true.
        GameManager.standalone = false;

        if (Application.platform == RuntimePlatform.Android)
        {
            CheckThirdBuy();
        }
    }

    /// <summary>
    /// Plays the logo, waits rootPanelShowDeay seconds, then opens the first panel. directRegister
    /// takes priority and opens the main panel in register mode. Otherwise standalone opens the
    /// simple panel, and in any other case the main panel opens in login mode. On Android the
    /// language buttons are hidden at the end, whichever branch ran.
    /// </summary>
    IEnumerator AniIEnumerator()
    {
        yield return new WaitForEndOfFrame();

        ShowLogo();

        yield return new WaitForSeconds(rootPanelShowDeay);
        if (directRegister)
        {
            simpleUIPanel.gameObject.SetActive(false);
            mainLanguageBttRoot.SetActive(false);
            backToSimpleBtt.SetActive(true);

            if (standalone)
            {
                mainLanguageBttRoot.SetActive(false);
                backToSimpleBtt.SetActive(true);
            }
            else
            {
                mainLanguageBttRoot.SetActive(true);
                backToSimpleBtt.SetActive(false);
            }
            ShowMain(true);
        }
        else if (standalone)
        {
            mainLanguageBttRoot.SetActive(false);
            backToSimpleBtt.SetActive(true);
            ShowSimple();
        }
        else
        {
            simpleUIPanel.gameObject.SetActive(false);
            mainLanguageBttRoot.SetActive(true);
            backToSimpleBtt.SetActive(false);
            ShowMain(false);
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            mainLanguageBttRoot.SetActive(false);
        }
    }

    void Init() {
        inputPanel.Init();
        simpleUIPanel.Init();
    }

    /// <summary>
    /// Hides the simple panel only if it is active, then shows the main panel; with register true
    /// the input panel also switches to its register form.
    /// </summary>
    public void ShowMain(bool register)
    {
        if (simpleUIPanel.gameObject.activeSelf)
        {
            simpleUIPanel.Hide();
        }
        aniEvent.Show();
        rootPanelAni.SetTrigger(aniShowTrigger);
        if (register)
        {
            inputPanel.Register();
        }
    }

    /// <summary>
    /// The hide trigger fires only while the main panel is shown, so the animator gets no hide
    /// while it is already hidden.
    /// </summary>
    public void ShowSimple()
    {
        if (aniEvent.isShow)
        {
            rootPanelAni.SetTrigger(aniHideTrigger);
        }
        simpleUIPanel.Show();
    }

    public void ShowAbout()
    {
        rootPanelAni.SetTrigger(aniAboutTrigger);
    }

    public void BackToMain()
    {
        rootPanelAni.SetTrigger(aniBackTrigger);
    }

    private void ShowLogo()
    {
        // Hides the about panel, so the logo always starts from the main view.
        aboutPanel.SetActive(false);
        logoAni.SetTrigger(logoAniParam);
    }

    #region 游客登录

    public void StartGameWithStandaloneArchive()
    {
        // Started by name, so the coroutine can also be stopped by name.
        StartCoroutine("DoStandalone");
    }

    /// <summary>
    /// Offline start. It reuses the stored standalone archive, converted from the old format into
    /// the share/sub pair, or builds a new one. It then marks the game as standalone and signs in
    /// locally with the standalone username and empty password and alias. The 0.1 s wait lets the
    /// loading bar appear before the archive work runs.
    /// </summary>
    IEnumerator DoStandalone()
    {
        ShowLoadingBar(true);
        yield return new WaitForSeconds(0.1f);
        GameArchiveEntity tempArchive = GameManager.GetStandaloneArchive();
        if (tempArchive == null)
        {
            CreateNewArchive();
        }
        else
        {
            tempArchive.Init();
            localShareArchive = new ShareArchiveEntity();
            localSubArchive = new SubArchiveEntity();
            ArchiveUtil.ChangeOldToNew(tempArchive, ref localShareArchive, ref localSubArchive);
        }

        GameManager.standalone = true;

        yield return new WaitForEndOfFrame();
        WWWNetwork.SetLoginUser(LoginTools.standaloneUsername, string.Empty, string.Empty);
        // The login time is counted in local clock seconds since 1970-01-01; one day after that
        // date gives 864000000000 ticks divided by 10000000, which is 86400.
        DateTime dt = new DateTime(1970, 1, 1);
        TimeSpan span = DateTime.Now - dt;
        int seconddiff = (int)(span.Ticks / TimeSpan.TicksPerSecond);
        WWWNetwork.SetLoginTime(seconddiff, GlobalUtil.FormateDateTime(DateTime.Now));
        // No save here, because nothing has been merged from a server.
        EnterMainScene(false);
    }

    #endregion

    #region 游客注册

    /// <summary>
    /// Runs the word filter on the alias, then the maintenance check, then the null check; only
    /// then does it keep the alias and ask for confirmation.
    /// </summary>
    public void GuestRegister(string alias)
    {
        if (!LanguageUtil.ValidateIgnoreWords(alias))
        {
            LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(mulAliasTipKey));
            return;
        }
        if (ServerManger.instance.IsMaintaining)
        {
            ShowMaintainedMsg();
            return;
        }
        if (alias == null)
        {
            return;
        }
        tempAlias = alias;
        claimPanel.Show(OnGuestRegisterClaim);
    }

    /// <summary>
    /// Does nothing when the player declines. Otherwise it fetches the server address first if
    /// SERVER_URL is empty or whitespace, then continues in OnGuestRegisterSure. The other *Claim
    /// and OnSureLogin methods follow the same shape.
    /// </summary>
    void OnGuestRegisterClaim(bool value)
    {
        if (value)
        {
            if (WWWUrlConst.SERVER_URL == null || WWWUrlConst.SERVER_URL.Trim() == string.Empty)
            {
                GetServerUrl(OnGuestRegisterSure);
            }
            else
            {
                OnGuestRegisterSure(true);
            }
        }
    }

    void OnGuestRegisterSure(bool value)
    {
        if (value)
        {
            StartCoroutine(DoGuestRegister(tempAlias));
        }
    }

    /// <summary>
    /// Builds the archive the same way as DoStandalone, then uploads both halves, encoded, together
    /// with the alias to guestRegister; OnFinishGuestRegister handles the reply.
    /// </summary>
    IEnumerator DoGuestRegister(string alias)
    {
        ShowLoadingBar(true);
        yield return new WaitForSeconds(0.1f);
        GameArchiveEntity tempArchive = GameManager.GetStandaloneArchive();
        if (tempArchive == null)
        {
            CreateNewArchive();
        }
        else
        {
            tempArchive.Init();
            localShareArchive = new ShareArchiveEntity();
            localSubArchive = new SubArchiveEntity();
            ArchiveUtil.ChangeOldToNew(tempArchive, ref localShareArchive, ref localSubArchive);
        }

        yield return new WaitForEndOfFrame();
        WWWForm wf = new WWWForm();
        wf.AddField("alias", alias);
        wf.AddField("shareArchive", localShareArchive.ToEncodeStr());
        wf.AddField("subArchive", localSubArchive.ToEncodeStr());
        WrapWf(wf);
        Connect (WWWUrlConst.SERVER_URL + "game/login/guestRegister", wf, OnFinishGuestRegister);
    }

    public void GuestLogoin()
    {
        if (ServerManger.instance.IsMaintaining)
        {
            ShowMaintainedMsg();
            return;
        }
        _guest_login = true;
        // Async login is used only when asynLogin is set and the stored guest info has synLogin
        // false; every other case waits for the server.
        bool asynLoginVal = false;
        if (asynLogin)
        {
            LoginUserEntity user = LoginTools.GetGuestInfo();
            if (!user.synLogin)
            {
                asynLoginVal = true;
            }
        }
        if (asynLoginVal)
        {
            StartCoroutine("DoAsynGuestLogin");
        }
        else
        {
            if (WWWUrlConst.SERVER_URL == null || WWWUrlConst.SERVER_URL.Trim() == string.Empty)
            {
                GetServerUrl(OnGuestLoginClaim);
            }
            else
            {
                OnGuestLoginClaim(true);
            }
        }
    }

    /// <summary>
    /// The credentials come from the stored guest info, not from the input fields; OnFinishLogin
    /// handles the reply, with _guest_login already true.
    /// </summary>
    void OnGuestLoginClaim(bool value)
    {
        if (value)
        {
            ShowLoadingBar(true);
            LoginUserEntity user = LoginTools.GetGuestInfo();
            tempUserName = user.userName;
            tempPassword = user.password;
            
            WWWForm wf = new WWWForm();
            wf.AddField("username", tempUserName);
            wf.AddField("password", tempPassword);
            WrapWf(wf);
            Connect (WWWUrlConst.SERVER_URL + "game/login/login", wf, OnFinishLogin);
        }
    }

    /// <summary>
    /// Enters the game without waiting for the server, so saveGame is false.
    /// </summary>
    IEnumerator DoAsynGuestLogin()
    {
        ShowLoadingBar(true);
        yield return new WaitForEndOfFrame();
        LoginUserEntity guestUser = LoginTools.GetGuestInfo();
        tempUserName = guestUser.userName;
        tempPassword = guestUser.password;
        // The server login runs in the background while the game opens on the local archive; a
        // missing sub or share archive triggers a fresh one.
        GlobalLoginUtil.instance.AsyncLogin(tempUserName, tempPassword, guestUser.alias, true);
        localSubArchive = GameManager.GetLocalSubArchive();
        localShareArchive = GameManager.GetLocalShareArchive();
        if (localSubArchive == null || localShareArchive == null)
        {
            // A fresh archive is built when either half is missing, even if the other half
            // exists.
            CreateNewArchive();
        }
        EnterMainScene(false);
    }

    #endregion

    #region 登录

    public void Login(string userName, string password)
    {
        if (ServerManger.instance.IsMaintaining)
        {
            ShowMaintainedMsg();
            return;
        }
        _guest_login = false;
        tempUserName = userName;
        tempPassword = password;
        bool asynLoginVal = false;
        // Async login needs all of these: asynLogin on, the user in the login history, synLogin
        // false, a known server, and a local archive for that server address, user and alias.
        LoginUserEntity loginUser = LoginTools.GetLoginedUser(tempUserName);
        if (asynLogin && loginUser != null && !loginUser.synLogin 
            && loginUser.getServer() != null && GameManager.hasLocalArchive(loginUser.getServer().address, loginUser.userName, loginUser.alias))
        {
            asynLoginVal = true;
        }
        if (asynLoginVal)
        {
            StartCoroutine("DoAsynLogin");
        }
        else
        {
            // The confirmation appears only for accounts missing from the login history while
            // offline progress exists on the device; in every other case the login continues at
            // once.
            if (loginUser == null && (GameManager.hasStandaloneArchive || LoginTools.GetGuestInfo() != null))
            {
                UIComfirmPanel.ShowMsg(LanguageUtil.GetUIValue(lostStandaloneTipKey), OnSureLogin);
            }
            else
            {
                OnSureLogin(true);
            }
        }
    }

    /// <summary>
    /// Continues only when it receives true.
    /// </summary>
    void OnSureLogin(bool value){
        if (value)
        {
            if (WWWUrlConst.SERVER_URL == null || WWWUrlConst.SERVER_URL.Trim() == string.Empty)
            {
                GetServerUrl(OnLoginClaim);
            }
            else
            {
                OnLoginClaim(true);
            }
        }
    }

    /// <summary>
    /// Posts the typed credentials; OnFinishLogin handles the reply with _guest_login false.
    /// </summary>
    void OnLoginClaim(bool value)
    {
        if (value)
        {
            ShowLoadingBar(true);
            WWWForm wf = new WWWForm();
            wf.AddField("username", tempUserName);
            wf.AddField("password", tempPassword);
            WrapWf(wf);
            Connect (WWWUrlConst.SERVER_URL + "game/login/login", wf, OnFinishLogin);
        }
    }

    /// <summary>
    /// Login routes here only after hasLocalArchive was true, so unlike DoAsynGuestLogin this path
    /// builds no fresh archive when a half is missing.
    /// </summary>
    IEnumerator DoAsynLogin()
    {
        ShowLoadingBar(true);
        yield return new WaitForEndOfFrame();
        LoginUserEntity user = LoginTools.GetLoginedUser(tempUserName);
        GlobalLoginUtil.instance.AsyncLogin(tempUserName, tempPassword, user.alias, false);
        localSubArchive = GameManager.GetLocalSubArchive();
        localShareArchive = GameManager.GetLocalShareArchive();
        EnterMainScene(false);
    }
    #endregion

    #region 注册

    /// <summary>
    /// The alias is checked before the username, so when both fail the player only sees the alias
    /// tip.
    /// </summary>
    public void Register(string userName, string password, string alias){
        if (!LanguageUtil.ValidateIgnoreWords(alias))
        {
            LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(mulAliasTipKey));
            return;
        }
        if (!LanguageUtil.ValidateIgnoreWords(userName))
        {
            LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(mulIdTipKey));
            return;
        }
        if (ServerManger.instance.IsMaintaining)
        {
            ShowMaintainedMsg();
            return;
        }
        tempUserName = userName;
        tempPassword = password;
        tempAlias = alias;
        claimPanel.Show(OnRegisterClaim);
    }

    void OnRegisterClaim(bool value)
    {
        if (value)
        {
            if (WWWUrlConst.SERVER_URL == null || WWWUrlConst.SERVER_URL.Trim() == string.Empty)
            {
                GetServerUrl(OnRegisterSure);
            }
            else
            {
                OnRegisterSure(true);
            }
        }
    }

    void OnRegisterSure(bool value)
    {
        if (value)
        {
            StartCoroutine (DoRegister ());
        }
    }

    /// <summary>
    /// Same archive preparation as DoGuestRegister; the upload also carries the new username and
    /// password.
    /// </summary>
    IEnumerator DoRegister(){
        ShowLoadingBar (true);
        yield return new WaitForSeconds(0.1f);
        GameArchiveEntity tempArchive = GameManager.GetStandaloneArchive();
        if (tempArchive == null) { 
            CreateNewArchive();
        }else { 
            tempArchive.Init();
            localShareArchive = new ShareArchiveEntity();
            localSubArchive = new SubArchiveEntity();
            ArchiveUtil.ChangeOldToNew(tempArchive, ref localShareArchive, ref localSubArchive);
        } 

        yield return new WaitForEndOfFrame();
        WWWForm wf = new WWWForm ();
        wf.AddField ("username", tempUserName);
        wf.AddField ("password", tempPassword);
        wf.AddField ("alias", tempAlias);
        wf.AddField("shareArchive", localShareArchive.ToEncodeStr());
        wf.AddField("subArchive", localSubArchive.ToEncodeStr());
        WrapWf(wf);
        Connect (WWWUrlConst.SERVER_URL + "game/login/register", wf, OnFinishRegister);
    }
    #endregion

    #region 修改密码

    /// <summary>
    /// Only the new username goes through the word filter; the password is passed on unchecked.
    /// </summary>
    public void GuestChangeToOfficial(string newUserName, string newPassword)
    {
        if (!LanguageUtil.ValidateIgnoreWords(newUserName))
        {
            LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(mulIdTipKey));
            return;
        }
        if (ServerManger.instance.IsMaintaining)
        {
            ShowMaintainedMsg();
            return;
        }
        tempUserName = newUserName;
        tempPassword = newPassword;
        claimPanel.Show(OnGuestChangeToOfficialClaim);
    }

    void OnGuestChangeToOfficialClaim(bool value)
    {
        if (value)
        {
            if (WWWUrlConst.SERVER_URL == null || WWWUrlConst.SERVER_URL.Trim() == string.Empty)
            {
                GetServerUrl(OnGuestChangeToOfficialSure);
            }
            else
            {
                OnGuestChangeToOfficialSure(true);
            }
        }
    }

    /// <summary>
    /// The old credentials come from the stored guest info and the new ones from the temp fields;
    /// both pairs go in one request.
    /// </summary>
    void OnGuestChangeToOfficialSure(bool value)
    {
        if (value)
        {
            ShowLoadingBar(true);
            LoginUserEntity guestUser = LoginTools.GetGuestInfo();
            WWWForm wf = new WWWForm();
            wf.AddField("oldUsername", guestUser.userName);
            wf.AddField("oldPassword", guestUser.password);

            wf.AddField("newUsername", tempUserName);
            wf.AddField("newPassword", tempPassword);
            WrapWf(wf);
            Connect (WWWUrlConst.SERVER_URL + "game/login/guestChangeToOfficial", wf, OnFinishGuestChangeToOfficial);
        }
    }

    #endregion

    #region 响应

    /// <summary>
    /// Every response handler uses the same three layers: isDone false means a timeout, a transport
    /// error goes to DoSystemError, and a false status is turned into a tip by error code. On
    /// success the server sends a LoginUserEntity in wp.data, which is stored as the guest
    /// identity, and the game is entered with a save.
    /// </summary>
    void OnFinishGuestRegister(WWWWraper wp)
    {
        if (wp.isDone)
        {
            if (wp.www.error != null)
            {
                DoSystemError(wp.www.error);
            }
            else
            {
                Debug.Log(wp.msg);
                if (wp.status)
                {
                    GameManager.evbetoDisabled = false;
                    LoginUserEntity loginUserInfo = JsonUtil.DeserializeObject<LoginUserEntity>(wp.data);
                    WWWNetwork.SetLoginUser(loginUserInfo.userName, loginUserInfo.password, loginUserInfo.alias);
                    WWWNetwork.SetLoginTime(wp.nowTime, wp.nowTimeStr);
                    LoginTools.SetGuestInfo(loginUserInfo.userName, loginUserInfo.password, loginUserInfo.alias);
                    EnterMainScene(true);
                }
                else
                {
                    ShowLoadingBar(false);
                    int errorCode = wp.errorCode;
                    if (errorCode == 7)//设备被封
                    {
                        LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(disabledDeviceErrorTipKey));
                    }
                    else if (errorCode == 3)//ID重复
                    {
                        LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(mulIdTipKey));
                    }
                    else if (errorCode == 4)//昵称重复
                    {
                        LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(mulAliasTipKey));
                    }
                    else if (errorCode == 5)//旧版本
                    {
                        ShowVersionErrorTip();
                    }
                    else
                    {
                        LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(netErrorTipKey));
                    }
                }
            }
        }
        else
        {
            ConnectTimeOut();
        }
    }

    /// <summary>
    /// On success it deletes the standalone archive and applies the reward and evbetoDisabled
    /// flags. It records the login, adding it to the history only for non-guests, and reads the
    /// server archive. That archive arrives either as encoded shareArchive/subArchive fields or as
    /// an older single archive in dataString, which is split into the pair. Exceptions while
    /// reading are logged, not rethrown.
    /// </summary>
    void OnFinishLogin(WWWWraper wp)
    {
        if (wp.isDone)
        {
            if (wp.www.error != null)
            {
                DoSystemError(wp.www.error);
            }
            else
            {
                Debug.Log(wp.msg);
                if (wp.status)
                {
                    GameManager.DeleteStandaloneArchive();
                    string alias = wp.GetString("alias");
                    int rewardDiamond = wp.GetInt("rewardDiamond");
                    GameManager.rewardDiamond = rewardDiamond;

                    GameManager.evbetoDisabled = wp.GetBoolean("evbetoDisabled");

                    WWWNetwork.SetLoginUser(tempUserName, tempPassword, alias);
                    WWWNetwork.SetLoginTime(wp.nowTime, wp.nowTimeStr);
                    if (!_guest_login)
                    {
                        LoginTools.AddLoginUser(tempUserName, tempPassword, alias);
                    }
                    localSubArchive = GameManager.GetLocalSubArchive();
                    localShareArchive = GameManager.GetLocalShareArchive();

                    bool replaceShare = false;
                    bool replaceSub = false;
                    try
                    {
                        string shareStr = wp.GetString("shareArchive");
                        if (shareStr != null)
                        {
                            serverShareArchive = JsonUtil.DeserializeObject<ShareArchiveEntity>(SecurityUtil.DecodeConst(shareStr));
                            string subStr = wp.GetString("subArchive");
                            serverSubArchive = JsonUtil.DeserializeObject<SubArchiveEntity>(SecurityUtil.DecodeConst(subStr));

                            replaceShare = wp.GetBoolean("replaceShare");
                            replaceSub = wp.GetBoolean("replaceSub");
                        }
                        else
                        {
                            // Integer division gives whole kilobytes; for example, 5000 characters
                            // log as 4K.
                            Debug.Log("存档大小:" + wp.dataString.Length / 1024 + "K");
                            GameArchiveEntity archive = GameArchiveEntity.Create(wp.dataString);
                            serverSubArchive = new SubArchiveEntity();
                            serverShareArchive = new ShareArchiveEntity();
                            ArchiveUtil.ChangeOldToNew(archive, ref serverShareArchive, ref serverSubArchive);
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e);
                    }
                    // Picks the archive. A missing server half is an error. A missing local half,
                    // or a server sub archive from another device, means the server pair is used.
                    // Otherwise the local pair is kept and patched.
                    if (serverSubArchive == null || serverShareArchive == null)
                    {
                        ShowLoadingBar(false);
                        LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(netErrorTipKey));
                    }
                    else if (localShareArchive == null || localSubArchive == null)
                    {
                        OnFinishSelectArchive(true);
                    }
                    else if (serverSubArchive.deviceId != GlobalUtil.GetDeviceId())
                    {
                        OnFinishSelectArchive(true);
                    }
                    else
                    {
                        // Only an empty or negative local total is filled in from the server:
                        // local 0 and server 30 become 30, while local 10 stays 10.
                        if (localShareArchive.totalBuyDiamond <= 0)
                        {
                            localShareArchive.totalBuyDiamond = serverShareArchive.totalBuyDiamond;
                        }
                        // The server decides through the replaceShare and replaceSub flags whether
                        // either local half gives way to its copy.
                        if (replaceShare)
                        {
                            localShareArchive = serverShareArchive;
                        }
                        if (replaceSub)
                        {
                            localSubArchive = serverSubArchive;
                        }
                        EnterMainScene(true);
                    }
                }
                else
                {
                    ShowLoadingBar(false);
                    int errorCode = wp.errorCode;
                    if (errorCode == 7)//设备被封
                    {
                        LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(disabledDeviceErrorTipKey));
                    }
                    else if (errorCode == 2)//用户不存在
                    {
                        LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(noUserTipKey));
                    }
                    else if (errorCode == 1)//密码错误
                    {
                        LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(passwordErrorTipKey));
                    }
                    else if (errorCode == 6)//账号被封
                    {
                        LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(disabledUserErrorTipKey));
                    }
                    else if (errorCode == 5)//旧版本
                    {
                        ShowVersionErrorTip();
                    }
                    else if (errorCode == 9)//昨日存档不存在
                    {
                        LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(notExitPreDeviceTipKey));
                    }
                    else
                    {
                        LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(netErrorTipKey));
                    }
                }
            }
        }
        else
        {
            ConnectTimeOut();
        }
    }

    /// <summary>
    /// On success the standalone archive is deleted and the account is added to the login history;
    /// the server sends back only the alias.
    /// </summary>
    void OnFinishRegister(WWWWraper wp)
    {
        if (wp.isDone)
        {
            if (wp.www.error != null)
            {
                DoSystemError(wp.www.error);
            }
            else
            {
                Debug.Log(wp.msg);
                if (wp.status)
                {
                    GameManager.DeleteStandaloneArchive();
                    GameManager.evbetoDisabled = false;
                    string alias = wp.GetString("alias");
                    WWWNetwork.SetLoginUser(tempUserName, tempPassword, alias);
                    WWWNetwork.SetLoginTime(wp.nowTime, wp.nowTimeStr);
                    LoginTools.AddLoginUser(tempUserName, tempPassword, alias);
                    EnterMainScene(true);
                }
                else
                {
                    ShowLoadingBar(false);
                    int errorCode = wp.errorCode;
                    if (errorCode == 7)//设备被封
                    {
                        LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(disabledDeviceErrorTipKey));
                    }
                    else if (errorCode == 3)//ID重复
                    {
                        LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(mulIdTipKey));
                    }
                    else if (errorCode == 4)//昵称重复
                    {
                        LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(mulAliasTipKey));
                    }
                    else if (errorCode == 5)//旧版本
                    {
                        ShowVersionErrorTip();
                    }
                    else
                    {
                        LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(netErrorTipKey));
                    }
                }
            }
        }
        else
        {
            ConnectTimeOut();
        }
    }

    /// <summary>
    /// On success, a device with no local archive pair falls back to a full Login with the new
    /// credentials, which downloads the server archive. Otherwise the new account is signed in on
    /// the local archive, added to the history, and the guest info is removed. Codes 2 and 4 also
    /// delete the guest info and reset the input panel; code 4 switches it to the register form.
    /// </summary>
    void OnFinishGuestChangeToOfficial(WWWWraper wp)
    {
        if (wp.isDone)
        {
            if (wp.www.error != null)
            {
                DoSystemError(wp.www.error);
            }
            else
            {
                Debug.Log(wp.msg);
                if (wp.status)
                {
                    GameManager.DeleteStandaloneArchive();
                    LoginUserEntity guestUser = LoginTools.GetGuestInfo();
                    WWWNetwork.SetLoginUser(guestUser.userName, guestUser.password, guestUser.alias);
                    localShareArchive = GameManager.GetLocalShareArchive();
                    localSubArchive = GameManager.GetLocalSubArchive();
                    if (localShareArchive == null || localSubArchive == null)
                    {
                        Login(tempUserName, tempPassword);
                    }
                    else
                    {
                        GameManager.evbetoDisabled = wp.GetBoolean("evbetoDisabled");
                        string alias = wp.GetString("alias");
                        WWWNetwork.SetLoginUser(tempUserName, tempPassword, alias);
                        WWWNetwork.SetLoginTime(wp.nowTime, wp.nowTimeStr);
                        LoginTools.AddLoginUser(tempUserName, tempPassword, alias);
                        LoginTools.DelGuestInfo();
                        EnterMainScene(true);
                    }
                } 
                else
                {
                    ShowLoadingBar(false);
                    int errorCode = wp.errorCode;
                    if (errorCode == 7)//设备被封
                    {
                        LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(disabledDeviceErrorTipKey));
                    }
                    else if (errorCode == 2)//老用户不存在
                    {
                        LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(noUserTipKey));
                        LoginTools.DelGuestInfo();
                        inputPanel.Init();
                    }
                    else if (errorCode == 3)//ID重复
                    {
                        LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(mulIdTipKey));
                    }
                    else if (errorCode == 4)//昵称重复
                    {
                        LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(mulAliasTipKey));
                        LoginTools.DelGuestInfo();
                        inputPanel.Init();
                        inputPanel.SelectRegisterToggle();
                    }
                    else if (errorCode == 5)//旧版本
                    {
                        ShowVersionErrorTip();
                    }
                    else
                    {
                        LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(netErrorTipKey));
                    }
                }
            }
        }
        else
        {
            ConnectTimeOut();
        }
    }

    /// <summary>
    /// Clearing SERVER_URL makes the next attempt fetch the server address again through
    /// GetServerUrl.
    /// </summary>
    private void DoSystemError(string error)
    {
        WWWUrlConst.SERVER_URL = null;
        ShowLoadingBar(false);
        Debug.Log(error);
        LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(netErrorTipKey));
    }

    /// <summary>
    /// Reached when a request returns without isDone.
    /// </summary>
    private void ConnectTimeOut()
    {
        ShowLoadingBar(false);
        LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(connectionTimeOutTipKey));
    }

    void ShowLoadingBar(bool value)
    {
        loadingBar.SetActive(value);
    }

    /// <summary>
    /// With true the server pair replaces the local pair and the game is entered with a save; with
    /// false only the loading bar is hidden.
    /// </summary>
    void OnFinishSelectArchive(bool value)
    {
        if (value)//用服务器
        {
            localShareArchive = serverShareArchive;
            localSubArchive = serverSubArchive;
            EnterMainScene(true);
        }
        else
        {
            ShowLoadingBar(false);
        }
    }

    #endregion

    /// <summary>
    /// Creates an old-format archive from the initial template, then splits it into new share and
    /// sub halves.
    /// </summary>
    void CreateNewArchive()
    {
        GameArchiveEntity tempArchive = GlobalInitArchiveManager.instance.initArchive.CreateArchive();
        localShareArchive = new ShareArchiveEntity();
        localSubArchive = new SubArchiveEntity();
        ArchiveUtil.ChangeOldToNew(tempArchive, ref localShareArchive, ref localSubArchive);
    }

    /// <summary>
    /// Both local halves must be set before this call, because the sub archive is initialized from
    /// the share archive. The pair is then converted back into the old-format GameManager.archive.
    /// The server info is fetched only when the game is online, and the archive is saved only when
    /// saveGame is true.
    /// </summary>
    public void EnterMainScene(bool saveGame)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            GAUtil.StartWithAppKeyAndChannelId("YOUR_IOS_ANALYTICS_APP_KEY", "App Store");
        }
        else
        {
            GAUtil.StartWithAppKeyAndChannelId("YOUR_ANDROID_ANALYTICS_APP_KEY", AndroidPayType.移动.ToString());
        }
        GAUtil.ProfileSignIn();
        if (use_new_archive)
        {
            CreateNewArchive();
        }
        GameManager.archive = new GameArchiveEntity();
        localSubArchive.InitByShareArchive(localShareArchive);
        ArchiveUtil.ChangeNewToOld(localShareArchive, localSubArchive, ref GameManager.archive);
        GameManager.archive.Init();
        if (!GameManager.standalone)
        {
            ServerManger.instance.GetServerInfo();
        }
        if (saveGame)
        {
            GameManager.SaveGame();
        }
        DoEnterMainScene();
    }

    void DoEnterMainScene()
    {
        // Splits the stored run time in seconds for the log: 3725 gives 3725/3600 = 1 hour,
        // remainder 125, then 2 minutes and 5 seconds.
        int runTime = GameManager.archive.runTime;
        int hour = runTime / 3600;
        int tempMinute = runTime % 3600;
        int minute = tempMinute / 60;
        int second = tempMinute % 60;
        Debug.Log("存档总时长:" + hour + "小时" + minute + "分钟" + second + "秒");
        // Local video data goes to the server only when the game is online.
        if (!GameManager.standalone)
        {
            GameVedioManager.SaveLocalVedioDataToServer();
        }
        if (enterGuidScene)
        {
            GameManager.archive.otherData.finishGuid = false;
        }
        // A finished guide loads main; an unfinished or forced guide loads battleIntro.
        if (GameManager.archive.otherData.finishGuid)
        {
            CurtainManager.LoadLevel("main");
        }
        else
        {
            CurtainManager.LoadLevel("battleIntro");
        }
    }

    /// <summary>
    /// Adds channel, platform, device id and version to every request. Platforms other than Android
    /// and iPhone report WindowsEditor with an empty channel.
    /// </summary>
    void WrapWf(WWWForm wf)
    {
        VersionPlatformType platformType = VersionPlatformType.WindowsEditor;
        string qd = string.Empty; 
        if (Application.platform == RuntimePlatform.Android)
        {
            platformType = VersionPlatformType.Android;
            qd = AndroidPayType.移动.ToString();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            platformType = VersionPlatformType.Iphone;
            qd = "AppStore";
        }
        wf.AddField("qd", qd);
        wf.AddField("platformType", platformType.ToString());
        wf.AddField("deviceId", GlobalUtil.GetDeviceId());
        wf.AddField("intVersion", GameInitConfigUtil.config.intVersion);
    }

    void ShowVersionErrorTip()
    {
        newVersionRoot.SetActive(true);
    }

    /// <summary>
    /// On iPhone it opens the store link that matches the configured language, using the Chinese
    /// link for Simplified Chinese and the English link otherwise. Other platforms only show a
    /// message and close the version panel.
    /// </summary>
    public void DownNewVersion()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (GameInitConfigUtil.config.language == LanguageType.中文简体)
            {
                Application.OpenURL(GameInitConfigUtil.config.appleCNUrl);
            }
            else
            {
                Application.OpenURL(GameInitConfigUtil.config.appleENUrl);
            }
        }
        else
        {
            LoginMsgPanel.instance.ShowMsg("请自行下载");
            newVersionRoot.SetActive(false);
        }
    }

    public void GoToFaceBook()
    {
        Application.OpenURL(GameInitConfigUtil.config.faceBookUrl);
    }

    public void GoToTwitter()
    {
        Application.OpenURL(GameInitConfigUtil.config.twitterUrl);
    }

    /// <summary>
    /// Shows the loading bar, keeps the continuation and asks ServerManger for the server list;
    /// OnGetServerInfo decides whether the flow goes on.
    /// </summary>
    void GetServerUrl(Action<bool> onFinishGetServerUrl)
    {
        ShowLoadingBar(true);
        OnFinishGetServerUrlFun = onFinishGetServerUrl;
        ServerManger.instance.GetServerUrls(OnGetServerInfo);
    }

    /// <summary>
    /// On failure the continuation is not called, so the login flow stops at the error message and
    /// the player must retry.
    /// </summary>
    void OnGetServerInfo(bool value)
    {
        ShowLoadingBar(false);
        if (value)
        {
            if (OnFinishGetServerUrlFun != null)
            {
                OnFinishGetServerUrlFun(true);
            }
        }
        else
        {
            WWWUrlConst.SERVER_URL = null;
            ShowLoadingBar(false);
            LoginMsgPanel.instance.ShowMsg(LanguageUtil.GetUIValue(netErrorTipKey));
        }
    }

    /// <summary>
    /// Reads serverUrl from a reply, stores it in SERVER_URL and then calls the stored
    /// continuation; failures go to DoSystemError.
    /// </summary>
    void OnFinishGetServerUrl(WWWWraper wp)
    {
        ShowLoadingBar(false);
        if (wp.isDone && wp.error == null)
        {
            string url = wp.GetString("serverUrl");
            Debug.Log("服务器地址:" + url);
            WWWUrlConst.SERVER_URL = url;
            if (OnFinishGetServerUrlFun != null)
            {
                OnFinishGetServerUrlFun(true);
            }
        }
        else
        {
            DoSystemError(wp.www.error);
        }
    }

    /// <summary>
    /// Fills both time tokens from the server's maintenance window and shows the message for 5
    /// seconds.
    /// </summary>
    void ShowMaintainedMsg()
    {
        string content = LanguageUtil.GetUIValue(serverMaintainedTipKey);
        string timeContent = content.Replace(beginTimeParam, GetTimeStr(ServerManger.instance.serverUrlsModel.maintainBeginTime));
        DateTime endTime = ServerManger.instance.serverUrlsModel.maintainEndTime;
        timeContent = timeContent.Replace(endTimeParam, GetTimeStr(endTime));
        LoginMsgPanel.instance.ShowMsg(timeContent, 5f);
    }

    /// <summary>
    /// Only minutes are padded: 09:05 gives "9:05" and 14:30 gives "14:30".
    /// </summary>
    string GetTimeStr(DateTime date)
    {
        string hourStr = date.Hour + string.Empty;
        string minStr = date.Minute + string.Empty;
        if (date.Minute < 10)
        {
            minStr = "0" + minStr;
        }
        return hourStr + ":" + minStr;
    }    

    static void CheckThirdBuy()
    {
        // Called from Start on Android only.
        GameManager.showThirdPay = AndroidIapStore.canThirdPay;   
    }

    private void Connect(string url, WWWForm wf, WWWNetworkRequestFinished OnFinish)
    {
        // Passes null properties; the overload below passes them through to WWWNetwork.
        WWWNetwork.instance.Connect(url, wf, OnFinish, null);
    }

    private void Connect(string url, WWWForm wf, WWWNetworkRequestFinished OnFinish, Dictionary<string, object> properties)
    {
        WWWNetwork.instance.Connect(url, wf, OnFinish, properties);
    }

    /// <summary>
    /// 网络请求协程
    /// </summary>
    /// <param name="url">请求url</param>
    /// <param name="wf">请求参数</param>
    /// <param name="OnFinish">网络请求</param>
    /// <returns></returns>
    private IEnumerator DoConnect(string url, WWWForm wf, WWWNetworkRequestFinished OnFinish, float waitConnectTime, Dictionary<string, object> properties)
    {
        // Polls each frame until the request finishes or waitConnectTime seconds pass; with a
        // start at 10 s and a limit of 90, it stops at 100 s. OnFinish is called in both cases, so
        // a request that ran out of time arrives with isDone false, which the handlers treat as a
        // timeout.
        loadProcessBar.SetProcess(0);
        WWWWraper wp = new WWWWraper(url, wf);
        wp.properties = properties;
        float beginTime = Time.time;
        while (beginTime + waitConnectTime > Time.time && !wp.isDone)
        {
            loadProcessBar.SetProcess(wp.www.progress);
            yield return new WaitForEndOfFrame();
        }
        // Fills the bar even on a timeout, so it never stays part-way.
        loadProcessBar.SetProcess(1);
        yield return new WaitForEndOfFrame();
        if (OnFinish != null)
        {
            OnFinish(wp);
        }
    }

    /// <summary>
    /// Set in Awake; stays null until this object has woken.
    /// </summary>
    private static GameLogin _instance;

    public static GameLogin instance
    {
        get { return _instance; }
    }


}
