/*
 * An aura skill that spawns its effect ring once when the owner is set; later SetCha calls keep
 * the existing ring.
 */
using UnityEngine;

public abstract class AuraSkill:ABaseSkill {

	public AuraTargetType targetType;
	public AuraSkillEffect effectRingPre;

	private AuraSkillEffect _effectRingInstance;

	/// <summary>
	/// Null means no addition for that target.
	/// </summary>
	public virtual PropertyEntity GetPropertyAdditionForTarget(BaseCharactor Target){
		return null;
	}
	protected override void OnSetCha(){
		base.OnSetCha();
		//创建一个ring
		if(effectRingPre!=null && _effectRingInstance==null){
			_effectRingInstance=Instantiate<AuraSkillEffect>(effectRingPre);
			_effectRingInstance.SetCha(cha,this);
		}
	}
}
