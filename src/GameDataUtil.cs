/*
 * Saves a copy of the archive bag's items to PlayerPrefs as JSON and reads it back. The key is
 * built from the server URL and the username, so each account on each server keeps its own copy. A
 * single instance, made on first use, serves every caller; BackBag writes the copy, GetBackItems
 * reads it and Clear deletes it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Syrivel.Utils;

public class GameDataUtil
{
    private static GameDataUtil _instance;

    public static GameDataUtil instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameDataUtil();
            }
            return _instance;
        }
    }

    private string backBagKey
    {
        get
        {
            // With server S and user u the key is "S_u__backBag_", with two underscores before
            // backBag.
            return WWWUrlConst.SERVER_URL + "_" + WWWNetwork.username + "_" + "_backBag_";
        }
    }

    public void BackBag()
    {
        BackBag(null);
    }

    public void BackBag(Action<bool> OnFinish)
    {
        bool result = false;
        if (GameManager.archive != null)
        {
            try
            {
                BagEntity bag = new BagEntity();
                bag.items = new List<ItemEntity>(GameManager.archive.bag.items);
                PlayerPrefs.SetString(backBagKey, JsonUtil.SerializeObject(bag));
                PlayerPrefs.Save();
                result = true;
            }
            catch (Exception e)
            {
                Debug.Log("备份背包出错:" + e);
            }
        }
        // The callback, if there is one, gets true only when the copy was written and saved; with
        // no archive, or when an exception is caught, it gets false.
        if (OnFinish != null)
        {
            OnFinish(result);
        }
    }

    public void Clear()
    {
        PlayerPrefs.DeleteKey(backBagKey);
    }

    public List<ItemEntity> GetBackItems()
    {
        string key = backBagKey;
        // Null means either no copy exists or the copy could not be read; an unreadable copy is
        // deleted so that later calls do not hit it again.
        if (PlayerPrefs.HasKey(key))
        {
            try
            {
                BagEntity bag = (BagEntity)JsonUtil.DeserializeObject(PlayerPrefs.GetString(key), typeof(BagEntity));
                return bag.items;
            }
            catch (Exception e)
            {
                Debug.Log("解析背包备份出错:" + e);
                PlayerPrefs.DeleteKey(key);
            }
        }
        return null;
    }
}
