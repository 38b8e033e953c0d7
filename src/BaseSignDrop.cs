/*
 * Once Show arms it, the drop checks every frame whether any valid, non-mirroring character in
 * GameScriptManager.instance.allChasList stands inside its rectangle, tested with InRectSize from
 * RectSize. The first such character triggers Hide, which plays the pick-up sound, notifies
 * OnPickUpEvent listeners and destroys the object.
 */
using UnityEngine;

public class BaseSignDrop : RectSize
{
    public SoundData pickUpSound;
    private bool _isActive;
    private BaseCharactor temp;
    public SignDropType type;
    public float skullMul = 1.0f;
    public int minCount;
    public int maxCount;
    public float weight;
    public System.Action<BaseSignDrop> OnPickUpEvent;
    /// <summary>
    /// Stays idle until Show; the loop breaks after the first match, so Hide runs at most once per
    /// frame.
    /// </summary>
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
        _isActive = false;
        GlobalSoundManager.instance.PlaySound(this.pickUpSound);
        if (OnPickUpEvent != null)
        {
            OnPickUpEvent(this);
        }
        Destroy(this.gameObject);
    }
}
