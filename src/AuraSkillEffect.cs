/*
 * Draws the visual ring for an aura skill. SetCha parents it to the character at the chosen anchor
 * point. Update shows it only while the character is alive and the skill has a level, and destroys
 * it once the skill object is gone.
 */
using UnityEngine;

public class AuraSkillEffect : MonoBehaviour {

	public GameObject effectRoot;

	public PositionType positionType;

	public string mianUILayer="Default";
	public SpriteRenderer[] spriteRenderers;
	public int[] mainUIOrdersInLayer;

	private BaseCharactor _cha;
	private AuraSkill _skill;

	void Awake () {
		// Stays hidden until Update confirms the owner is alive and the skill has a level.
		effectRoot.SetActive(false);
	}
	
	public void SetCha(BaseCharactor cha,AuraSkill skill){
		_cha=cha;
		_skill=skill;

		var pos=_cha.transform.position;
		if(positionType==PositionType.Middle){
			pos=_cha.middlePoint.position;
		}else if(positionType==PositionType.Top){
			pos=_cha.headPoint.position;
		}

		this.transform.SetParent(_cha.transform);
		this.transform.position=pos;
		this.transform.localScale=Vector3.one;

		if(GameManager.inMainScene && !_cha.healthBar.isShow){
			//如果是在主菜单场景，需要修改渲染层
			SetLayer(mianUILayer,mainUIOrdersInLayer);
		}

	}

	void Update () {
		if(_skill!=null){
			if(_cha!=null && !_cha.dead && _skill.level>0){
				effectRoot.SetActive(true);

				if(GameManager.inMainScene && !_cha.healthBar.isShow){
					//如果是在主菜单场景，需要修改渲染层
					SetLayer(mianUILayer,mainUIOrdersInLayer);
				}
			}else{
				effectRoot.SetActive(false);
			}
		}else{
			Destroy(gameObject);
		}
	}

	void SetLayer(string layer,int[] ordersInLayer){
		for(int i=0;i<spriteRenderers.Length;i++){
			spriteRenderers[i].sortingLayerName=layer;
			// mainUIOrdersInLayer must have at least as many entries as spriteRenderers; they are
			// matched by index.
			spriteRenderers[i].sortingOrder=ordersInLayer[i];
		}
	}
}
