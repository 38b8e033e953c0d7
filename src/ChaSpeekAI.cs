/*
 * Makes a character occasionally say a hurt line when damaged: on each hit it checks that the
 * cooldown has passed, health is below the percentage threshold, and a random roll falls under the
 * chance, then shows a random line from getHurts.
 */
using UnityEngine;

/// <summary>
/// 
/// 角色AI
/// 被攻击时候说话
/// 
/// </summary>
public class ChaSpeekAI : MonoBehaviour 
{
	[Tooltip("当HP百分比低于多少时才会说话")]
	public float getHurtSpeekHpPercentMax = 50;
	[Tooltip("受伤说话的时间间隔")]
	public float getHurtSpeekInterval = 5;
	[Tooltip("当受到伤害时说话的机率")]
	[Range(0, 100)]
	public float getHurtSpeekChance;

	public ConversationContent[] getHurts;
	
	float _lastGetHurtSpeekTime;
	BaseCharactor _cha;
	
	void Start()
	{
		_cha = GetComponent<BaseCharactor>();
		_cha.AddOnGetHurtEvent(OnGetHurt);
	}
	
	void OnGetHurt(HurtData hd)
	{
		// Example: 40 of 100 health gives 40, which passes a threshold of 50.
		if(_lastGetHurtSpeekTime + getHurtSpeekInterval < Time.time 
		   && _cha.property.currentHealth / _cha.property.maxHealth * 100 < getHurtSpeekHpPercentMax 
		   && Random.Range(0f, 100f) < getHurtSpeekChance)
		{
			ConversationContent conver = getHurts[Random.Range(0, getHurts.Length)];
			ConversationUtil.instance.ShowConversation(_cha, conver.content, conver.showTime);
			_lastGetHurtSpeekTime = Time.time;
		}
	}
	
}
