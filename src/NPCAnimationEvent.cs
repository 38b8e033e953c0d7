/*
 * Receives calls from animation clips and forwards them either to the parent's
 * CharactorSoundManager or to single Action fields that other components assign or add to. Each
 * forwarder does nothing when its field is null. Hurt forwards to the attack-finished callback, so
 * an animation may mark the hit under either name.
 */
using System;
using UnityEngine;

/**英雄动画事件扩展类
 * */
public class NPCAnimationEvent : MonoBehaviour {
	//===================================================================
	public Action OnAttackFinishEvent;
	public Action OnSkillFinishEvent;
    public Action OnEnterSkillFaceEvent;
    public Action OnExitSkillFaceEvent;
	public Action<string> OnFinishOtherSkillEvent;//完成其他技能，根据参数区分
	public Action OnFinishDieEvent;
    public Action OnFinishDownHorseEvent;
	//===================================================================
	/// <summary>
	/// 获取声音处理器
	/// </summary>
    private CharactorSoundManager soundManager;
	//==================================================
	void Awake () {
		//角色声音
        soundManager = GetComponentInParent<CharactorSoundManager>();
	}
	//--==========================================外部提供的方法=====================================================
	/// <summary>
	/// 被击
	/// </summary>
	private void OnAttackFinish () {
        if (this.OnAttackFinishEvent != null) {
            OnAttackFinishEvent();
		}
	}
	public void SetOnAttackFinishEvent (Action OnAFinish) {	
		// Replaces rather than adds, so any earlier subscriber to the hit callback is dropped.
		this.OnAttackFinishEvent = OnAFinish;
	}

    //==================================================

    private void attack_sound() {
        // Sound calls rely on Awake having found a CharactorSoundManager in the parents.
        soundManager.PlayAttack();
    }

    /// <summary>
    /// The index is passed through from the animation event unchanged.
    /// </summary>
    private void PlaySkillSound(int index) {
        soundManager.PlaySkillSound(index);
    }
    
    private void Hurt() {
        this.OnAttackFinish();
    }
	//====================================================================================
	private void OnFinishSkill()
	{
        if (this.OnSkillFinishEvent != null) {
            OnSkillFinishEvent();
		}
	}
    /// <summary>
    /// The string argument comes from the animation event and tells listeners which skill finished.
    /// </summary>
    private void OnFinishOtherSkill(string param){
        if (this.OnFinishOtherSkillEvent != null) {
            OnFinishOtherSkillEvent(param);
        }
    }
    //特写播放开始
    private void OnEnterSkillFace() {
        if (this.OnEnterSkillFaceEvent != null) {
            OnEnterSkillFaceEvent();
        }
    }
    //特写播放结束
    private void OnExitSkillFace() {
        if (this.OnExitSkillFaceEvent != null) {
            OnExitSkillFaceEvent();
        }
    }
    private void OnFinishDie() {
        if (this.OnFinishDieEvent != null) {
            OnFinishDieEvent();
        }
    }

    private void OnFinishDownHorse() {
        if (this.OnFinishDownHorseEvent != null) {
            OnFinishDownHorseEvent();
        }
    }
}
