using UnityEngine;

// 轴转物品类
public abstract class AItemReel : OtherItem {
	/// <summary>
	/// Every reel reports IsSingle false; subclasses may override it again.
	/// </summary>
	public override bool IsSingle { get { return false; } }

	// 判断在地图中是否可用  在地图中 或者不在地图中
	public abstract bool CanUse();

	// 使用  根据类型的不同而不用
	public virtual void Use(){
	}
}
