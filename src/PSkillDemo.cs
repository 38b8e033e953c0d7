using UnityEngine;

public class PSkillDemo : MonoBehaviour 
{
	public ABasePlayerSkill pskill;

	// Update is called once per frame
	void Update () 
	{
		// Each left click moves the skill point to the clicked world position, then triggers the
		// skill.
		if (Input.GetMouseButtonDown (0)) 
		{
			pskill.skillPoint =  Camera.main.ScreenToWorldPoint (Input.mousePosition);
			pskill.Active();
		}
	}
}
