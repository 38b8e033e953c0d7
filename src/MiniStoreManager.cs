/*
 * Runs iOS in-app purchases through a platform store component and confirms each receipt with the
 * game server before reporting success. A store success starts a first verification. If that
 * request fails twice in a row, the receipt is saved in PlayerPrefs under a key per account and
 * server. While in the main scene, Update takes one saved receipt per frame and verifies it again,
 * and these re-checks report through OnCheckAgain instead of OnBuySuccess or OnError. The
 * properties dictionary sent with each request carries the retry count, first-check flag, receipt
 * and diamond count to OnFinishCheck.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrivel.Utils;
using UnityEngine;

public class MiniStoreManager : MonoBehaviour
{
    /// <summary>
    /// Codes delivered through OnError. ERROR_FAILED_BUY and ERROR_NEED_CHECK_AGAIN are raised by
    /// the verification code here; other codes only pass through OnErrorEvent.
    /// </summary>
    public const string ERROR_NO_PRODUCT = "1";            //没有生成挡位
    public const string ERROR_CANCEL_BUY = "2";            //取消购买
    public const string ERROR_FAILED_BUY = "3";            //购买失败
    public const string ERROR_FAILED_GET_PRO_INFO = "4";    //获取产品数据失败
    public const string ERROR_NEED_CHECK_AGAIN = "5";       //需要重新检查收据是否有效

    private static MiniStoreManager _instance;

    /// <summary>
    /// Set in Awake and never created on demand, so it is null until a MiniStoreManager has
    /// awakened.
    /// </summary>
    public static MiniStoreManager instance
    {
        get { return _instance; }
    }

    public Action<string> OnError;
    public Action<string> OnBuySuccess;
    /// <summary>
    /// Receives results of re-checks of saved receipts: success flag, product id and the saved
    /// diamond count.
    /// </summary>
    public Action<bool, string, int> OnCheckAgain;

    private MiniIStore _store;

    /// <summary>
    /// Diamond count of the latest Buy. AddReceiptToLocal stores this value, not the count carried
    /// by the failing request.
    /// </summary>
    private int _diamondCount;

    void Awake()
    {
        _instance = this;

        // Only iPhone builds get a store. Elsewhere _store stays null, so InitStore does nothing,
        // Buy returns false and GetLocalPrice returns an empty string.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _store = gameObject.AddComponent<MiniIOSStore>();
        }
    }

    void Update()
    {
        if (GameManager.inMainScene)
        {
            // getOneLocalReceipt removes the entry from storage before the check starts, and a
            // failed check saves it again.
            MiniStoreTransaction trans = getOneLocalReceipt();
            if (trans != null)
            {
                StartCoroutine(Check(trans.pId, trans.receipt, trans.checkCount, trans.diamondCount, false));
            }
        }
    }

    public void InitStore(string[] pIds)
    {
        if (_store != null)
        {
            _store.Init(pIds);
        }
    }

    public bool Buy(string pid, int diamondCount)
    {
        // Recorded before the store call so it is available if verification later has to save the
        // receipt.
        _diamondCount = diamondCount;
        if (_store != null)
        {
            return _store.Buy(pid);
        }
        return false;
    }

    /// <summary>
    /// 获取本地货币价格(可能为空)
    /// </summary>
    public string GetLocalPrice(string pid)
    {
        if (_store != null)
        {
            MiniStoreProduct pro = _store.GetProduct(pid);
            if (pro != null)
            {
                return pro.priceLocal;
            }
        }
        // Empty both when there is no store and when the store has no product for pid.
        return string.Empty;
    }

    #region 事件

    void OnErrorEvent(string code)
    {
        if (OnError != null) OnError(code);
    }

    void OnBuySuccessEvent(string pId, string receipt)
    {
        // A fresh purchase starts with count 1 and first set to true. dCount is 0 here, while
        // AddReceiptToLocal uses _diamondCount instead.
        StartCoroutine(Check(pId, receipt, 1, 0, true));
    }

    #endregion

    #region 服务器验证

    /// <summary>
    /// Waits until the end of the frame, then posts product, account and receipt to the verify
    /// endpoint. Only the form goes to the server; the properties dictionary stays with the request
    /// and comes back as wp.properties.
    /// </summary>
    IEnumerator Check(string pId, string receipt, int count, int dCount, bool first)
    {
        yield return new WaitForEndOfFrame();

        WWWForm wf = new WWWForm();
        wf.AddField("pId", pId);
        wf.AddField("username", WWWNetwork.username);
        wf.AddField("receipt", receipt);
        Dictionary<string, object> properties = new Dictionary<string, object>();
        properties.Add("pId", pId);
        properties.Add("count", count);
        properties.Add("first", first);
        properties.Add("receipt", receipt);
        properties.Add("diamondCount", dCount);

        WWWNetwork.instance.Connect(WWWUrlConst.SERVER_URL + "game/verify/check", wf, OnFinishCheck, properties);
    }

    void OnFinishCheck(WWWWraper wp)
    {
        // A reply counts only if the request finished without error and status is set; code 0 then
        // means the receipt was accepted.
        if (wp.isDone && wp.error == null && wp.status)
        {
            int code = wp.GetInt("code");
            bool first = (bool)wp.properties["first"];
            string pi = (string)wp.properties["pId"];
            int dcount = (int)wp.properties["diamondCount"];
            if (code == 0)
            {
                if (first)
                {
                    if (OnBuySuccess != null) OnBuySuccess(pi);
                }
                else
                {
                    //返回了0，但不是第一次验证，就像客户端发送验证结果，让他主动重试
                    if (GameManager.inMainScene)
                    {
                        if (OnCheckAgain != null) OnCheckAgain(true, pi, dcount);
                    }
                    else
                    {
                        // Outside the main scene an accepted re-check is not reported; the receipt
                        // is saved again and will be checked once Update runs in the main scene.
                        int count = (int)wp.properties["count"];
                        string receipt = (string)wp.properties["receipt"];
                        AddReceiptToLocal(pi, receipt, count);
                    }
                }
            }
            else
            {
                // A rejected receipt reaches OnError only on the first check; re-checks report
                // false through OnCheckAgain.
                if (first)
                {
                    if (OnError != null) OnError(ERROR_FAILED_BUY);
                }
                else
                {
                    if (OnCheckAgain != null) OnCheckAgain(false, pi, dcount);
                }
            }
        }
        else
        {
            int count = (int)wp.properties["count"];
            int dcount = (int)wp.properties["diamondCount"];
            string pi = (string)wp.properties["pId"];
            string receipt = (string)wp.properties["receipt"];
            bool first = (bool)wp.properties["first"];
            // Transport failure: a count of 1 gets one immediate retry with count 2. Otherwise the
            // receipt is saved with count plus one, so a first purchase that fails twice is saved
            // with checkCount 3.
            if (count == 1)
            {
                StartCoroutine(Check(pi, receipt, 2, dcount, first));
            }
            else
            {
                AddReceiptToLocal(pi, receipt, count);
                if (first)
                {
                    // On the first check the buyer is told to verify again later; later failures
                    // are only logged.
                    OnError(ERROR_NEED_CHECK_AGAIN);
                }
                else
                {
                    Debug.Log("server check failed again...:" + pi + "," + count);
                }
            }
        }
    }

    #endregion

    #region 获取失败的交易

    /// <summary>
    /// Returns the head of the saved queue for the current account and server, or null. Entries
    /// with checkCount under 5 are returned at once; at 5 or more they wait until over 2 minutes
    /// have passed since checkTime, then restart at 0. Trace: saved at 3, failing checks save it at
    /// 4 and then 5. It then waits, is checked with count 0, is saved at 1, and the next check with
    /// count 1 gets the quick retry again. While the head waits, later entries are not examined.
    /// </summary>
    MiniStoreTransaction getOneLocalReceipt()
    {
        if (ServerManger.instance.currentServer != null)
        {
            string key = WWWNetwork.username + ServerManger.instance.currentServer.serverName + "_IOSStoreTrans";
            if (PlayerPrefs.HasKey(key))
            {
                // Any error while reading or parsing is swallowed and leaves the key in place, so
                // the method returns null.
                try
                {
                    StoreTransList mList = JsonUtil.DeserializeObject<StoreTransList>(PlayerPrefs.GetString(key));
                    if (mList.list != null && mList.list.Count > 0)
                    {
                        MiniStoreTransaction trans = mList.list[0];
                        TimeSpan ts = DateTime.Now - GlobalUtil.ParsTime(trans.checkTime);
                        if (trans.checkCount < 5 || ts.TotalMinutes > 2)
                        {
                            if (ts.TotalMinutes > 2) trans.checkCount = 0;

                            // The entry is removed and the queue rewritten before the check runs,
                            // and a queue left empty deletes the key.
                            mList.list.RemoveAt(0);
                            if (mList.list.Count == 0)
                            {
                                PlayerPrefs.DeleteKey(key);
                            }
                            else
                            {
                                string mStr = JsonUtil.SerializeObject(mList);
                                PlayerPrefs.SetString(key, mStr);
                            }
                            return trans;
                        }
                    }
                    else
                    {
                        // A stored queue that is empty or has no list is deleted.
                        PlayerPrefs.DeleteKey(key);
                    }
                }
                catch { }

            }
        }
        return null;
    }

    /// <summary>
    /// Appends to the end of the queue, so saved receipts are checked in order. If the stored text
    /// cannot be parsed, a new list is started and replaces it on save.
    /// </summary>
    void AddReceiptToLocal(string pId, string receipt, int checkCount)
    {
        if (ServerManger.instance.currentServer != null)
        {
            string key = WWWNetwork.username + ServerManger.instance.currentServer.serverName + "_IOSStoreTrans";
            StoreTransList mList = null;
            if (PlayerPrefs.HasKey(key))
            {
                try
                {
                    mList = JsonUtil.DeserializeObject<StoreTransList>(PlayerPrefs.GetString(key));
                }
                catch { }
            }
            if (mList == null) mList = new StoreTransList();

            MiniStoreTransaction trans = new MiniStoreTransaction();
            trans.pId = pId;
            trans.diamondCount = _diamondCount;
            trans.receipt = receipt;
            trans.checkTime = GlobalUtil.FormateDateTime(DateTime.Now);
            // Stores one more than the count of the failed check; for example, count 2 becomes 3.
            trans.checkCount = checkCount + 1;
            mList.list.Add(trans);

            string mStr = JsonUtil.SerializeObject(mList);
            PlayerPrefs.SetString(key, mStr);
        }
    }

    /// <summary>
    /// Removes only the first entry with a matching pId. Unreadable stored data deletes the key,
    /// and so does a list left empty.
    /// </summary>
    void RemoveReceipt(string pId)
    {
        if (ServerManger.instance.currentServer != null)
        {
            string key = WWWNetwork.username + ServerManger.instance.currentServer.serverName + "_IOSStoreTrans";
            StoreTransList mList = null;
            if (PlayerPrefs.HasKey(key))
            {
                try
                {
                    mList = JsonUtil.DeserializeObject<StoreTransList>(PlayerPrefs.GetString(key));
                }
                catch
                {
                    PlayerPrefs.DeleteKey(key);
                }
            }
            if (mList != null)
            {
                for (int i = 0; i < mList.list.Count; i++)
                {
                    if (mList.list[i].pId == pId)
                    {
                        mList.list.RemoveAt(i);
                        break;
                    }
                }
                if (mList.list.Count == 0)
                {
                    PlayerPrefs.DeleteKey(key);
                }
                else
                {
                    string mStr = JsonUtil.SerializeObject(mList);
                    PlayerPrefs.SetString(key, mStr);
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// Wrapper so the queue can be stored as one JSON object; new instances start with an empty
    /// list.
    /// </summary>
    [Serializable]
    public class StoreTransList
    {
        public List<MiniStoreTransaction> list = new List<MiniStoreTransaction>();
    }
}

[Serializable]
public class MiniStoreProduct
{
    public string pid;              //产品Id
    public string title;            //产品标题
    public string des;              //产品详情
    public double price;            //产品价格
    public string priceLocal;       //本地格式化后的价格

    public MiniStoreProduct()
    {

    }

    /// <summary>
    /// Parses a tab-separated record with five fields in order: pid, title, des, price and
    /// priceLocal. price goes through double.Parse, which throws on text it cannot read.
    /// </summary>
    public MiniStoreProduct(string pStr)
    {
        string[] strs = pStr.Split('\t');
        pid = strs[0];
        title = strs[1];
        des = strs[2];
        price = double.Parse(strs[3]);
        priceLocal = strs[4];
    }
}

/// <summary>
/// One saved receipt awaiting verification; checkTime is written with GlobalUtil.FormateDateTime
/// and read back with GlobalUtil.ParsTime.
/// </summary>
[Serializable]
public class MiniStoreTransaction
{
    public string pId;      //产品Id
    public int diamondCount;  //获得钻石数量
    public string receipt;  //收据
    public string checkTime;    //最后一次验证时间
    public int checkCount;  //验证次数
}
