/*
 * Builds the scrollable notice list from the server's notice data. Init destroys records from the
 * previous call and stacks one instantiated record per notice that has text in the current
 * language. It then places the reused alwaysNotice record beneath them and sets the container
 * height to the total. Each record reports its height after SetNotice, and that height advances
 * the running top offset, so a record must be filled before the next one is placed.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainUINoticeList : MonoBehaviour {

    public RectTransform rt;
    public MainUINoticeRecord recordPre;
    public MainUINoticeRecord alwaysNotice;
    public float topPadding = 10;
    public float leftPadding = 10;
    public float bottomPadding = 20;
    /// <summary>
    /// 没有公告的时候默认提示的公告
    /// </summary>
    public string defaultNoticeTipKey = "notice.always.default";

    /// <summary>
    /// Only instantiated records are tracked; alwaysNotice is a separate object that is reused
    /// rather than destroyed.
    /// </summary>
    private List<MainUINoticeRecord> _allRecords = new List<MainUINoticeRecord>();

	// Use this for initialization
	void Start () {
		Init();
	}
	 
	
	public void Init(){
        //删除所有的
        for (int i = 0; i < _allRecords.Count;i++ )
        {
            if (_allRecords[i] != null)
            {
                Object.Destroy(_allRecords[i].gameObject);
            }
        }
        _allRecords.Clear();
        // 从服务器获取接收到的公告数据
        List<NoticeEntity> notices = null;
        NoticeEntity alwaysNoticeEntity = null;
        // Without server info neither notice source is read, so only the default notice appears.
        if (ServerManger.instance.serverMsg != null && ServerManger.instance.serverMsg.serverInfo != null)
        {
            notices = ServerManger.instance.serverMsg.notices;
            alwaysNoticeEntity = new NoticeEntity();
            alwaysNoticeEntity.contentCN = ServerManger.instance.serverMsg.serverInfo.cnNotice;
            alwaysNoticeEntity.contentEN = ServerManger.instance.serverMsg.serverInfo.enNotice;
        }
        
        // currentTop is the distance from the container top to the next record and ends as the
        // content height. With topPadding 10, records 40 and 60 high, alwaysNotice 30 high and
        // bottomPadding 20, the records sit at -10 and -50 and alwaysNotice at -110, for a height
        // of 160.
        float currentTop = topPadding;
        if (notices != null)
        {
            for (int i = 0; i < notices.Count; i++)
            {
                if (notices[i] != null)
                {
                    
                    bool flag1 = true;
                    // A notice is shown only when the field for the active language holds
                    // non-whitespace text; the other language's text is ignored.
                    if(GameInitConfigUtil.config.language==LanguageType.中文简体){
                        if(notices[i].contentCN == null || notices[i].contentCN.Trim() ==string.Empty){
                            flag1=false;
                        }
                    }else{
                        if(notices[i].contentEN == null || notices[i].contentEN.Trim() == string.Empty){
                            flag1=false;
                        }
                    }
                    if(flag1){
                        MainUINoticeRecord newRecord = Object.Instantiate(recordPre);
                        newRecord.transform.SetParent(this.transform);
                        newRecord.SetNotice(notices[i]);
                        newRecord.transform.localPosition = new Vector3(leftPadding, -currentTop, 0);
                        newRecord.transform.localScale = Vector3.one;
                        currentTop += newRecord.height;
                        _allRecords.Add(newRecord);
                    }
                    
                }
            }
        }

        // Set when the server gave no fixed notice or its text for the active language is blank,
        // which swaps in the localized default.
        bool flag = false;

        if( alwaysNoticeEntity==null){
              flag =true;
        }else{
            if(GameInitConfigUtil.config.language==LanguageType.中文简体){
                if(alwaysNoticeEntity.contentCN == null || alwaysNoticeEntity.contentCN.Trim() == string.Empty){
                    flag= true;
                }
            }else{
                if(alwaysNoticeEntity.contentEN == null || alwaysNoticeEntity.contentEN.Trim() == string.Empty){
                    flag = true;
                }
            }
        }
        //最后显示的默认通知
        if(flag){
            // Only the active language's field is filled, and that is the only content field the
            // record reads.
            alwaysNoticeEntity = new NoticeEntity();
            if (GameInitConfigUtil.config.language == LanguageType.中文简体)
            {
                alwaysNoticeEntity.contentCN = LanguageUtil.GetUIValue(defaultNoticeTipKey);
            }
            else
            {
                alwaysNoticeEntity.contentEN = LanguageUtil.GetUIValue(defaultNoticeTipKey);
            }
        }
        
         
        alwaysNotice.SetNotice(alwaysNoticeEntity);
        alwaysNotice.transform.localPosition = new Vector3(leftPadding, -currentTop, 0);
        alwaysNotice.transform.localScale = Vector3.one;
        currentTop += alwaysNotice.height;

        currentTop += bottomPadding;
        Vector2 sizeDelta = rt.sizeDelta;
        sizeDelta.y = currentTop;
        rt.sizeDelta = sizeDelta;
	}
	

}
