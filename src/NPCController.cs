/*
 * Drives one character's NPC behaviour and records its state-changing calls for playback. Public
 * entry points check the behaviour's current state and then call a method that records its own
 * name and arguments with RecordDirectParam before acting. Those names are registered in
 * AddMethodNameToShortList. Damage, healing and death flow through here: melee hits are applied
 * when the attack animation ends, and the outcome is reported to the attacker and to listeners. In
 * replay mode, damage entry points and automatic death are skipped. Init must be called before any
 * other member.
 */
using UnityEngine;
using System;
using Syrivel.plugins;

public class NPCController : GameVedioBehaviour
{

    private NPCBehaviour behaviour;
    private BaseCharactor charactor;
    public Action<string> OnKillEvent;

    public Action<HurtData> OnGetFatalHurtEvent;
    public Action<HurtData> OnCreateFatalHurtEvent;


    private GridNode _lastToNode;

    /// <summary>
    /// Registers this controller under the character id plus "c", and hooks the melee damage step
    /// to the end of the attack animation.
    /// </summary>
    public void Init(BaseCharactor cha)
    {
        charactor = cha;
        behaviour = cha.behaviour;
        behaviour.OnFinishAttackEvent += OnAttackAnimationFinish;
        AddMethodNameToShortList();
        RegisterScript(cha.id + "c");
    }

    private void AddMethodNameToShortList()
    {
        AddMethod("Idle");
        AddMethod("Grow");
        AddMethod("MoveToPoint");
        AddMethod("SustainedAttack");
        AddMethod("StopMove");
        AddMethod("DoSetNullTarget");
        AddMethod("Die");
        AddMethod("Relive");
        AddMethod("ShowCrit");
        AddMethod("ShowMagicDodge");
        AddMethod("ShowMiss");
        AddMethod("ShowNormalDamage");
        AddMethod("DoMoveByPath");
        AddMethod("DoGetHurt");
        AddMethod("DoNoFromGetHurt");
        AddMethod("ShowMiss");
        AddMethod("DoSetTarget");
        AddMethod("DoCure");
    }

    public void Idle()
    {
        // Guards against recording and replaying redundant state changes when the behaviour is
        // already in that state.
        if (behaviour.status != NPCBehaviourStatus.Idle)
        {
            RecordDirectParam("Idle");
            behaviour.Idle();
        }
    }

    public void Grow(float newSize)
    {
        RecordDirectParam("Grow", newSize);
        behaviour.Grow(newSize);
    }

    public void MoveToPoint(Vector2 target)
    {
        RecordDirectParam("MoveToPoint", target);
        behaviour.MoveTo(target, true);
    }

    public void SustainedAttack()
    {
        if (behaviour.status != NPCBehaviourStatus.Attack)
        {
            RecordDirectParam("SustainedAttack");
            // The character turns toward its current target, if it has one, before the attack
            // starts.
            if (charactor.currentTarget != null)
            {
                behaviour.FaceTarget(charactor.currentTarget.transform.position);
            }
            behaviour.Attack();
        }
    }

    public void StopMove()
    {
        if (behaviour.status == NPCBehaviourStatus.Run)
        {
            RecordDirectParam("StopMove");
            behaviour.Idle();
        }
    }

    public void FaceToTarget(Vector2 target)
    {
        behaviour.FaceTarget(target);
    }

    public void SetTarget(BaseCharactor target)
    {
        // Only an actual change of target is recorded. A target is stored by id so that the
        // recorded argument is a string that DoSetTarget can resolve through GameScriptManager.
        if (target != charactor.currentTarget)
        {
            if (target != null)
            {
                DoSetTarget(target.id);
            }
            else
            {
                DoSetNullTarget();
            }
        }
    }

    private void DoSetNullTarget()
    {
        RecordDirectParam("DoSetNullTarget");
        charactor.SetEnimy(null);
    }

    private void DoSetTarget(string targetId)
    {
        RecordDirectParam("DoSetTarget", targetId);
        BaseCharactor cha = (BaseCharactor)GameScriptManager.instance.GetScript(targetId);
        charactor.SetEnimy(cha);
    }

    public void Die()
    {
        if (behaviour.status != NPCBehaviourStatus.Dead)
        {
            RecordDirectParam("Die");
            behaviour.Die();
            // Besides the behaviour's own death, a global character-death event is raised.
            GlobalEventManager.TriggerChaDieEvent(charactor);
        }
    }

    public void Relive()
    {
        if (behaviour.status == NPCBehaviourStatus.Dead)
        {
            RecordDirectParam("Relive");
            behaviour.Relive();
        }
    }

    public void OnCreateFatalHurt(HurtData hd)
    {
        if (OnCreateFatalHurtEvent != null)
        {
            OnCreateFatalHurtEvent(hd);
        }
    }

    public void GetHurt(HurtData hd)
    {
        // The whole method does nothing in replay mode. Heals go to DoCure. Damage with no source
        // goes to DoNoFromGetHurt. Damage with a source reaches a living target only, with its
        // point truncated to an int (12.7 becomes 12).
        if (GameVedioManager.instance.mode != GameVedioMode.rePlay)
        {
            if (hd.hurtType != HurtType.Cure)
            {
                if (hd.from != null)
                {
                    if (!charactor.dead)
                    {
                        DoGetHurt(hd.from.id, (int)hd.point);

                        // If this hit killed the character, local fatal-hurt listeners are told
                        // first, then the attacker's controller.
                        if (charactor.dead)
                        {
                            if (OnGetFatalHurtEvent != null)
                            {
                                OnGetFatalHurtEvent(hd);
                            }

                            if (hd.from != null)
                            {
                                hd.from.controller.OnCreateFatalHurt(hd);
                            }
                        }
                    }
                }
                else
                {
                    DoNoFromGetHurt((int)hd.point);
                }
            }
            else
            {
                DoCure(hd.point);
            }
        }
    }

