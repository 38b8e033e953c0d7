/*
 * Holds the locally saved login accounts, newest first. AddUser removes any entry with the same
 * name, inserts the new one at the front and keeps at most four. It deletes the saved archive of a
 * user it pushes out. LoginUserEntity looks up its server and area again from ServerManger's
 * current model on each access.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class LoginInfoEntity
{
    public bool autoLogin;
    public bool rememberPass;
    public List<LoginUserEntity> users;

    public LoginInfoEntity()
    {
        autoLogin = true;
        rememberPass = true;
        users = new List<LoginUserEntity>();
    }

    /// <summary>
    /// Linear search that returns the first non-null entry with a matching name, or null.
    /// </summary>
    public LoginUserEntity GetUser(string userName)
    {
        LoginUserEntity loginUserEntity = null;
        if (users != null)
        {
            for (int i = 0; i < users.Count; i++)
            {
                if (users[i] != null && users[i].userName == userName)
                {
                    loginUserEntity = users[i];
                    break;
                }
            }
        }
        return loginUserEntity;
    }

    /// <summary>
    /// Returns an empty string, not null, when the user or their password is missing.
    /// </summary>
    public string GetPassword(string userName)
    {
        string password = string.Empty;
        LoginUserEntity user = GetUser(userName);
        if (user != null && user.password != null)
        {
            password = user.password;
        }
        return password;
    }

    /// <summary>
    /// 添加到最前面
    /// </summary>
    /// <param name="loginUserEntity"></param>
    public void AddUser(LoginUserEntity loginUserEntity)
    {
        if (users == null)
        {
            users = new List<LoginUserEntity>();
        }
        // Walks backward so RemoveAt does not shift the entries still to be checked, which removes
        // every earlier copy of the name.
        for (int i = users.Count - 1; i >= 0; i--)
        {
            if (users[i].userName == loginUserEntity.userName)
            {
                users.RemoveAt(i);
            }
        }
        users.Insert(0, loginUserEntity);
        //只保存4个帐号进去，去掉最后一个
        if (users.Count > 4)
        {
            // The fifth entry is the oldest left after the insert. Its archive is deleted only if
            // its server can be resolved, and only this one entry is removed.
            LoginUserEntity rmEntity = users[4];
            if (rmEntity.getServer() != null)
            {
                GameManager.DeleteArchive(rmEntity.userName, rmEntity.alias, rmEntity.getServer().address);
            }
            users.RemoveAt(4);
        }
    }

    /// <summary>
    /// 删除指定用户名的用户
    /// </summary>
    /// <param name="userName"></param>
    public void DeleteUser(string userName)
    {
        if (users != null)
        {
            // Removes only the last entry with the name, after deleting its archive when the
            // server resolves.
            for (int i = users.Count - 1; i >= 0; i--)
            {
                if (users[i].userName == userName)
                {
                    if (users[i].getServer() != null)
                    {
                        GameManager.DeleteArchive(users[i].userName, users[i].alias, users[i].getServer().address);
                    }
                    users.RemoveAt(i);
                    break;
                }
            }
        }
    }
}

[Serializable]
public class LoginUserEntity
{
    public string userName;
    public string alias;
    public string password;
    public AreaEntity area;
    public ServerEntity server;
    public bool synLogin;
    
    public ServerEntity getServer()
    {
        // Replaces the stored server with the model's entry of the same name, so later reads
        // reflect the current server list.
        if(ServerManger.instance.serverUrlsModel != null && ServerManger.instance.serverUrlsModel.servers != null && server != null)
        {
             server = ServerManger.instance.serverUrlsModel.getServerByServerName(server.serverName);
        }
        return server;
    }

    public AreaEntity getArea()
    {
        // Calls getServer first so the area lookup uses the refreshed server's areaNum.
        if(ServerManger.instance.serverUrlsModel != null && ServerManger.instance.serverUrlsModel.areas != null && getServer() != null)
        {
             area = ServerManger.instance.serverUrlsModel.getAreaByAreaNum(server.areaNum);
        }
        return area;
    }
}
