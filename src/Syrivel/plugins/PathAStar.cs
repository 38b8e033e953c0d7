/*
 * Finds a shortest path synchronously with A* on a MapGrid from its startNode to its endNode,
 * stepping to up to eight neighbours at cost 1 or √2 times the target node's costMultiplier.
 * FindPath clears the lists and seeds the start node's scores, Search expands the lowest-f open
 * node until it reaches the end or the open list empties, and BuildPath follows parent links back
 * to fill path. Scores and parents are written onto the grid's own nodes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Syrivel.plugins
{
	public class PathAStar
	{
		private List<GridNode> _openList;
		private List<GridNode> _closedList;
		
		private MapGrid _grid;
		private GridNode _startNode;
		private GridNode _endNode;
		
		private float _straightCost = 1.0f;
		private float _diagCost = Mathf.Sqrt(2);
		
		private List<GridNode> _path;
		
		public PathAStar()
		{
			_openList = new List<GridNode>();
			_closedList = new List<GridNode>();
			_path = new List<GridNode>();
		}
		
		public bool FindPath(MapGrid grid)
		{
			_grid = grid;
			
			_openList.Clear();
			_closedList.Clear();
			_path.Clear();
			
			_startNode = _grid.startNode;
			_endNode = _grid.endNode;
			
			_startNode.g = 0;
			_startNode.h = Heuristic(_startNode);
			_startNode.f = _startNode.g + _startNode.h;

			return Search();
		}
		
		public bool Search()
		{
			if(!_endNode.walkable){//不能走
				return false;
			}
			
			GridNode node = _startNode;
			GridNode testNode = null;
			
			while(node != _endNode)
			{
				int startX = Mathf.Max(0,node.x - 1);
				int endX = Mathf.Min(_grid.numCols - 1,node.x + 1);
				int startY = Mathf.Max(0,node.y - 1);
				int endY = Mathf.Min(_grid.numRows - 1, node.y + 1);
				
				for(int i = startX;i<=endX;i++)
				{
					for(int j = startY;j<=endY;j++)
					{
						testNode = _grid.GetNode(i,j);
						
						// A diagonal step needs both orthogonal cells walkable, e.g. (2,2) to
						// (3,3) needs (2,3) and (3,2), so paths never cut corners.
						if(testNode == node || !(testNode.walkable) || !_grid.GetNode(node.x,testNode.y).walkable || !_grid.GetNode(testNode.x,node.y).walkable)
						{
							continue;
						}
						
						float cost = _straightCost;
						
						if(node.x != testNode.x && node.y!=testNode.y)
						{
							cost = _diagCost;
						}
				
						// E.g. g 1, diagonal, multiplier 2: 1 + 1.414×2 ≈ 3.83.
						float g = node.g + cost * testNode.costMultiplier;
						float h;
						float f;
						
						// Known nodes keep their h and are only rewritten when the new f is lower;
						// closed nodes are updated but not reopened.
						if (_openList.Contains(testNode) || _closedList.Contains(testNode))
						{
							h = testNode.h;//check for a lower F value
							f = g + h;
							if (testNode.f > f)
							{
								//give the current node a lower F value
								testNode.f = f;
								testNode.g = g;
								testNode.parent = node;
							}
						}
						else
						{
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
				
				// No open node left means the end is unreachable; path stays empty.
				if(_openList.Count == 0)
				{
					return false;
				}
				
				node = _openList[0];
				for(int i = 1;i<_openList.Count;i++)
				{
					// Strict less-than keeps the earliest of equal f values.
					if(_openList[i].f < node.f)
					{
						node = _openList[i];
					}
				}
				
			}
			
			BuildPath();
			return true;

		}
		
		private void BuildPath()
		{
			GridNode node = _endNode;
			_path.Add(node);
			while(node != _startNode) 
			{
				// Relies on every parent link leading back to _startNode.
				node = node.parent;
				_path.Insert( 0, node );
			}
		}
		
		private float Heuristic(GridNode node)
		{
			return Diagonal(node);
		}

		private float Diagonal(GridNode node)
		{
			float dx = Mathf.Abs(node.x - _endNode.x);
			float dy = Mathf.Abs(node.y - _endNode.y);
			float diag = Mathf.Min(dx,dy);
			float straight = dx + dy;

			// E.g. dx 3, dy 1: 1.414×1 + 1×(4−2) ≈ 3.41.
			return _diagCost * diag + _straightCost * (straight - 2 * diag);
		}
		
		public List<GridNode> path
		{
			get
			{
				return _path;
			}
		}

	}
}