    private void DoGetHurt(string fromId, int point)
    {
        RecordDirectParam("DoGetHurt", fromId, point);
        // The behaviour applies the damage and returns the remaining health.
        float remainHealth = behaviour.GetHurt(point);

        // The killer is notified through OnKillCha before Die runs. Die is skipped in replay mode,
        // where it is itself one of the recorded calls.
        if (remainHealth <= 0 && (behaviour.status != NPCBehaviourStatus.Dead))
        {
            if (fromId != null)
            {
                BaseCharactor fromCha = (BaseCharactor)GameScriptManager.instance.GetScript(fromId);
                fromCha.controller.OnKillCha(charactor.id);
            }

            if (GameVedioManager.instance.mode != GameVedioMode.rePlay)
            {
                Die();
            }
        }
    }

    private void DoNoFromGetHurt(int point)
    {
        RecordDirectParam("DoNoFromGetHurt", point);
        float remainHealth = behaviour.GetHurt(point);
        if (remainHealth <= 0 && (behaviour.status != NPCBehaviourStatus.Dead) && (GameVedioManager.instance.mode != GameVedioMode.rePlay))
        {
            Die();
        }
    }

    /// <summary>
    /// Public Cure is not recorded; the recorded path is DoCure.
    /// </summary>
    public void Cure(float point)
    {
        behaviour.Cure(point);
    }

    private void DoCure(float point)
    {
        RecordDirectParam("DoCure", point);
        Cure(point);
    }

    public void CritAttack(BaseCharactor target)
    {
        // Also runs when no GameVedioManager instance exists.
        if (GameVedioManager.instance == null || GameVedioManager.instance.mode != GameVedioMode.rePlay)
        {
            DoCritAttack(target.id);
        }   
    }

    public void DoCritAttack(string targetId)
    {
        BaseCharactor target = (BaseCharactor)GameScriptManager.instance.GetScript(targetId);
        // A crit is applied only when the target id resolves to a character that CharactorUtil
        // considers valid.
        if (CharactorUtil.IsValid(target))
        {
            HurtData hd = CharactorUtil.CreateCritHurtData(charactor, target);
            CharactorUtil.Hurt(hd);
        }
    }

    public void ShowCrit(int point)
    {
        RecordDirectParam("ShowCrit", point);
        // Floating text appears at the character's head point; the Show methods below record their
        // call the same way.
        ArtTextTipUtil.instance.ShowCrit(charactor.headPoint.position, point);
    }

    public void ShowMagicDodge(bool faceLeft)
    {
        RecordDirectParam("ShowMagicDodge", faceLeft);
        EFXManager.instance.ShowMagicDodge(charactor, faceLeft);
    }

    public void ShowMiss()
    {
        RecordDirectParam("ShowMiss");
        ArtTextTipUtil.instance.ShowMiss(charactor.headPoint.position);
    }

    public void ShowNormalDamage(int point)
    {
        RecordDirectParam("ShowNormalDamage", point);
        ArtTextTipUtil.instance.ShowNoramlHurt(charactor.headPoint.position, point);
    }
    private void OnAttackAnimationFinish(BaseCharactor cha)
    {
        // Only melee attackers deal damage here, and only when the target is still valid and
        // inside the attack area as the animation ends.
        if (cha.attackType == AttackType.Melee)
        {
            if (CharactorUtil.IsValid(cha.currentTarget))
            {
                if (CharactorUtil.InAttackArea(cha, cha.currentTarget, false))
                {
                    HurtData hd = CharactorUtil.CreateNormalHurtData(cha, cha.currentTarget);
                    CharactorUtil.Hurt(hd);
                }
            }
        }
    }
    public void OnKillCha(string targetId)
    {
        if (OnKillEvent != null)
        {
            OnKillEvent(targetId);
        }
    }

    public void MoveTo(GridNode endNode)
    {
        MoveToAndFace(endNode, true);
    }

    public void MoveToAndFace(GridNode endNode, bool faceTarget)
    {
        // Repeating the same destination while already running is ignored, so the path is not
        // restarted.
        if (charactor.isRunning && endNode == _lastToNode)
        {
            return;
        }   
        _lastToNode = endNode;
        // The grid node is turned into its cell centre; only x and y are passed on and recorded.
        Vector3 pos = MapGridFactory.instance.GetNodeCenter(endNode.x, endNode.y);
        DoMoveByPath(pos, faceTarget);
    }

    private void DoMoveByPath(Vector2 pos, bool faceTarget)
    {
        RecordDirectParam("DoMoveByPath", pos,faceTarget);
        behaviour.MoveAndFace(pos, true, faceTarget);
    }

    public void Frozen()
    {
        if (!charactor.dead)
        {
            // A living character is frozen in place by pausing its animator and zeroing its move
            // speed. A dead one loses control but keeps its animator running.
            charactor.controllable = false;
            charactor.bodyAnimator.speed = 0;
            charactor.property.moveSpeed = 0;
        }
        else
        {
            charactor.controllable = false;
            charactor.bodyAnimator.speed = 1;
        }  
    }

    public void Thaw()
    {
        // Restores control and animator speed only; property.moveSpeed is not reset here.
        charactor.controllable = true;
        charactor.bodyAnimator.speed = 1;
    }

    public void AddExperience(int exp)
    {
        charactor.property.AddExperience(exp);
    }
    
}
