/*
 * Freezes the character with an ice animation matched to its body type. Enter matches the
 * animation root's scale to the body, shows the chosen animator and sets its frozen flag. Execute
 * keeps re-freezing while running. Exit thaws, clears the flag and removes the buff 2 seconds
 * later.
 */
using UnityEngine;

public class IceFrozenBuff : BaseBuff
{
    public Animator smallAni;
    public Animator middleAni;
    public Animator bigAni;
    public Animator bigFatAni;
    public Animator quadrupedAni;
    public Animator reptileAni;
    public GameObject aniRoot;


    private bool running;
    protected override void Enter()
    {
        running = true;
        Animator ani = GetAni();

        aniRoot.transform.localScale = buffManager.charactor.bodyAniRoot.localScale;
        ani.gameObject.SetActive(true);
        GetAni().SetBool("frozen", true);
        if (buffManager != null)
        {
            buffManager.charactor.controller.Frozen();
        }
        base.Enter();
    }

    protected override void Execute()
    {
        if (running&&cha!=null)
        {
            cha.controller.Frozen();
        }
    }

    protected override void Exit()
    {
        if (buffManager != null)
        {
            buffManager.charactor.controller.Thaw();
        }
        GetAni().SetBool("frozen", false);
        // Cleared so the coroutine does not call RemoveSelf right after Exit; the delayed Invoke
        // below removes it instead.
        destrotyAfterFinished = false;
        running = false;
        Invoke("RemoveSelf", 2);
    }


    private Animator GetAni()
    {
        // Falls back to smallAni for any body type not listed.
        Animator ani = smallAni;
        switch (cha.bodyType)
        {
            case BodyTyp.Small:
                ani = smallAni;
                break;
            case BodyTyp.Middle:
                ani = middleAni;
                break;
            case BodyTyp.Big:
                ani = bigAni;
                break;
            case BodyTyp.BigFat:
                ani = bigFatAni;
                break;
            case BodyTyp.Quadruped:
                ani = quadrupedAni;
                break;
            case BodyTyp.Reptile:
                ani = reptileAni;
                break;
        }
        return ani;
    }
}
