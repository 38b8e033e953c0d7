/*
 * Drives the top sign-in button. Awake sets a static instance, Start opens at most one pop-up
 * panel in priority order, Show toggles the animator, and a click opens the sign panel with its
 * highlight border. On iPhone the object deactivates itself in Awake.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MSignTopUIBtt : MonoBehaviour , IPointerClickHandler
{
    public SoundData sound;
    public GameObject lightBorder;
    public Animator ani;
    public string showParam = "show";
    public XSGiftPannel xsGiftPanel;
    public string xsGiftPanelNeedLevelName1 = "m1_level_3";
    public string xsGiftPanelNeedLevelName2 = "m1_level_5";
    public CZGiftPanel czGiftPanel;
    public USignManager uSignManager;

    private static MSignTopUIBtt _instance;
    public static MSignTopUIBtt instance
    {
        get { return _instance; }
    }
    private void Awake()
    {
        _instance = this;
        //如果ios的话，则不让显示
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            gameObject.SetActive(false);
        }
    }
    private void Start()
    {
        //如果ios的话，则不让显示
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            ani.SetBool(showParam, false);
        }
        else if (GameManager.archive.otherData.signData.noobGift == 0 && GameManager.archive.HasFinishedMap(xsGiftPanelNeedLevelName1))
        {
            xsGiftPanel.Show();
            GameManager.archive.otherData.signData.noobGift = 1;
        }
        else if (GameManager.archive.otherData.signData.noobGift == 1 && GameManager.archive.HasFinishedMap(xsGiftPanelNeedLevelName2))
        {
            xsGiftPanel.Show();
            GameManager.archive.otherData.signData.noobGift = 3;
        }
        else if (GameManager.failed)
        {
            GameManager.failed = false;
            czGiftPanel.Show();
        }
        else if (GameManager.archive.otherData.finishUIGuid
             && GameManager.archive.otherData.guid.fAGuid
             && !uSignManager.IsSigned())
        {
            uSignManager.Show();
            lightBorder.SetActive(true);
        }
    }
    public void Show(bool value)
    {
        if (gameObject.activeSelf && Application.platform != RuntimePlatform.IPhonePlayer)
        {
            ani.SetBool(showParam, value);
        }
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        GlobalSoundManager.instance.PlaySound(sound);
        uSignManager.Show();
        lightBorder.SetActive(true);
    }
    public void HideLightBorder()
    {
        lightBorder.SetActive(false);
    }
}
