using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// use it in the MonoBehaviour to find a way
/// </summary>
public class MonoAstar : MonoBehaviour {
	#region private fields

	/// <summary>
	/// open list
	/// </summary>
	private List<Syrivel.plugins.GridNode> _openList;
	
	/// <summary>
	/// closed list
	/// </summary>
	private List<Syrivel.plugins.GridNode> _closedList;
	
	/// <summary>
	/// the grid which create by the factory
	/// A instance is MapGridFactory
	/// </summary>
	private Syrivel.plugins.MapGrid _grid;
	
	/// <summary>
	/// start node
	/// </summary>
	private Syrivel.plugins.GridNode _startNode;
	
	/// <summary>
	/// the end node
	/// </summary>
	private Syrivel.plugins.GridNode _endNode;
	private float _straightCost = 1.0f;
	private float _diagCost = Mathf.Sqrt(2);
	
	/// <summary>
	/// the final way to the end node
	/// </summary>
	private List<Syrivel.plugins.GridNode> _path;
	
	#endregion
	
	/// <summary>
	/// When more than this many nodes have been expanded since the last pause, the search waits for
	/// the end of the frame before expanding more.
	/// </summary>
	private int maxSerchCount = 50;//每帧 查找的节点上限 超过此限制等下一帧再计算

	// Use this for initialization
	void Awake () {
		_openList = new List<Syrivel.plugins.GridNode>();
		_closedList = new List<Syrivel.plugins.GridNode>();
		_path = new List<Syrivel.plugins.GridNode>();
	}

	/// <summary>
	/// 在grid类型的地图上寻路
	/// </summary>
	/// <param name="grid">Grid.</param>
	/// <param name="OnFinishFind">无论是否能够到达指定的点，都在完成后执行该回调（参数 : 是否应对完成寻路）</param>
	public void FindPath(Syrivel.plugins.MapGrid grid,System.Action<bool> OnFinishFind){
		_grid = grid;
		
		_openList.Clear();
		_closedList.Clear();
		_path.Clear();
		
		_startNode = _grid.startNode;
		_endNode = _grid.endNode;
		
		// The start costs are seeded before the end node is checked, so they are set even when the
		// search is refused.
		_startNode.g = 0;
		_startNode.h = Heuristic(_startNode);
		_startNode.f = _startNode.g + _startNode.h;
		 
		if(!_endNode.walkable){//不能走
			// The earlier search is stopped first because every search shares the same open and
			// closed lists.
			StopCoroutine("SearchIEnumerator");
			OnFinishFind(false);
			return;
		}

		// Stopping by name only reaches coroutines that were started by name, as on the next line.
		StopCoroutine("SearchIEnumerator");
		StartCoroutine("SearchIEnumerator",OnFinishFind);

	}

