/*
 * Reads and writes the saved login accounts and one guest account through PlayerPrefs, as JSON.
 * Every change to the account list loads the whole entity, changes it and saves it back. Removing
 * an account or the guest also deletes the matching game archive through GameManager.
 * standaloneUsername supplies a lasting random name for offline play.
 */
using UnityEngine;

public class LoginTools
{
    /// <summary>
    /// PlayerPrefs keys: the full account list, and the single guest account kept apart from it.
    /// </summary>
    const string LOGIN_INFO = "loginInfoEntity";
    const string GUEST_USER = "GUEST_USER";

    //将登录帐户信息转换成实体对象，当帐户信息为空时，返回一个新建的实体对象
    public static LoginInfoEntity GetLoginInfoEntity()
    {
        LoginInfoEntity entity = null;
        if (PlayerPrefs.HasKey(LOGIN_INFO))
        {
            string loginInfo = PlayerPrefs.GetString(LOGIN_INFO);
            entity = JsonUtil.DeserializeObject<LoginInfoEntity>(loginInfo);
            // Drops saved entries that are null or missing a name, password or alias before anyone
            // uses the list.
            for (int i = entity.users.Count -1; i >= 0; i--)
            {
                if (entity.users[i] == null || entity.users[i].userName == null || entity.users[i].password == null || entity.users[i].alias == null)
                {
                    entity.users.RemoveAt(i);
                }
            }
        }
        // A missing key yields a new entity with autoLogin and rememberPass on and an empty list.
        if (entity == null)
        {
            entity = new LoginInfoEntity();
        }
        return entity;
    }

    public static LoginUserEntity GetLoginedUser(string userName)
    {
        return GetLoginInfoEntity().GetUser(userName);
    }

    public static void Clear()
    {
        PlayerPrefs.DeleteKey(LOGIN_INFO);
        PlayerPrefs.DeleteKey(GUEST_USER);
    }

    /// <summary>
    /// 保存登录信息到本地
    /// </summary>
    /// <param name="loginInfo"></param>
    public static void SaveLoginInfo(LoginInfoEntity loginInfo)
    {
        PlayerPrefs.SetString(LOGIN_INFO, JsonUtil.SerializeObject(loginInfo));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 添加新的登录帐户到列表中
    /// </summary>
    /// <param name="username"></param>
    /// <param name="password"></param>
    public static void AddLoginUser(string username, string password)
    {
        AddLoginUser(username, password, null);
    }

    /// <summary>
    /// Stores the user with the current server and area and moves it to the front of the list,
    /// replacing any entry of the same name.
    /// </summary>
    public static void AddLoginUser(string username, string password, string alias)
    {
        LoginInfoEntity loginInfoEntity = GetLoginInfoEntity();

        LoginUserEntity user = new LoginUserEntity();
        user.userName = username;
        user.password = password;
        user.alias = alias;
        user.synLogin = false;
        user.server = ServerManger.instance.currentServer;
        user.area = ServerManger.instance.currentArea;
        loginInfoEntity.AddUser(user);

        SaveLoginInfo(loginInfoEntity);
    }

    public static void SetAlias(string username, string alias)
    {
        // Re-adds the user with the new alias, so it also moves to the front and takes the current
        // server and area.
        LoginUserEntity user = GetLoginedUser(username);
        if (user!= null)
        {
            AddLoginUser(user.userName, user.password, alias);
        }
    }

    /// <summary>
    /// 快速登录时，向本地存储快速登录的信息
    /// </summary>
    /// <param name="username"></param>
    /// <param name="value"></param>
    public static void SetSynLogin(string username, bool value)
    {
        LoginInfoEntity loginInfoEntity = GetLoginInfoEntity();
        LoginUserEntity user = loginInfoEntity.GetUser(username);
        if (user != null)
        {
            user.synLogin = value;
        }
        // Saves even when the user is not found, which only rewrites the cleaned list.
        SaveLoginInfo(loginInfoEntity);
    }

    /// <summary>
    /// 根据用户名删除帐户信息
    /// </summary>
    /// <param name="username"></param>
    public static void DeleteLoginUser(string username)
    {
        LoginInfoEntity loginInfo = GetLoginInfoEntity();
        loginInfo.DeleteUser(username);
        SaveLoginInfo(loginInfo);
    }

    /// <summary>
    /// Overwrites any earlier guest, since one key holds a single account.
    /// </summary>
    public static void SetGuestInfo(string userName, string password, string alias, bool synLogin)
    {
        LoginUserEntity user = new LoginUserEntity();
        user.userName = userName;
        user.password = password;
        user.alias = alias;
        user.synLogin = synLogin;
        user.server = ServerManger.instance.currentServer;
        user.area = ServerManger.instance.currentArea;

        PlayerPrefs.SetString(GUEST_USER, JsonUtil.SerializeObject(user));
        PlayerPrefs.Save();
    }

    public static void SetGuestInfo(string userName, string password, string alias)
    {
        SetGuestInfo(userName, password, alias, false);
    }

    public static void DelGuestInfo()
    {
        if (PlayerPrefs.HasKey(GUEST_USER))
        {
            LoginUserEntity user = GetGuestInfo();
            // The guest's archive is deleted only when its server still resolves; the key is
            // removed either way.
            if (user != null && user.getServer() != null)
            {
                GameManager.DeleteArchive(user.userName, user.alias, user.getServer().address);
            }
            PlayerPrefs.DeleteKey(GUEST_USER);
            PlayerPrefs.Save();
        }
    }

    public static LoginUserEntity GetGuestInfo()
    {
        LoginUserEntity userEntity = null;
        if (PlayerPrefs.HasKey(GUEST_USER))
        {
            userEntity = JsonUtil.DeserializeObject<LoginUserEntity>(PlayerPrefs.GetString(GUEST_USER));
        }
        return userEntity;
    }

    /// <summary>
    /// Generates a GUID the first time and stores it, so later reads return the same name.
    /// </summary>
    public static string standaloneUsername
    {
        get{
            string STANDALONE_USERNAME_KEY = "standalone_username_key";
            if(PlayerPrefs.HasKey(STANDALONE_USERNAME_KEY)){
                return PlayerPrefs.GetString(STANDALONE_USERNAME_KEY);
            }
            string username = System.Guid.NewGuid().ToString();
            PlayerPrefs.SetString(STANDALONE_USERNAME_KEY,username);
            return username;
        }
    }

}
