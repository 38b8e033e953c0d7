/*
 * Spawns tinted, weakened copies of the owning character, one per given position, each run by a
 * Mirror component with its own lifetime. Active plays a sound and a shake. It then either spawns
 * an optional birth effect, whose finish callback does the spawning, or spawns the copies at once.
 * The character and positions are carried through the birth effect's properties dictionary so that
 * the callback can read them back.
 */
using UnityEngine;
using System.Collections.Generic;

public class AvatarEffectBehavior : AbstractChaEffectBehavior {
	public SoundData birthSound;
	public SoundData fadeOutSound;

	//属性的变化
	public Color avatarColor = UnityEngine.Color.black;
	/// <summary>
	/// A percent value: CreateAvatar divides it by 100, so 60 becomes an attackPowerMul of 0.6.
	/// </summary>
	public float attackPowerPercent = 60;//本来角色60%战斗力 设置为0.6
	/// <summary>
	/// A percent value: CreateAvatar divides it by 100, so 200 becomes a getHurtMul of 2.0.
	/// </summary>
	public float getHurtPercent = 200;//造成两到伤害

	//消失的特效
	public NormalEffect birthEffectPre;
	public NormalEffect fadeOutEffecPre;

	public float lifeTime = 15.0f;

	public void Active(Vector2[] poses)
	{
		GlobalSoundManager.instance.PlaySound(this.birthSound);
		cha.Shake(0.2f);
		if(this.birthEffectPre!=null)
		{
			NormalEffect effect = GameObject.Instantiate(this.birthEffectPre);
			Vector3 pos = cha.transform.position;
			// z takes the base y before the height offset, so the offset below moves only y.
			pos.z = pos.y;
			if(effect.posType==EffectPosType.Middle)
			{
				pos+=new Vector3(0,this.cha.middlePoint.transform.localPosition.y);
			}
			else if(effect.posType==EffectPosType.Top)
			{
				pos+=new Vector3(0,this.cha.headPoint.transform.localPosition.y);
			}
			effect.transform.position = pos;
			effect.properties.Add("cha",this.cha);
			effect.properties.Add("poses",poses);
			// The copies are created only from this callback, so if the birth effect never
			// finishes, no copies appear.
			effect.SetOnFinishEvent(OnFinishBirthEffect);
			if(effect.aniEvent!=null)
			{
				effect.aniEvent.autoDestrory = true;
			}
			effect.Active();
		}
		else
		{
			this.CreateAvatar(this.cha,poses);
		}
	}

	private void OnFinishBirthEffect(NormalEffect normalEffect)
    {
		BaseCharactor cha = (BaseCharactor)normalEffect.properties["cha"];
		Vector2[] poses = (Vector2[])normalEffect.properties["poses"];
		this.CreateAvatar(cha,poses);
	}

	private void CreateAvatar(BaseCharactor cha,Vector2[] poses)
	{
		// A single HeroEntity is shared by every copy spawned in this call.
		HeroEntity entity = new HeroEntity(cha);
		HeroResourceManager.LoadAll();
		BaseCharactor pre = HeroResourceManager.GetHero(cha.charactorName);

		for(int i=0;i<poses.Length;i++)
		{
			// Each copy starts at the owner's position, and Mirror.Birth is then given that copy's
			// target position.
			BaseCharactor headCha = GameObject.Instantiate(pre);

			headCha.mirrorOwner = cha;
			headCha.camp = cha.camp;
			headCha.forbidControl = true;

			headCha.transform.position = cha.transform.position;
			headCha.InitHero(entity,cha.camp);
			headCha.bodyRoot.defualtColor = this.avatarColor;

			headCha.property.attackPowerMul = this.attackPowerPercent/100.0f;
			headCha.property.getHurtMul = this.getHurtPercent/100.0f;

			Mirror headElem = headCha.gameObject.AddComponent<Mirror>();
			headElem.fadeOutSound = this.fadeOutSound;
			headElem.lifeTime = this.lifeTime;
			headElem.fadeoutEffectPre = this.fadeOutEffecPre;
			headElem.fadeOutSound = this.fadeOutSound;
			// The sprites are recoloured directly, in addition to setting defualtColor, and
			// ChangeColorIgnorAlpha keeps each sprite's alpha.
			List<SpriteRenderer> sprites = GlobalUtil.GetCanSwitchSpriteRendersFromChildren(headCha.bodyRoot.transform);
			GlobalUtil.ChangeColorIgnorAlpha(sprites,this.avatarColor);
			headElem.Birth(poses[i]);
		}
	}
}
