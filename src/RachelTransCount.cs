/*
 * Counts TransSkill activations by an allied character named rachelName into the archive, outside
 * replays, and logs the new total. The handler is attached on Start and detached on destroy.
 */
using UnityEngine;

public class RachelTransCount : MonoBehaviour
{
    public string rachelName = "Rachel";

    void Start()
    {
        TransSkill.OnActiveEvent += OnTrans;
    }

    void OnDestroy()
    {
        TransSkill.OnActiveEvent -= OnTrans;
    }

    private void OnTrans(TransSkill transSkill)
    {
        if (GameVedioManager.instance.mode != GameVedioMode.rePlay && transSkill.cha != null && transSkill.cha.charactorName == rachelName && transSkill.cha.camp == CampType.Alliance && GameManager.archive != null)
        {
            GameManager.archive.cj.rachelTransCount ++;
            Debug.Log("传送:" + GameManager.archive.cj.rachelTransCount);
        }
    }
}
