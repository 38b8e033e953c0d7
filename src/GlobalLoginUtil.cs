/*
 * Runs a background login against the game server and reconciles the server's saved archive with
 * the local one. AsyncLogin stores the credentials in instance fields and stamps the login time.
 * It then either fetches the server URLs first or goes straight to OnLoginClaim, which posts the
 * credentials plus platform, device id and version to the login endpoint. OnFinishLogin reads the
 * reply. On success it records the user, decodes the server archives off the main thread, then
 * back on the main thread either replaces the local archive and loads a scene or just saves. On
 * listed error codes it returns the player to the login scene. The temp fields are shared by these
 * callbacks, so a second AsyncLogin before the reply arrives overwrites the values that reply is
 * checked against.
 */
using UnityEngine;
using Syrivel.Utils;
using System;

public class GlobalLoginUtil : MonoBehaviour
{

    /// <summary>
    /// Holds the most recently awakened component; Awake overwrites it, so with two of these in a
    /// scene the later one wins.
    /// </summary>
    private static GlobalLoginUtil _instance;

    public static GlobalLoginUtil instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Login state written by AsyncLogin and read later by OnFinishLogin and TurnToLoginSecen; the
    /// callbacks run after AsyncLogin has returned, so these fields are their only source for the
    /// request's values.
    /// </summary>
    private bool guest = false;
    private string tempUserName = string.Empty;
    private string tempPassword = string.Empty;
    private string tempAlias = string.Empty;

    public void AsyncLogin(string username, string password, string alias, bool guest)
    {
        // guest later decides whether a successful login is stored with LoginTools.AddLoginUser
        // and, on failure, whether the login scene receives guest info or a username.
        this.guest = guest;
        tempAlias = alias;
        tempUserName = username;
        tempPassword = password;

        // Seconds since 1 January 1970 taken from the local clock: a tick is 100 ns, so dividing
        // by 10,000,000 turns ticks into seconds, e.g. one day after the epoch is 864,000,000,000
        // ticks and gives 86,400; the int cast drops any fraction.
        DateTime dt = new DateTime(1970, 1, 1);
        TimeSpan toNow = System.DateTime.Now.Subtract(dt);
        int nowTime = (int)(toNow.Ticks / 10000000);

        // This local time is provisional; a successful reply replaces it with the server's nowTime
        // and nowTimeStr.
        WWWNetwork.SetLoginTime(nowTime, GlobalUtil.FormateDateTime(System.DateTime.Now));

        WWWNetwork.SetLoginUser(tempUserName, tempPassword, alias);
        // With no server URL yet, ServerManger fetches the URL list and then calls OnLoginClaim
        // with its result; otherwise the request goes out at once with true.
        if (WWWUrlConst.SERVER_URL == null || WWWUrlConst.SERVER_URL.Trim() == string.Empty)
        {
            ServerManger.instance.GetServerUrls(OnLoginClaim);
        }
        else
        {
            OnLoginClaim(true);
        }
    }

    private void OnLoginClaim(bool value)
    {
        // A false result ends the login quietly: nothing is posted and no reply callback follows.
        if (value)
        {
            WWWForm wf = new WWWForm();
            wf.AddField("username", tempUserName);
            wf.AddField("password", tempPassword);
            // WrapWf appends platform, device id and version, so the posted form carries five
            // fields.
            WrapWf(wf);
            Connect(WWWUrlConst.SERVER_URL + "game/login/login", wf, OnFinishLogin);
        }
    }

