/*
 * Teleports a player-controlled running character to its move destination: Update checks the
 * conditions each frame, and Active stamps the cooldown and starts a coroutine that plays fade-out
 * and fade-in effects, moves the character after transDelayTime and stops its movement.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Syrivel.plugins;

public class TransEffectBehavior : AbstractEffectBehavior {
    /// <summary>
    /// 瞬移的冷却时间
    /// </summary>
    public float cd;

    /// <summary>
    /// 角色移动距离小于此值不进入cd
    /// </summary>
    public Vector2 misTransDis = new Vector2(2.3f, 1.3f);

    /// <summary>
    /// 瞬移的间隔时间
    /// </summary>
    public float transDelayTime = 0.2f;

    /// <summary>
    /// 瞬移消失的粒子
    /// </summary>
    public NormalEffect fadeOutEffect;
    /// <summary>
    /// 瞬移出现的粒子
    /// </summary>
    public NormalEffect fadeInEffect;


    private BaseCharactor cha;

    private float lastSpellTime;

    void Start () {
        cha = GetComponentInParent<BaseCharactor>();
    }
	
    void Update () {
        if (GameVedioManager.instance.mode != GameVedioMode.rePlay) {
            // Fires only outside replay when the cooldown has passed, the destination is non-zero
            // and on screen, and it lies outside an ellipse with half-axes misTransDis around the
            // character. With cd 3 and last use at 10, it is eligible after 13.
            if (GameManager.instance != null && CharactorUtil.IsValid(cha) && cha.playerControl && cha.isRunning && cha.controllable && lastSpellTime + cd < Time.time && GlobalUtil.InMainCameraView(cha.ai.moveToPos) && cha.ai.moveToPos != Vector3.zero && !GlobalUtil.IsInEllipse(cha.ai.moveToPos, cha.transform.position, misTransDis.x, misTransDis.y)) {
                Active(cha.ai.moveToPos);
            }
        }
  
    }

    private void Active(Vector2 targetPos) {
        lastSpellTime = Time.time;
        StartCoroutine(DoActive(new Vector2(targetPos.x, targetPos.y)));
    }

    private IEnumerator DoActive(Vector2 targetPos) {
        cha.controller.StopMove();
        NormalEffect effectOut = GameObject.Instantiate<NormalEffect>(fadeOutEffect);
        effectOut.Active();
        effectOut.transform.SetParent(cha.transform);
        effectOut.transform.localScale = Vector3.one;
        Vector3 pos = cha.transform.position;
        // Both effect heights follow fadeOutEffect's posType: feet, middle point or head.
        if (fadeOutEffect.posType == EffectPosType.Middle) {
            pos = cha.middlePoint.position;
        }else if(fadeOutEffect.posType == EffectPosType.Top) {
            pos = cha.headPoint.position;
        }
        effectOut.transform.position = pos;

        NormalEffect effectOn = GameObject.Instantiate<NormalEffect>(fadeInEffect);
        effectOn.Active();
        // The fade-in shows at the destination, raised by the height offset the character's middle
        // or head has now.
        pos = new Vector3(targetPos.x, targetPos.y, targetPos.y);
        if (fadeOutEffect.posType == EffectPosType.Middle) {
            pos.y += (cha.middlePoint.position.y - cha.transform.position.y);
        } else if (fadeOutEffect.posType == EffectPosType.Top) {
            pos.y += (cha.headPoint.position.y - cha.transform.position.y);
        }

        effectOn.transform.position = pos;



        yield return new WaitForSeconds(transDelayTime);

        cha.transform.position = new Vector3(targetPos.x, targetPos.y,targetPos.y);
        // The fade-out is detached so it stays at the old spot, while the fade-in now follows the
        // character.
        effectOut.transform.SetParent(null);
        effectOn.transform.SetParent(cha.transform);
        effectOn.transform.localScale = Vector3.one;

        // Clearing playerControl makes the Update check fail until something sets it again, so one
        // move order teleports at most once.
        cha.playerControl = false;
        if (EFXManager.instance != null) {
            if(HeroController.instance == null ||  HeroController.instance.currentMoveHero == cha) {
                EFXManager.instance.GoToOff();
            }
        }

        cha.controller.Idle();
        effectOut.SetDestroyDelay(2f);
        effectOn.SetDestroyDelay(2f);
    }
}