	/// <summary>
	/// 节流寻路
	/// </summary>
	/// <returns>The I enumerator.</returns>
	/// <param name="OnFinishFind">On finish find.</param>
	IEnumerator SearchIEnumerator(System.Action<bool> OnFinishFind){
		// Because of this first wait, OnFinishFind is never called from inside FindPath when the
		// end node is walkable.
		yield return new WaitForSeconds(0f);
		
		Syrivel.plugins.GridNode node = _startNode;
		Syrivel.plugins.GridNode testNode = null;
		
		int searchCount = 0;//查找次数
		int newSearchCount = 0;//一轮的查找次数
		
		bool result = true;//是否寻路成功
		
		while(node != _endNode)
		{
			if(newSearchCount > maxSerchCount){//本轮查找达到极限
				// Subtracting keeps the expansion that crossed the limit in the count, so the
				// first batch expands 51 nodes and each later batch expands 50.
				newSearchCount -= maxSerchCount;
				yield return new WaitForEndOfFrame();//等下一帧
			}
			
			searchCount ++;
			newSearchCount ++;
			
			int startX = Mathf.Max(0,node.x - 1);
			int endX = Mathf.Min(_grid.numCols - 1,node.x + 1);
			int startY = Mathf.Max(0,node.y - 1);
			int endY = Mathf.Min(_grid.numRows - 1, node.y + 1);
			
			for(int i = startX;i<=endX;i++){
				for(int j = startY;j<=endY;j++){
					testNode = _grid.GetNode(i,j);
					
					// A diagonal step needs both orthogonal neighbours to be walkable, so a path
					// never cuts across a blocked corner.
					if(testNode == node || !(testNode.walkable) || !_grid.GetNode(node.x,testNode.y).walkable || !_grid.GetNode(testNode.x,node.y).walkable){
						continue;
					}
			
					float cost = _straightCost;
					
					if(node.x != testNode.x && node.y!=testNode.y){
						cost = _diagCost;
					}
			
					// The step cost is scaled by the node being entered, so a diagonal into a node
					// with multiplier 2 costs 2 * 1.414 = 2.83.
					float g = node.g + cost * testNode.costMultiplier;
					float h;
					float f;
			
					// A cheaper route only updates f, g and parent in place; the node is not added
					// to either list again.
					if (_openList.Contains(testNode) || _closedList.Contains(testNode)){
						// h is reused because the end node does not change during one search.
						h = testNode.h;//check for a lower F value
						f = g + h;
						if (testNode.f > f){
							//give the current node a lower F value
							testNode.f = f;
							testNode.g = g;
							testNode.parent = node;
						}
					}else{
						h = Heuristic(testNode);
						f = g + h;
						testNode.f = f;
						testNode.g = g;
						testNode.h = h;
						testNode.parent = node;
						_openList.Add(testNode);
					}
			
				}
			}

			_closedList.Add(node);
			_openList.Remove(node);
			
			// An empty open list means every reachable node was expanded without reaching the end.
			if(_openList.Count == 0){
				result = false;
				break;
			}
			
			// This is a linear scan for the lowest f, and on a tie the node added earliest wins.
			node = _openList[0];
			for(int i = 1;i<_openList.Count;i++){
				if(_openList[i].f < node.f){
					node = _openList[i];
				}
			}
			
		}


		
		if(result){
			BuildPath();
			OnFinishFind(true);
		}else{
			OnFinishFind(false);
		}
		yield break;
	}
	
	private List<Syrivel.plugins.GridNode> errorPath;

	/// <summary>
	/// after the search, build a result path
	/// </summary>
	private void BuildPath(){
		// Parent links are walked from the end back to the start, inserting at the front so the
		// path runs start to end; if the walk hits a repeat or a missing parent, it stops early.
		Syrivel.plugins.GridNode node = _endNode;
		_path.Add(node);
		List<Syrivel.plugins.GridNode> errorPath = new List<Syrivel.plugins.GridNode>();
		while(node != _startNode) 
		{
			if(!errorPath.Contains(node)){
				errorPath.Add(node);
			}else{
				break;
			}

			if(node == null){
				break;
			}
			
			if((node.parent == null))
			{
				break;
			}
			
			node = node.parent;
			_path.Insert( 0, node );
		}
	}
	
	/// <summary>
	/// A very Heuristic funtion to compute
	/// </summary>
	private float Heuristic(Syrivel.plugins.GridNode node){
		return Diagonal(node) * 1;
	}

	private float Diagonal(Syrivel.plugins.GridNode node){
		float dx = Mathf.Abs(node.x - _endNode.x);
		float dy = Mathf.Abs(node.y - _endNode.y);
		float diag = Mathf.Min(dx,dy);
		float straight = dx + dy;
 
		// This is the octile distance: with dx 5 and dy 2 it gives 1.414 * 2 + 1 * (7 - 4) = 5.83.
		return _diagCost * diag + _straightCost * (straight - 2 * diag);
	}
	
	/// <summary>
	/// The path is filled only before OnFinishFind(true) and is cleared by the next FindPath; if
	/// start equals end, it holds just that node.
	/// </summary>
	public List<Syrivel.plugins.GridNode> path{
		get{ return _path;}
	}
}
