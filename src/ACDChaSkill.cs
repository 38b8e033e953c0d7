/*
 * Adds cooldown, per-level data and animation-driven casting to ABaseSkill. Level data is indexed
 * by level minus one, so level must lie between 1 and the array length when read. _lastSpellTime
 * is the cooldown clock: OnSetCha backdates it, CanActive compares it with the current cooldown,
 * and a successful animation resets it to now. A Play method starts the character's skill
 * animation and sets _waitSkillAni; the finish handlers clear it, play sounds and forward the
 * result.
 */
using System;

using UnityEngine;
using Syrivel.plugins;

public abstract class ACDChaSkill : ABaseSkill {

	[Tooltip("开始播放技能动画时触发的声音")]
	public SoundData beginPlaySkillAniSound;
	[Tooltip("成功播放技能动画触发的声音，即animation上触发onfinishSkill事件时的声音")]
	public SoundData successPlaySkillAniSound;

	[Header("是否无CD加速")]
	public bool noCDAcceleration;

	private float _lastSpellTime=0;

	private bool _waitSkillAni=false;
	/// <summary>
	/// Only one pending callback of each kind is kept; a new Play call replaces the previous one.
	/// </summary>
	private Action<bool> OnFinishSkillEvent;
	private Action<bool,string> OnFinishSkillWithParamEvent;

	protected AudioSource myAudio;
	protected SingleAudio singleAudio;

	public abstract BaseCDSkillLevelData[] GetCDSkillLevelDatas();

	/// <summary>
	/// Prefers the skill's own SingleAudio and falls back to the global manager.
	/// </summary>
	protected void PlaySound(SoundData sound){
		if(singleAudio!=null){
			singleAudio.PlaySound(sound);
		}else if(GlobalSoundManager.instance!=null){
			GlobalSoundManager.instance.PlaySound(sound);
		}
	}
	
	protected void StopSound(){
		if(singleAudio!=null){
			singleAudio.StopSound();
		}
	}

	protected virtual float GetOriginalCD(){
		return GetCDSkillLevelDatas()[level-1].cd;
	}

	public override float GetCurrentLevelCD(){
		
		if(noCDAcceleration){
			return GetOriginalCD();
		}

		// Acceleration divides the base cooldown: a base of 10 with cdAccelerationPercent 100
		// gives 10/(1+1)=5.
		return GetOriginalCD()/(1+cha.property.cdAccelerationPercent/100);

	}
	
	public override float leftCd{
		get {
			// Returns the remaining time, never below zero; a cast at time 3 with a cooldown of 5
			// leaves 2 at time 6.
			if(_lastSpellTime+GetCurrentLevelCD()<=Time.time){
				return 0;
			}

			return _lastSpellTime+GetCurrentLevelCD()-Time.time;
				}
	}

	public override bool hasCD{
		get {return true;}
	}

	protected override void OnSetCha(){
		base.OnSetCha();
		_lastSpellTime=Time.time;
		if(level>0){
			// Backdates the last cast by 80% of the base cooldown. With a base of 10 and no
			// acceleration, the skill is ready 2 seconds after the owner is set.
			_lastSpellTime-=GetCDSkillLevelDatas()[level-1].cd*0.8f;
		}
		//attach an audio if not attached
		myAudio=GetComponent<AudioSource>();
		if(myAudio!=null){
			singleAudio=GetComponent<SingleAudio>();
			if(singleAudio==null){
				singleAudio=gameObject.AddComponent<SingleAudio>();
			}
		}
	}

	/*
	 * 以下为技能触发机制公用方法
	 */

	protected virtual bool CanActive(){
		// Clears a wait flag left set while the character is no longer playing a skill, so the
		// skill cannot stay blocked.
		if(_waitSkillAni && !cha.isPlayingSkill){
			/*
			 * 由于技能触发事件如果添加，在返回主菜单时可能会不执行，所以这里加此一个判断作为补救措施
			 */
			_waitSkillAni=false;
		}

		// Auto-activation happens only for a valid, controllable, non-player-controlled character
		// in a running, unpaused game outside rePlay. The skill level must be above zero, the
		// cooldown elapsed and no animation pending.
		if(GameVedioManager.instance.mode!=GameVedioMode.rePlay && GameManager.instance!=null
						&& level>0 && CharactorUtil.IsValid(cha)
						&& !cha.playerControl //如果为玩家控制则不主动触发技能
						&& cha.controllable && GameManager.instance.isBegin && !GameManager.instance.paused
						&& _lastSpellTime+GetCurrentLevelCD()<Time.time && !_waitSkillAni){
			return true;
		}

		return false;
	}

