/*
 * A rune that spawns avatarCount mirror copies of the first eligible hero entering its area, then
 * hides. CreateAvatar picks walkable offsets. DoActive shakes the hero and, if a birth effect is
 * set, hands the hero and positions to it through its properties. The second CreateAvatar builds
 * the copies from the hero's prefab with scaled damage and a Mirror component.
 */
using UnityEngine;
using System.Collections.Generic;
using Syrivel.plugins;

public class AvatarRune : AbstractRune {

	[Tooltip("继承主身的攻击力百分比")]
	public float attackPowerPercent=50;
	[Tooltip("受到伤害百分比")]
	public float getHurtPercent=200;
	[Tooltip("分身持续时间")]
	public float lifeTime=20;
	[Tooltip("分身个数")]
	public int avatarCount=2;
	[Tooltip("分身随机位置离主身X与Y轴最小值")]
	public float minDis=0.3f;
	[Tooltip("分身随机位置离主身X与Y轴最大值")]
	public float maxDis=0.5f;
	public Color avatarColor=Color.black;
	public NormalEffect birthEffectPre;
	public NormalEffect fadeOutEffecPre;

	private BaseCharactor temp;

	void Update () {
		if(_isActive){
			for(int i=0;i<GameScriptManager.instance.allChasList.Count;i++){
				temp=GameScriptManager.instance.allChasList[i];
				// Skips characters flagged iSMirroring and non-heroes; only the first match in
				// list order triggers the rune.
				if(CharactorUtil.IsValid(temp) && CamIsRight(temp)
							&& InSizeArea(temp.transform.position) && !temp.iSMirroring
							&& temp.hero){
					CreateAvatar(temp);
					Hide();
					break;
				}
			}//end for
		}
	}

	private void CreateAvatar(BaseCharactor cha){
		//随机的位置
		int symbolX=Random.Range(0,2);
		if(symbolX==0){
			symbolX=-1;
		}
		int symbolY=Random.Range(0,2);
		if(symbolY==0){
			symbolY=-1;
		}

		Vector2[] poses=new Vector2[this.avatarCount];
		for(int i=0;i<poses.Length;i++){
			float disX=Random.Range(minDis,maxDis);
			float disY=Random.Range(minDis,maxDis);

			// Offsets on each axis lie in [minDis,maxDis]. If the point is walkable, symbolX flips
			// so the next avatar lands on the other y side: signs (1,1) give (+dx,+dy), then
			// (+dx,-dy).
			Vector2 pos=new Vector2(disX*symbolY,symbolX*disY)+(Vector2)cha.transform.position;

			GridNode node=MapGridFactory.instance.GetNode(pos);
			if(node!=null && node.walkable){
				symbolX*=-1;
			}else{
				// The fallbacks try the y-flipped, then the x-flipped, then the both-flipped
				// point; if none is walkable, the last one is kept anyway.
				pos=new Vector2(disX*symbolY,-symbolX*disY)+(Vector2)cha.transform.position;
				node=MapGridFactory.instance.GetNode(pos);
				if(node==null || !node.walkable){
					//不行就去镜象
					pos=new Vector2(-disX*symbolY,symbolX*disY)+(Vector2)cha.transform.position;
					node=MapGridFactory.instance.GetNode(pos);
					if(node!=null && node.walkable){
						symbolY*=-1;
						symbolX*=-1;
					}else{
						pos=new Vector2(-disX*symbolY,-symbolX*disY)+(Vector2)cha.transform.position;
						node=MapGridFactory.instance.GetNode(pos);
						if(node!=null && node.walkable){
							symbolY*=-1;
						}
					}
				}
			}

			poses[i]=pos;

		}//end for
		DoActive(cha,poses);
	}

	private void DoActive(BaseCharactor cha,Vector2[] poses){
		cha.Shake(0.2f);

		if(birthEffectPre!=null){
			var effect=Instantiate<NormalEffect>(birthEffectPre);
			
			Vector3 pos=cha.transform.position;
			// Depth follows y, as in rune creation.
			pos.z=pos.y;
			
			if(effect.posType==EffectPosType.Middle){
				pos+=new Vector3(0,cha.middlePoint.transform.localPosition.y);
			}else if(effect.posType==EffectPosType.Top){
				pos+=new Vector3(0,cha.headPoint.transform.localPosition.y);
			}
			effect.transform.position=pos;
			
			// The hero and positions travel with the effect and are read back in
			// OnFinishBirthEffect.
			effect.properties.Add("cha",cha);
			effect.properties.Add("poses",poses);
			effect.SetOnFinishEvent(OnFinishBirthEffect);


			//由于分身会复制出出生效果，所以避免二次出现该效果，将本次设为自动销毁状态
			if(effect.aniEvent!=null){
				effect.aniEvent.autoDestrory=true;
			}

			effect.Active();
		}else{
			CreateAvatar(cha,poses);
		}
	}

	private void CreateAvatar(BaseCharactor cha,Vector2[] poses){
		HeroEntity entity=new HeroEntity(cha);

		HeroResourceManager.LoadAll();
		
		BaseCharactor hero=HeroResourceManager.GetHero(cha.charactorName);
		// The hero prefab is looked up by charactorName; without one, no avatar is created.
		if(hero!=null){
			for(int i=0;i<poses.Length;i++){
				BaseCharactor avatar=Instantiate<BaseCharactor>(hero);
				avatar.knightName=cha.knightName;
				avatar.mirrorOwner=cha;
				avatar.forbidControl=true;
				avatar.transform.position=cha.transform.position;
				//初始化基本血量数据
				avatar.InitHero(entity,cha.camp);
				//设置分身颜色
				avatar.bodyRoot.defualtColor=avatarColor;
				//设置分身伤害属性
				avatar.property.attackPowerMul=attackPowerPercent/100;
				// The defaults give 50/100=0.5 of the attack power and 200/100=2 times the damage
				// taken.
				avatar.property.getHurtMul=getHurtPercent/100;
				
				
				
				Mirror mir=avatar.gameObject.AddComponent<Mirror>();
				mir.lifeTime=lifeTime;
				mir.fadeoutEffectPre=fadeOutEffecPre;
				
				List<SpriteRenderer> renders=GlobalUtil.GetCanSwitchSpriteRendersFromChildren(avatar.bodyRoot.transform);
				GlobalUtil.ChangeColorIgnorAlpha(renders,avatarColor);
				
				mir.Birth(poses[i]);
				
			}//end for i
		}else{
			Debug.Log("英雄预制未找到");
		}
	}

	//出生效果播放完毕
	private void OnFinishBirthEffect(NormalEffect normalEffect){
		BaseCharactor cha=(BaseCharactor)normalEffect.properties["cha"];
		Vector2[] poses=(Vector2[])normalEffect.properties["poses"];
		
		CreateAvatar(cha,poses);

	}
}
