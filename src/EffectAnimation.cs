/*
 * Effect object that destroys itself lifeTime seconds after Active and can hand a hit target to
 * its player skill.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Mini/Effect/EffectAnimation")]
public class EffectAnimation : MonoBehaviour {
	public BasePlayerSkill pSkill;
	[AutoName]
	public string effectName;
	public float lifeTime = 3;

	public virtual void Active()
	{
		// Started by name, so the coroutine can be stopped by the name "Run".
		StartCoroutine("Run");
	}

	IEnumerator Run()
	{
		yield return new WaitForSeconds(lifeTime);
		RemoveSelf();
	}

	public void RemoveSelf()
	{
		GameObject.Destroy(this.gameObject);
	}

	public virtual void TriggerSkill(BaseCharactor target)
	{
		// Only skills set to trigger from effect animations react, receiving the target's id as a
		// Hurt execution.
		if(this.pSkill.triggerType==PlayerSkillTriggerType.EffectAnimation)
		{
			PlayerSkillExecuteData data = new PlayerSkillExecuteData();
			data.t = PlayerSkillExecuteType.Hurt;
			data.ids.Add(target.id);
			this.pSkill.Active(data);
		}
	}
}
