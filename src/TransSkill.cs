/*
 * Teleports a player-controlled, running character to its move destination when that point is on
 * camera and outside a small ellipse. It plays fade-out and fade-in effects, raises the static
 * OnActiveEvent, and after transDelayTime moves the character and ends player control.
 */
using UnityEngine;
using System.Collections;
using System;

public class TransSkill : ACDChaSkill
{
    [System.Serializable]
    public class TransSkillLevelData : BaseCDSkillLevelData
    {

    }

    public TransSkillLevelData[] levelDatas = null;
    /// <summary>
    /// Radii of the ellipse around the character inside which a destination is too close to
    /// teleport to.
    /// </summary>
    public Vector2 misTransDis = new Vector2(2.3f, 1.3f);
    public float transDelayTime;
    public NormalEffect fadeOutEffect;
    public NormalEffect fadeInEffect;

    void Update()
    {
        if(GameVedioManager.instance.mode == GameVedioMode.rePlay)
            return;

        if (GameManager.instance == null || level <= 0 || !CharactorUtil.IsValid(cha))
            return;

        if (!cha.playerControl || !cha.isRunning)
            return;

        if (lastSpellTime + GetCurrentLevelCD() >= Time.time)
            return;

        if (!GlobalUtil.InMainCameraView(cha.ai.moveToPos))
            return;

        // A zero destination is treated as having no destination.
        if (cha.ai.moveToPos == Vector3.zero)
            return;

        if (GlobalUtil.IsInEllipse(cha.ai.moveToPos, cha.transform.position, misTransDis.x, misTransDis.y))
            return;

        Active(cha.ai.moveToPos);
    }

    private void Active(Vector2 targetPos)
    {
        GlobalSoundManager.instance.PlaySound(successPlaySkillAniSound);

        SetLastSpellTime(Time.time);

        RecordDirectParam("Active", targetPos);

        StartCoroutine(DoActive(new Vector2(targetPos.x, targetPos.y)));

        //调用事件
        try
        {
            // Exceptions thrown by listeners are swallowed, so the teleport coroutine already
            // started here goes on.
            if (OnActiveEvent != null)
            {
                OnActiveEvent(this);
            }
        }
        catch
        {

        }
    }

    public static Action<TransSkill> OnActiveEvent;

    IEnumerator DoActive(Vector2 targetPos)
    {
        cha.controller.StopMove();
        var outE = UnityEngine.Object.Instantiate(fadeOutEffect) as NormalEffect;
        outE.Active();
        outE.transform.SetParent(cha.transform);
        outE.transform.localScale = Vector3.one;

        Vector3 pos = cha.transform.position;

        // The fade-out effect is placed at the anchor named by the fade-out prefab's posType.
        if(fadeOutEffect.posType == EffectPosType.Middle)
        {
            pos = cha.middlePoint.position;
        }
        else if(fadeOutEffect.posType == EffectPosType.Top)
        {
            pos = cha.headPoint.position;
        }

        outE.transform.position = pos;

        var inE = UnityEngine.Object.Instantiate(fadeInEffect) as NormalEffect;
        inE.Active();

        pos = new Vector3(targetPos.x, targetPos.y, targetPos.y);

        // The fade-in height also follows the fade-out prefab's posType. The anchor's height above
        // the feet is added to the target point.
        if (fadeOutEffect.posType == EffectPosType.Middle)
        {
            pos.y = pos.y + (cha.middlePoint.position.y - cha.transform.position.y);
        }
        else if (fadeOutEffect.posType == EffectPosType.Top)
        {
            pos.y = pos.y + (cha.headPoint.position.y - cha.transform.position.y);
        }

        inE.transform.position = pos;

        yield return new WaitForSeconds(transDelayTime);


        // Depth is set equal to y, matching how the other movers in these files place objects.
        cha.transform.position = new Vector3(targetPos.x, targetPos.y, targetPos.y);

        // The fade-out effect is detached so it stays at the old spot, while the fade-in effect
        // now follows the character.
        outE.transform.SetParent(null);
        inE.transform.SetParent(cha.transform);
        inE.transform.localScale = Vector3.one;

        // Clearing playerControl stops Update from teleporting again until control is given back.
        cha.playerControl = false;
        if (EFXManager.instance != null)
        {
            // The off effect runs only when there is no HeroController or this character is its
            // current moving hero.
            if (HeroController.instance == null || HeroController.instance.currentMoveHero == cha)
            {
                EFXManager.instance.GoToOff();
            }
        }

        cha.controller.Idle();

        outE.SetDestroyDelay(2f);
        inE.SetDestroyDelay(2f);
    }

    public override BaseCDSkillLevelData[] GetCDSkillLevelDatas()
    {
        return levelDatas;
    }
}
