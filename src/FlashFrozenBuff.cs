/*
 * Freezes the character and hides its real body off to the side, showing a flash body prefab
 * chosen by body type that shakes in place. Execute keeps the character frozen, and Exit restores
 * the body and thaws it. Removal waits 2 seconds, because the RemoveSelf override is empty and
 * only Remove reaches the base teardown.
 */
using UnityEngine;

public class FlashFrozenBuff : BaseBuff
{
    private GameObject flashBody;
    private Vector3 pos;
    private float lastTime;
    public GameObject[] flashBodies=new GameObject[6];

    private bool _recover;

    private void Awake()
    {
        superposition = true;
    }

    protected override void Enter()
    {
        base.Enter();
        _recover = true;
        // Moves the body animation root 2000 units along local x, out of view.
        cha.bodyAniRoot.transform.localPosition = new Vector3(2000,0,0);
        if (!cha.dead)
        {
            cha.controller.Frozen();
        }
        // Prefab index by body type: Small 0, Middle 1, Big 2, BigFat 3, Quadruped 4, any other 5,
        // so the array needs six entries.
        if (cha.bodyType == BodyTyp.Small)
        {
            flashBody = (GameObject)Instantiate(flashBodies[0], cha.transform.position, Quaternion.identity);
        }
        else if (cha.bodyType==BodyTyp.Middle)
        {
            flashBody = (GameObject)Instantiate(flashBodies[1], cha.transform.position, Quaternion.identity);
        }
        else if(cha.bodyType==BodyTyp.Big)
        {
            flashBody = (GameObject)Instantiate(flashBodies[2], cha.transform.position, Quaternion.identity);
        }
        else if(cha.bodyType==BodyTyp.BigFat)
        {
            flashBody = (GameObject)Instantiate(flashBodies[3], cha.transform.position, Quaternion.identity);
        }
        else if(cha.bodyType==BodyTyp.Quadruped)
        {
            flashBody = (GameObject)Instantiate(flashBodies[4], cha.transform.position, Quaternion.identity);
        }
        else
        {
            flashBody = (GameObject) Instantiate(flashBodies[5], cha.transform.position, Quaternion.identity);
        }

        if (cha.faceDirection==DirectionType.Right)
        {
            // Facing right mirrors x; a root x scale of 1.5 gives (-1.5, 1.5, 1.5).
            flashBody.transform.localScale = new Vector3(-1, 1, 1) * buffManager.charactor.bodyAniRoot.localScale.x;
        }
        else
        {
            flashBody.transform.localScale = new Vector3(1, 1, 1) * buffManager.charactor.bodyAniRoot.localScale.x;
        }
        
        AutoDestroy d = flashBody.AddComponent<AutoDestroy>();
        d.time = timeLength;
        pos = flashBody.transform.position;
        lastTime = Time.time;
    }

    

    protected override void Execute()
    {
        // Every 0.03 seconds it moves to a random point within ±0.2 x and ±0.1 y of the spawn
        // position, so it never drifts.
        if (flashBody != null && lastTime + 0.03f <= Time.time)
        {
            lastTime = Time.time;
            flashBody.transform.position = pos + new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(-0.1f, 0.1f), 0);
        }
        if (cha.dead)
        {
            cha.controller.Thaw();
        }
        else
        {
            cha.controller.Frozen();
        }
    }

    protected override void Exit()
    {
        if (_recover && cha!=null)
        {
            cha.bodyAniRoot.transform.localPosition=Vector3.zero;
            cha.controller.Thaw();
        }
        Invoke("Remove", 2);
    }

    public override void ShowBuffTip(bool show)
    {
        base.ShowBuffTip(show);
        // Hiding the tip clears _recover, so Exit leaves the body offset and skips the thaw.
        _recover = show;
    }

    protected void Remove()
    {
        base.RemoveSelf();
    }

    /// <summary>
    /// Empty, so calls such as the one in BaseBuff.Update on death do nothing here.
    /// </summary>
    public override void RemoveSelf()
    {
    }
}
