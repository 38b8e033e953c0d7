/*
 * Works like BaseSignDrop: it arms on Show and is picked up when a valid, non-mirroring character
 * enters its rectangle. Hide first refuses while the archive bag is full.
 */
using UnityEngine;

public class ItemSignDrop : RectSize
{
    public SoundData pickUpSound;
    private bool _isActive;
    private BaseCharactor temp;
    public BaseItem itemPre;
    public int count = 1;
    public System.Action<ItemSignDrop> OnPickUpEvent;
    public string bagIsFullTipKey = "bagIsFull";
    private void Update()
    {
        if(_isActive)
        {
            for (int i = 0; i < GameScriptManager.instance.allChasList.Count; i++)
            {
                temp = GameScriptManager.instance.allChasList[i];
                if (CharactorUtil.IsValid(temp) && InRectSize(temp.transform.position) && !temp.iSMirroring)
                {
                    Hide();
                    break;
                }
            }
        }
    }
    public void Show()
    {
        _isActive = true;
    }
    public void Hide()
    {
        // On a full bag it shows the localized bagIsFullTipKey message and returns with _isActive
        // still true, so the drop stays in the world and Update tries again on each frame a
        // character remains inside.
        if (GameManager.archive.bag.IsFull())
        {
            FrameTip.instance.ShowMsg(LanguageUtil.GetUIValue(bagIsFullTipKey), FrameTipIcon.Sad);
            return;
        }
        _isActive = false;
        GlobalSoundManager.instance.PlaySound(this.pickUpSound);
        if (OnPickUpEvent != null)
        {
            OnPickUpEvent(this);
        }
        Destroy(this.gameObject);
    }
}
