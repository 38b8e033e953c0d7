/*
 * Drives the main-screen buy button. A click toggles the external shop and its highlight border. A
 * reward badge shows one of three states, chosen from the archive's first-buy flag and the
 * server's promotion flag. InitShow sets the badge at Start and again whenever OnGetServerInfo
 * reports success. Update watches the first-reward state and drops it once the archive no longer
 * reports a first buy. Other panels call HideExternalPanel through the static instance, which
 * Awake sets.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MainUIBuyBtt : MonoBehaviour, IPointerClickHandler
{
    public GameObject externalShop;

    public GameObject lightBorder;

    public GameObject firstRewardRoot;

    public GameObject promotionRoot;

    public GameObject rewardRoot;

    static MainUIBuyBtt _instance;

    public void OnPointerClick(PointerEventData eventData)
    {
        // The border copies the shop's new state, so reading activeSelf has to come after the
        // toggle.
        externalShop.SetActive(!externalShop.activeSelf);
        lightBorder.SetActive(externalShop.activeSelf);
    }

    public void HideExternalPanel() {
        externalShop.SetActive(false);
        lightBorder.SetActive(false);
    }

    public static MainUIBuyBtt instance{
        get{
            return _instance;
        }
    }
    
    void Awake()
    {
        _instance=this;
    }

    void Start(){
        InitShow();
    }

    public void OnGetServerInfo(bool value) {
        if(value) {
            InitShow();
        }
    }

    void InitShow(){
        // With a first buy recorded, the first-reward badge shows. Without one, the promotion
        // badge shows only when the server message, its info and the promotion flag are all
        // present; otherwise the whole badge is hidden.
        if(GameManager.archive.otherData.HasFirstBuy()==false){
            if(ServerManger.instance.serverMsg!=null && ServerManger.instance.serverMsg.serverInfo!=null && ServerManger.instance.serverMsg.serverInfo.promotion){
                rewardRoot.SetActive(true);
                firstRewardRoot.SetActive(false);
                promotionRoot.SetActive(true);
            }
            else{
                rewardRoot.SetActive(false);
                firstRewardRoot.SetActive(false);
                promotionRoot.SetActive(false);
            }
        }
        else{
            rewardRoot.SetActive(true);
            firstRewardRoot.SetActive(true);
            promotionRoot.SetActive(false);
        }
    }

    void Update(){
        // Acts only while the first-reward state is showing, so once the branch below switches it
        // off this check fails and the branch does not repeat.
        if(rewardRoot.activeSelf && firstRewardRoot.activeSelf){
            if(GameManager.archive.otherData.HasFirstBuy()==false){
                firstRewardRoot.SetActive(false);
                if(ServerManger.instance.serverMsg!=null && ServerManger.instance.serverMsg.serverInfo!=null && ServerManger.instance.serverMsg.serverInfo.promotion){
                    promotionRoot.SetActive(true);
                }
                else{
                    rewardRoot.SetActive(false);
                    promotionRoot.SetActive(false);//没得发奖，隐藏
                }
            }
        }
    }
}
