/*
 * Tutorial-battle UI pieces: a bag button that toggles an item panel through an Animator bool, a
 * tip that hides itself once the bag is active, and a hero bar whose buttons mirror each hero's
 * icon, skills and HP. BattleIntroHeroList.Render gives each button a hero (or null) and a
 * back-reference to the list, which is only assigned there. Each button's Update then polls
 * HeroController to light the button of the controlled hero. Selection goes through the list's
 * currentHeroBtt setter, which unlights the old button, lights the new one and tells
 * HeroController which hero to select.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
#region  战斗中教学用到的交互逻辑
public class BattleIntroBagBtt : MonoBehaviour,IPointerClickHandler {
	public SoundData openSound;
	public SoundData closeSound;
	public UIBagItemPanel itemBag;
	/// <summary>
	/// Cached in Awake; the object needs an Animator with a bool parameter named by aniParam.
	/// </summary>
	Animator _ani;
	public string aniParam = "selected";
	
	void Awake() {
		_ani = GetComponent<Animator>();
	}
	
	#region IPointerClickHandler implementation
	
	public void OnPointerClick(PointerEventData eventData)
	{
		// The animator bool is the record of whether the bag is open; each click switches to the
		// opposite state.
		bool isShow = _ani.GetBool(aniParam);
		//判断逻辑，不设置成true/false.
		if(isShow){
			ShowBag(false);
			itemBag.Hide();
		}else{
			ShowBag(true);
			itemBag.Show();
		}
	}
	#endregion
	
	/// <summary>
	/// Sets the animator bool and the panel's visibility together, so other code can force a state
	/// without a click.
	/// </summary>
	public void ShowBag(bool show){
		if(show){
			_ani.SetBool(aniParam,true);
			itemBag.Show();
		}else{
			_ani.SetBool(aniParam,false);
			itemBag.Hide();
		}
	}
}
/// <summary>
/// Polls each frame and deactivates its own object once bag is active in the hierarchy; since that
/// stops its own Update, the tip stays hidden even after the bag closes.
/// </summary>
public class BattleIntroBagTip : MonoBehaviour {
	public GameObject bag;
	// Update is called once per frame
	void Update () {
		if(bag.activeInHierarchy){
			gameObject.SetActive(false);
		}
	}
}
public class BattleIntroHeroBtt:MonoBehaviour,IPointerClickHandler {
	public SoundData clickSound;
	public Image icon;
	public GameObject lightBorder;
	private BaseCharactor _hero;
	public Color deadIconColor = Color.gray;
	
	[HideInInspector]
	public BattleIntroHeroList heroList;

	/// <summary>
	/// Filled in order with the hero's ACDChaSkill entries; slots beyond the number of such skills
	/// get null.
	/// </summary>
	public SUIBottomHeroSkillBtt[] heroSkillBtts = new SUIBottomHeroSkillBtt[3];
	
	public SUIBottomHeroHPBar hpBar;
	
	
	public BaseCharactor hero {
		get { return _hero; }
	}
	
	/// <summary>
	/// A null hero hides the button and clears every skill slot; otherwise the icon is tinted with
	/// deadIconColor when dead, skill slots are filled and the HP bar is bound.
	/// </summary>
	public void SetHero(BaseCharactor newHero){
		_hero = newHero;
		if(hero == null){
			this.gameObject.SetActive(false);
			for(int i=0;i<heroSkillBtts.Length;i++){
				heroSkillBtts[i].SetSkill(null,null);
			}
			
		}else{
			this.gameObject.SetActive(true);
			icon.sprite = hero.icon;
			if(hero.dead){
				icon.color = deadIconColor;
				
			}else{
				icon.color = Color.white;

			}
			
			// indx carries over between slots, so each slot takes the next ACDChaSkill after the
			// previous match; e.g. skills [A(ACD), null, B(other), C(ACD)] give slot 0 = A, slot 1
			// = C, slot 2 = null.
			int indx = 0;
			for(int j=0;j<heroSkillBtts.Length;j++){
				ACDChaSkill sk = null;
				for(;indx< _hero.skillManager.skills.Count;indx++){
					if(_hero.skillManager.skills[indx]!=null && _hero.skillManager.skills[indx] is ACDChaSkill){
						sk = (ACDChaSkill) _hero.skillManager.skills[indx];
						// The break skips the loop increment, so the index is advanced here past
						// the matched entry.
						indx++;
						break;
					}
				}
				heroSkillBtts[j].SetSkill(sk,_hero);
			}
			hpBar.SetHero(_hero);
		}
	}
	
	/// <summary>
	/// A dead hero's button is grayed, unlit and dropped as the current selection; a living hero's
	/// button becomes current while HeroController controls that hero.
	/// </summary>
	void Update(){
		if(hero !=null){
			if(hero.dead){
				icon.color = deadIconColor;
				CancelSelect();
				// Clearing through the setter also calls HeroController's SelectHero with null.
				if(heroList.currentHeroBtt == this){
					heroList.currentHeroBtt = null;
				}
			}else{
				icon.color = Color.white;
				if(HeroController.instance!=null &&
				   HeroController.instance.currentHero == hero)
				{
					// Assigning runs the list's setter, so while this hero stays controlled,
					// SelectHero is called with the same hero every frame.
					heroList.currentHeroBtt = this;
					Select();
				}else{
					CancelSelect();
				}
			}
		}
	}
	
	
	#region IPointerClickHandler implementation
	
	/// <summary>
	/// A click on an empty slot still plays the sound but selects nothing.
	/// </summary>
	public void OnPointerClick (PointerEventData eventData){
		if(hero!=null)
			heroList.currentHeroBtt = this;
		GlobalSoundManager.instance.PlaySound(clickSound);
	}
	#endregion
	public void Select(){
		lightBorder.SetActive(true);
	}
	public void CancelSelect(){
		lightBorder.SetActive(false);
	}
}
public class BattleIntroHeroList : MonoBehaviour {
	public BattleIntroHeroBtt[] heroBtts = new BattleIntroHeroBtt[3];
	private BattleIntroHeroBtt _currentHeroBtt;

	public RectTransform bgRt;
	public float xAddition;
	public float xWidth;
	
	/// <summary>
	/// Buttons past heros.Count get null and hide, and heroes past the number of buttons are left
	/// out; the background width is xAddition + count * xWidth, e.g. 20 + 2 * 100 = 220 for two
	/// heroes, and the background is hidden when there are none.
	/// </summary>
	public void Render(List<BaseCharactor> heros){
		int herosNum = 0;
		for(int i=0;i<heroBtts.Length;i++){
			heroBtts[i].heroList = this;
			if(i<heros.Count){
				heroBtts[i].SetHero(heros[i]);
				herosNum ++;
			}else{
				heroBtts[i].SetHero(null);
			}
		}
		if(herosNum == 0){
			bgRt.gameObject.SetActive(false);
		}else{
			bgRt.gameObject.SetActive(true);
			Vector2 v = bgRt.sizeDelta;
			v.x = xAddition + herosNum * xWidth;
			bgRt.sizeDelta = v;
		}
	}
	/// <summary>
	/// Only the first button showing knight is switched to nowHero; if no button shows knight,
	/// nothing changes.
	/// </summary>
	public void KnightDownHorse(BaseCharactor knight,BaseCharactor nowHero){
		for(int i=0;i<heroBtts.Length;i++){
			if(heroBtts[i].hero == knight){
				heroBtts[i].SetHero(nowHero);
				break;
			}
		}
	}
	public BattleIntroHeroBtt currentHeroBtt{
		get{
			return _currentHeroBtt;
		}
		// The old button is unlit before the new one is lit, so assigning the same button again
		// leaves it lit.
		set{ 
			if(_currentHeroBtt!=null){
				_currentHeroBtt.CancelSelect();
			}
			_currentHeroBtt = value;
			if(_currentHeroBtt!=null){
				_currentHeroBtt.Select();
				HeroController.instance.SelectHero(_currentHeroBtt.hero);
			}else{
				HeroController.instance.SelectHero(null);
			}
			
		}
	}
	
}

#endregion
