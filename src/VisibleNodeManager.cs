using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// this class is only used to count the visible node.
/// </summary>
public class VisibleNodeManager : MonoBehaviour {
	/// <summary>
	/// A List contains the node.
	/// </summary>
	public List<VisibleNode> visibleNodeList = new List<VisibleNode>();
	#region line cast
	/// <summary>
	/// One slot is enough because any hit at all means the view is blocked.
	/// </summary>
	private RaycastHit2D[] _rh = new RaycastHit2D[1];
	private bool CanSee(Vector2 v1,Vector2 v2){
		// This reads MapGridFactory.instance, so a factory must have run Awake first.
		int count = Physics2D.LinecastNonAlloc(v1,v2,_rh,Syrivel.plugins.MapGridFactory.instance.noWalkableLayer);
		return count == 0;

	}
	#endregion
}
