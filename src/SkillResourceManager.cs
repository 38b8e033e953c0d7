/*
 * Static cache of skill prefabs from Resources/Skills keyed by name. The first access loads every
 * prefab in the folder once under its skillName; GetSkill serves from the cache and on a miss
 * tries a single load by path, caching it under the requested name.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillResourceManager : MonoBehaviour {
	static Dictionary<string,ABaseSkill> _loadedSkills = new Dictionary<string, ABaseSkill>();
	static bool loadedAll = false;
	public static Dictionary<string,ABaseSkill>allSkills{ 
		get{
			LoadAll();
			return _loadedSkills;
		}
	}

	public static ABaseSkill GetSkill(string skillName){
		LoadAll();
		ABaseSkill skill = null;
		if(_loadedSkills.ContainsKey(skillName)){
			skill = _loadedSkills[skillName];
		}else{
			// Misses are not cached, so an unknown name is loaded again on each call and returns
			// null.
			GameObject skillObj = Resources.Load("Skills/"+skillName) as GameObject;
			if(skillObj!=null){
				skill = skillObj.GetComponent<ABaseSkill>();
				_loadedSkills.Add(skillName,skill); 
			}
		}
		return skill;
	}
	public static void LoadAll(){
		if(loadedAll)	return;
		// Set before loading so repeat calls return at once, even if loading throws.
		loadedAll = true;
		UnityEngine.Object[] gbs = Resources.LoadAll("Skills");
		// Every asset in the folder must be a GameObject with an ABaseSkill; the first prefab with
		// a given skillName wins.
		foreach(GameObject g in gbs){
			ABaseSkill sk = g.GetComponent<ABaseSkill>();
			if(!_loadedSkills.ContainsKey(sk.skillName)){
				_loadedSkills.Add(sk.skillName,sk);
			}
		}
	}

}