	/*播放按Q技能*/
	public bool PlaySkill(Action<bool> OnFinishSkill){
		OnFinishSkillEvent=OnFinishSkill;
		// The return value of SkillOnce becomes both the wait flag and the result; the begin sound
		// plays only when it is true.
		_waitSkillAni=cha.behaviour.SkillOnce(OnFinishPlayBeheaviorSkillAni);
		if(_waitSkillAni){
			if(singleAudio!=null){
				singleAudio.PlaySound(beginPlaySkillAniSound);
			}else if(GlobalSoundManager.instance!=null){
				GlobalSoundManager.instance.PlaySound(beginPlaySkillAniSound);
			}
		}
		return _waitSkillAni;
	}

	/*播放指定skillName类型的技能，如反杀技能*/
	public bool PlayOtherSkill(string param,Action<bool> OnFinishSkill){
		OnFinishSkillEvent=OnFinishSkill;
		_waitSkillAni=cha.behaviour.PlayOtherSkill(param,OnFinishPlayBeheaviorSkillAni);
		if(_waitSkillAni){
			if(singleAudio!=null){
				singleAudio.PlaySound(beginPlaySkillAniSound);
			}else if(GlobalSoundManager.instance!=null){
				GlobalSoundManager.instance.PlaySound(beginPlaySkillAniSound);
			}
		}
		return _waitSkillAni;
	}
	
	public bool PlayOtherSkillWithParam(string param,Action<bool,string> OnFinishSkill){
		OnFinishSkillWithParamEvent=OnFinishSkill;
		_waitSkillAni=cha.behaviour.PlayOtherSkillWithParam(param,OnFinishPlayBeheaviorSkillAniWithParam);
		if(_waitSkillAni){
			if(singleAudio!=null){
				singleAudio.PlaySound(beginPlaySkillAniSound);
			}else if(GlobalSoundManager.instance!=null){
				GlobalSoundManager.instance.PlaySound(beginPlaySkillAniSound);
			}
		}
		return _waitSkillAni;
	}
	
	private void OnFinishPlayBeheaviorSkillAni(bool result){
		_waitSkillAni=false;

		if(result){
			if(singleAudio!=null){
				singleAudio.PlaySound(successPlaySkillAniSound);
			}else if(GlobalSoundManager.instance!=null){
				GlobalSoundManager.instance.PlaySound(successPlaySkillAniSound);
			}

			// The cooldown starts when the animation succeeds, not when it begins.
			_lastSpellTime=Time.time;
		}else if(singleAudio!=null && beginPlaySkillAniSound.clip!=null){
			singleAudio.StopSound();
		}

		if(OnFinishSkillEvent!=null){
			OnFinishSkillEvent(result);
		}
	}
	private void OnFinishPlayBeheaviorSkillAniWithParam(bool result,string aniParam){
		_waitSkillAni=false;
		
		if(result){
			if(singleAudio!=null){
				singleAudio.PlaySound(successPlaySkillAniSound);
			}else if(GlobalSoundManager.instance!=null){
				GlobalSoundManager.instance.PlaySound(successPlaySkillAniSound);
			}
			
			_lastSpellTime=Time.time;
		}else if(singleAudio!=null && beginPlaySkillAniSound.clip!=null){
			singleAudio.StopSound();
		}
		
		if(OnFinishSkillWithParamEvent!=null){
			OnFinishSkillWithParamEvent(result,aniParam);
		}
	}
	public float lastSpellTime{
		get{return _lastSpellTime;}
	}


	protected void SetLastSpellTime(float time){
		_lastSpellTime=time;
	}

	/*
	 * 等级需求
	 */
	public override int CharactorLevelNeed(int level){
		return GetCDSkillLevelDatas()[level-1].characorLevelNeed;
	}

	/*
	 * GetLevelData
	 */
	public override object GetLevelData(int level){
		return GetCDSkillLevelDatas()[level-1];
	}

	public override int GetMaxLevel(){
		return GetCDSkillLevelDatas().Length;
	}

	public virtual void OnCreateHurtData(HurtData hd){
		// Stamps an externally built HurtData with the same source fields that Hurt sets.
		hd.skill=this;
		hd.from=cha;
		hd.fromType=HurtFromType.ChaSkill;
		hd.showValueTip=this.showValueTip;
	}
}
