/*
 * Gives the hero named heroName a blink with a cooldown. When the AI-driven character's behaviour
 * target is on screen and outside the misTransDis ellipse, it plays a fade-out effect at its spot
 * and a fade-in effect at the target, then moves there after transDelayTime. On setup it also
 * finds the first AvatarSkill and sets its attack bonus, which OnDestroy resets to 0.
 */
using System.Collections;
using UnityEngine;

public class CrowItemEffect : AEffect 
{
    public string heroName = "Crow";
    public Vector2 misTransDis = new Vector2(2.3f, 1.3f);
	public float cd;
    public float transDelayTime = 0.1f;
    public NormalEffect fadeOutEffect;
    public NormalEffect fadeInEffect;

    [Header("分身技能分出来的的分身攻击力百比分加成")]
    public float avatarAdditionAttackPercent;

    private bool _active;
    private float _nextTime;
    private AvatarSkill _avatarSkill;
    protected override void OnSetCha (BaseCharactor charactor)
	{
		base.OnSetCha (charactor);

        if(charactor.charactorName == heroName)
        {
            _active = true;
            for (int i = 0; i < cha.skillManager.skills.Count; i++)
            {
                if(cha.skillManager.skills[i] != null && cha.skillManager.skills[i] is AvatarSkill)
                {
                    _avatarSkill = (AvatarSkill)cha.skillManager.skills[i];
                    _avatarSkill.additionAttackPercent = this.avatarAdditionAttackPercent;
                    break;
                }
            }
        }
	}

	void Update()
	{
		// The blink fires only outside rePlay mode, for a running, controllable character that is
		// not player-controlled, whose non-zero target is in the main camera view but beyond the
		// ellipse with half-axes misTransDis.
		if (!ban && _active && GameVedioManager.instance.mode != GameVedioMode.rePlay && GameManager.instance != null && CharactorUtil.IsValid (cha) && !cha.playerControl && cha.isRunning && cha.controllable && _nextTime < Time.time && GlobalUtil.InMainCameraView (cha.behaviour.targetPos) && cha.behaviour.targetPos != Vector2.zero && !GlobalUtil.IsInEllipse (cha.behaviour.targetPos, cha.transform.position, misTransDis.x, misTransDis.y))
        {
            Active (cha.behaviour.targetPos);
        }
	}

    private void Active(Vector2 targetPos)
    {
        RecordDirectParam("Active", new object[] { targetPos });
        // The cooldown is set here, before the coroutine waits, so Update does not trigger again
        // during the delay.
        _nextTime = Time.time + cd;
        StartCoroutine(DoActive(targetPos));
    }

    private IEnumerator DoActive(Vector2 targetPos)
    {
        cha.controller.StopMove();
        NormalEffect outE = GameObject.Instantiate(fadeOutEffect);
        outE.Active();
        outE.transform.SetParent(cha.transform);
        outE.transform.localScale = Vector3.one;

        Vector3 pos = cha.transform.position;
        // The fade-out starts at the feet, middle or head point, according to its posType.
        if (fadeOutEffect.posType == EffectPosType.Middle) pos = cha.middlePoint.position;
        else if (fadeOutEffect.posType == EffectPosType.Top) pos = cha.headPoint.position;

        outE.transform.position = pos;

		NormalEffect inE = GameObject.Instantiate(fadeInEffect);
		inE.Active();

        // z is set equal to y, in the same way the character itself is placed at the target. The
        // fade-in gets the middle or head height offset chosen by the fade-out prefab's posType.
        pos = new Vector3(targetPos.x, targetPos.y, targetPos.y);
        if (fadeOutEffect.posType == EffectPosType.Middle) pos.y += (cha.middlePoint.position.y - cha.transform.position.y);
        else if (fadeOutEffect.posType == EffectPosType.Top) pos.y += (cha.headPoint.position.y - cha.transform.position.y);
        inE.transform.position = pos;

        yield return new WaitForSeconds(transDelayTime);
        cha.transform.position = new Vector3(targetPos.x, targetPos.y, targetPos.y);
        // Detaching the fade-out leaves it at the old spot, while the fade-in is attached to the
        // moved character; both get a destroy delay of 2.
        outE.transform.SetParent(null);
        inE.transform.SetParent(cha.transform);
        inE.transform.localScale = Vector3.one;
        cha.playerControl = false;
        if (EFXManager.instance != null)
        {
            if (HeroController.instance == null || HeroController.instance.currentMoveHero == this.cha)
            {
                EFXManager.instance.GoToOff();
            }
        }
        cha.controller.Idle();
        outE.SetDestroyDelay(2);
        inE.SetDestroyDelay(2);
    }

    protected override void OnDestroy()
    {
        if(_avatarSkill != null)
        {
            _avatarSkill.additionAttackPercent = 0;
        }
        base.OnDestroy();
    }
}
