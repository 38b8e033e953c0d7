/*
 * Draws a magenta gizmo line from this object to each non-null node in nearNodes, in edit mode
 * too.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Visible node.
/// </summary>
[ExecuteInEditMode]
public class VisibleNode : MonoBehaviour {
	public List<VisibleNode> nearNodes = new List<VisibleNode>();
	#region Gizmos method
	void OnDrawGizmos(){
		Gizmos.color = Color.magenta;
		for(int i=0;i<nearNodes.Count;i++){
			if(nearNodes[i] != null){
				Gizmos.DrawLine(transform.position,nearNodes[i].transform.position);
			}
		}
	}
	#endregion
}
