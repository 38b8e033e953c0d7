/*
 * Holds the tutorial skill buttons and the one currently selected. The currentPSkillBtt setter
 * moves the highlight and clears any hero selection, so a skill and a hero are never chosen
 * together. Update does the reverse: when a hero becomes selected, it drops the skill selection.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleIntroPSkillList : MonoBehaviour {
	BattleIntroPSkillBtt _currentPSkillBtt;
	public BattleIntroPSkillBtt[] skillBtts = new BattleIntroPSkillBtt[ 3 ];
	public RectTransform bgRt;
	public float xAddition;
	public float xWidth;
	
	public BattleIntroPSkillBtt currentPSkillBtt{
		get{ return _currentPSkillBtt;}
		set{
			// The old button loses its highlight before the new one is stored; assigning null just
			// clears it.
			if( _currentPSkillBtt != null ){
				_currentPSkillBtt.CancelSelect();
			}
			_currentPSkillBtt = value;
			if( _currentPSkillBtt != null ){
				_currentPSkillBtt.Select();
			}
			if( HeroController.instance != null && HeroController.instance.currentHero != null ){
				HeroController.instance.UnSelectHero();
			}
		}
	}
	
	/// <summary>
	/// Fills the buttons in order. Skills past the button count are ignored, and buttons past the
	/// skill count are hidden.
	/// </summary>
	public void Render( List<ABasePlayerSkill> pSkills ){
		int validCount = 0;
		for( int i=0; i<skillBtts.Length; ++i ){
			skillBtts[i].skillList = this;
			if( i < pSkills.Count ){
				skillBtts[i].SetPSkill( pSkills[i] );
				if( pSkills[i]!=null ){
					++validCount;
				}
			}else{
				skillBtts[i].SetPSkill( null );
			}
		}
		if( validCount==0 ){
			bgRt.gameObject.SetActive( false );
		}else{
			bgRt.gameObject.SetActive( true );
			Vector2 size = bgRt.sizeDelta;
			// Width grows with the number of non-null skills: with xAddition 20 and xWidth 80, two
			// skills give 180. With none, the background is hidden instead.
			size.x = xAddition + validCount*xWidth;
			bgRt.sizeDelta = size;
		}
	}
	

	void Update(){
		if( currentPSkillBtt != null && HeroController.instance != null && HeroController.instance.currentHero != null ){
			currentPSkillBtt.CancelSelect();
			// Writes the field directly rather than the setter, so this does not call UnSelectHero
			// on the hero just selected.
			_currentPSkillBtt = null;
		}
	}
}
