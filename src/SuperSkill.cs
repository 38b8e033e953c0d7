using UnityEngine;

/// <summary>
/// 超级技能基类
/// </summary>
public abstract class SuperSkill : GameVedioBehaviour {	
	
	#region 基础属性
	/// <summary>
	/// 技能名称，反射调用的方法名
	/// </summary>
	[AutoName]
	public string skillName;
	/// <summary>
	/// 反射调起方法前使用，此处填写执行该方法的类名
	/// </summary>
	public string alias;
	/// <summary>
	/// 技能图标
	/// </summary>
	public Sprite icon;
	
	/// <summary>
	/// 技能等级以1开始
	/// </summary>
	public int level;
	/// <summary>
	/// 当前等级的功能描述
	/// </summary>
	[TextArea]
	public string currentLevelDes;
	/// <summary>
	/// 升级后的功能描述
	/// </summary>
	[TextArea]
	public string nextLevelDes;
	/// <summary>
	/// 该技能整体描述
	/// </summary>
	[TextArea]
	public string description;
	#endregion	
	
	/// <summary>
	/// 获取技能数据列表中最大的级数
	/// </summary>
	/// <returns>一般情况下数据列表里面有多少个元素就有多少级</returns>
	public abstract int GetMaxLevel();
	
	/// <summary>
	/// 根据级别获取技能数据
	/// </summary>
	/// <returns>数据，要根据不同技能类型去转换</returns>
	/// <param name="level">Level.</param>
	public abstract object GetLevelData(int level);
	
	/// <summary>
	/// The level is capped at GetMaxLevel, so extra calls at max do nothing.
	/// </summary>
	public virtual void UpLevel(){
		if(level < GetMaxLevel()){
			level++;
		}
	}
	
	public virtual void RemoveSelf(){
		GameObject.Destroy(this.gameObject);
	}
}

[System.Serializable]
/// <summary>
/// 数值类技能数据类
/// </summary>
public class ValueLevelData: BaseLevelData{
	
	/// <summary>
	/// 数值
	/// </summary>
	public float value;
}