    private void OnFinishLogin(WWWWraper wp)
    {
        // Replies that are not done or carry a transport error are dropped with no scene change
        // and no save.
        if (wp.isDone)
        {
            if (wp.www.error == null)
            {
                Debug.Log(wp.msg);
                if (wp.status)
                {
					GameManager.DeleteStandaloneArchive();

                    string alias = wp.GetString("alias");

                    int rewardDiamond = wp.GetInt("rewardDiamond");
                    GameManager.rewardDiamond = rewardDiamond;
					GameManager.evbetoDisabled = wp.GetBoolean("evbetoDisabled");

                    // Set again with the alias returned by the server, which may differ from the
                    // alias the caller passed; the archive check below compares the two.
                    WWWNetwork.SetLoginUser(tempUserName, tempPassword, alias);
                    WWWNetwork.SetLoginTime(wp.nowTime, wp.nowTimeStr);
                    if (!guest)
                    {
                        LoginTools.AddLoginUser(tempUserName, tempPassword, alias);
                    }


                    // These defaults stay if reading the reply throws; the catch only logs, so no
                    // archive is replaced or saved in that case.
                    bool replaceShare = false;
                    bool replaceSub = false;
                    try
                    {
                        replaceShare = wp.GetBoolean("replaceShare");
                        replaceSub = wp.GetBoolean("replaceSub");
                        string subArchiveStr = wp.GetString("subArchive");
                        string shareArchiveStr = wp.GetString("shareArchive");

                        // Both archive strings must be present; if either is null nothing is saved
                        // or reloaded after this login.
                        if (subArchiveStr!=null && shareArchiveStr!=null)
                        {
                            SubArchiveEntity serverSubArchive = null;
                            ShareArchiveEntity serverShareArchive = null;

                            // Fetched before RunAsync so the worker delegate compares against an
                            // already captured string.
                            string deviceId = GlobalUtil.GetDeviceId();

                            // Decoding and deserialising run through ThreadLoom.RunAsync; every
                            // change to GameManager and every scene load is queued back with
                            // QueueOnMainThread.
                            ThreadLoom.RunAsync(delegate ()
                            {
                                serverSubArchive = JsonUtil.DeserializeObject<SubArchiveEntity>(SecurityUtil.DecodeConst(subArchiveStr));
                                serverShareArchive = JsonUtil.DeserializeObject<ShareArchiveEntity>(SecurityUtil.DecodeConst(shareArchiveStr));

                                // The server copy wins when the server asks to replace either
                                // archive, when the server sub-archive carries another device id,
                                // or when the server alias differs from the alias passed in.
                                // Example: same device, same alias and both flags false take the
                                // else branch and keep the local archive.
                                if (replaceShare || replaceSub || serverSubArchive.deviceId != deviceId || alias!=tempAlias)
                                {
                                    ThreadLoom.QueueOnMainThread(delegate ()
                                    {
                                        GameManager.archive = new GameArchiveEntity();
                                        // Order matters: the sub-archive is initialised from the
                                        // share archive before ChangeNewToOld builds the fresh
                                        // GameManager.archive from both.
                                        serverSubArchive.InitByShareArchive(serverShareArchive);
                                        // 根据服务器存档的小档覆盖本地数据
                                        ArchiveUtil.ChangeNewToOld(serverShareArchive, serverSubArchive, ref GameManager.archive);

                                        Debug.Log("*****异步登录后保存，使用服务器存档********");
                                        GameManager.SaveGame();

                                        // finishGuid picks the next scene: main when set,
                                        // battleIntro when not.
                                        if (GameManager.archive.otherData.finishGuid)
                                        {
                                            CurtainManager.LoadLevel("main");
                                        }
                                        else
                                        {
                                            CurtainManager.LoadLevel("battleIntro");
                                        }
                                    });
                                }
                                else
                                {
                                    ThreadLoom.QueueOnMainThread(delegate ()
                                    {
                                        Debug.Log("*****异步登录后保存，上传本地存档********");
                                        // Only saves the local archive; the current scene stays
                                        // loaded.
                                        GameManager.SaveGame();
                                    });
                                }
                            });
                        }
                    }
                    catch(Exception ex)
                    {
                        Debug.LogError(ex);
                    }
                    
                }
                else
                {
                    int errorCode = wp.errorCode;
                    // Codes 1, 2, 5, 6 and 7 all return to the login scene; any other code leaves
                    // the player where they are.
                    switch (errorCode)
                    {
                        case 7:
                            TurnToLoginSecen();
                            break;
                        case 2:
                            TurnToLoginSecen();
                            break;
                        case 1:
                            TurnToLoginSecen();
                            break;
                        case 6:
                            TurnToLoginSecen();
                            break;
                        case 5:
                            TurnToLoginSecen();
                            break;
                        default:
                            break;
                    }
                }
            }
        }


    }

    /// <summary>
    /// Hands the login scene what it needs to retry, guest credentials or the username with
    /// LoginTools.SetSynLogin, then loads that scene with Application.LoadLevel.
    /// </summary>
    private void TurnToLoginSecen()
    {
        if (guest)
        {
            LoginTools.SetGuestInfo(tempUserName, tempPassword, tempAlias, true);
        }
        else
        {
            LoginTools.SetSynLogin(tempUserName, true);
        }
        Application.LoadLevel("login");
    }

    private void Connect(string url, WWWForm wf, WWWNetworkRequestFinished OnFinish)
    {

        // Both overloads forward to WWWNetwork.instance.Connect; this one passes null properties.
        WWWNetwork.instance.Connect(url, wf, OnFinish, null);
    }

    private void Connect(string url, WWWForm wf, WWWNetworkRequestFinished OnFinish, System.Collections.Generic.Dictionary<string, object> properties)
    {

        WWWNetwork.instance.Connect(url, wf, OnFinish, properties);
    }

    private void WrapWf(WWWForm wf)
    {
        // Any platform other than Android or iPhone player, desktop builds included, reports
        // WindowsEditor.
        VersionPlatformType platformType = VersionPlatformType.WindowsEditor;
        if (Application.platform == RuntimePlatform.Android)
        {
            platformType = VersionPlatformType.Android;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            platformType = VersionPlatformType.Iphone;
        }


        // Concatenating with an empty string sends the enum member's name, e.g. Android becomes
        // "Android".
        wf.AddField("platformType", platformType + string.Empty);

        wf.AddField("deviceId", GlobalUtil.GetDeviceId());

        wf.AddField("intVersion", GameInitConfigUtil.config.intVersion);

    }
}
