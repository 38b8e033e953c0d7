using UnityEngine;
using System.Collections;
using Syrivel.plugins;
using Syrivel.Utils;

namespace Syrivel.plugins {
	/// <summary>
	/// factory for the node.
	/// warning: the grid is O based.
	/// </summary>
	public class MapGridFactory : MonoBehaviour {
		/// <summary>
		/// how many cols you want to put in the game
		/// </summary>
		public int colNum;

		/// <summary>
		/// how many rows you want to put in the game
		/// </summary>
		public int rowNum;

		/// <summary>
		/// the angles of includedAngles with x-axis
		/// </summary>
		public float rotationAngles;

		/// <summary>
		/// if no angles, set true
		/// </summary>
		public bool noAngle;

		/// <summary>
		/// what layer you want the game not to through
		/// </summary>
		public LayerMask noWalkableLayer;

		/// <summary>
		/// what layer in snow in game
		/// </summary>
		public LayerMask snowLayer;

		/// <summary>
		/// what layer in desert in game
		/// </summary>
		public LayerMask desertLayer;

		/// <summary>
		/// the width and hieght of every node
		/// </summary>
		public Vector2 cellSize = new Vector2(1.0f, 1.0f);

		/// <summary>
		/// the angle between x-axis and y-axis
		/// </summary>
		public float includedAngles = 90.0f;

		/// <summary>
		/// the color of the map lines
		/// </summary>
		public Color32 lineColor = Color.green;

		/// <summary>
		/// the color of the no walkable map lines
		/// </summary>
		public Color32 noWalkColor = Color.red;

		/// <summary>
		/// the color of the snow map lines
		/// </summary>
		public Color32 snowColor = Color.white;

		/// <summary>
		/// the color of the desert map lines
		/// </summary>
		public Color32 desertColor = Color.yellow;

		/// <summary>
		/// the color of the charactor map lines
		/// </summary>
		public Color32 charactorColor = Color.magenta;

		/// <summary>
		/// refresh the grid
		/// </summary>
		public bool resetGrid = false;

		/// <summary>
		/// the MapGrid instance created by the MapGridFactory
		/// </summary>
		private MapGrid _grid;

		/// <summary>
		/// factory instance
		/// </summary>
		private static MapGridFactory _instance;
		/// <summary>
		/// This holds the most recent factory to run Awake.
		/// </summary>
		public static MapGridFactory instance{
			get{ 
				return _instance; 
			}
		}
		
		/// <summary>
		/// The grid is built before the instance is published, so instance.grid is already filled
		/// when other code reads it.
		/// </summary>
		void Awake(){
			ValidateMap();
			_instance = this;
		}
		
		
		void Start () {
			// The editor rebuild flag is cleared at start so OnDrawGizmos does not rebuild on
			// every draw during play.
			resetGrid = false;
		}
		
		/// <summary>
		/// part update the map
		/// </summary>
		/// <param name="leftBottom">Left bottom.</param>
		/// <param name="rightTop">Right top.</param>
		public void PartUpdateMap(Vector2 leftBottom,Vector2 rightTop){
			// GetNode returns null for a point left of or below the grid; a null corner falls back
			// to the full grid range.
			GridNode lbNode = GetNode(leftBottom);
			GridNode rtNode = GetNode(rightTop);
			
			int startx = 0;
			int endx = colNum;
			int starty = 0;
			int endy = rowNum;
			if(lbNode != null){
				startx = lbNode.x;
				starty = lbNode.y;
			}
			
			if(rtNode != null){
				// The +1 is needed because the loops below stop before the end value, so without
				// it the top-right node would be skipped.
				endx = rtNode.x + 1;
				endy = rtNode.y + 1;
			}
			
			Vector3 tempV = Vector3.zero;
			// Adding masks equals OR only while the three masks share no bits.
			LayerMask layerM = noWalkableLayer + snowLayer + desertLayer;
			
			for(int i=startx;i<endx;i++){
				for(int j=starty;j<endy;j++){
					GridNode node = _grid.GetNode(i,j);
					tempV = GetNodeCenter(i,j);
					node.center = tempV;
					
					// OverlapPoint returns a single collider, so where layers overlap at a point,
					// that collider alone decides the node.
					Collider2D c2d = Physics2D.OverlapPoint(tempV,layerM);
					if(c2d != null){
						// The equality checks below match only when each mask selects exactly one
						// layer.
						int layerV = 1<<c2d.gameObject.layer;
						if(layerV == noWalkableLayer.value){
							node.walkable = false;
							node.type = NodeType.None;
						}else{
							node.walkable = true;
							if(layerV == snowLayer.value){
								node.type = NodeType.Snow;
							}else if(layerV == desertLayer.value){
								node.type = NodeType.Desert;
							}
						}
					}else{
						// A miss resets the node here because the existing node may previously
						// have been blocked.
						node.walkable = true;
						node.type = NodeType.None;

					}
				}
			}
			
		}
		
		
		
		public void CoroutineValidateMap(){
			StopCoroutine("DoCoroutineValidateMap");
			StartCoroutine("DoCoroutineValidateMap");
		}
		
		IEnumerator DoCoroutineValidateMap(){
			// The grid is built into a new object and swapped in at the end, so grid never exposes
			// a half-filled map.
			MapGrid newGrids = new MapGrid(colNum,rowNum);
			Vector3 tempV = Vector3.zero;
			int totalCount = 0;
			LayerMask checkLayer = noWalkableLayer + snowLayer + desertLayer;
			for(int i=0;i<colNum;i++){
				for(int j=0;j<rowNum;j++){
					totalCount++;
					
					// The coroutine yields every 1000 nodes, so a 100 x 100 grid is spread over 10
					// frames.
					if(totalCount % 1000 == 0){
						yield return new WaitForEndOfFrame();
					}
					
					GridNode node = newGrids.GetNode(i,j);
					tempV = GetNodeCenter(i,j);
					node.center = tempV;
					Collider2D c2d = Physics2D.OverlapPoint(tempV,checkLayer);
					if(c2d != null){
						int layerValue = 1<<c2d.gameObject.layer;
						if(layerValue == noWalkableLayer.value){
							node.walkable = false;
							node.type = NodeType.None;
						}else{
							node.walkable = true;
							if(layerValue == snowLayer.value){
								node.type = NodeType.Snow;
							}else if(layerValue == desertLayer.value){
								node.type = NodeType.Desert;
							}
						}
					}
				}
			}
			_grid = newGrids;
		}
		
		/// <summary>
		/// Designed to validate the map which is in the editor.
		/// </summary>
		public void ValidateMap(){
			// A node that no collider covers keeps the defaults MapGrid gave it.
			_grid = new MapGrid(colNum,rowNum);
			
			Vector3 tempV = Vector3.zero;
			LayerMask checkLayer = noWalkableLayer + snowLayer + desertLayer;
			for(int i=0;i<colNum;i++){
				for(int j=0;j<rowNum;j++){
					GridNode node = _grid.GetNode(i,j);
					tempV = GetNodeCenter(i,j);
					node.center = tempV;
					
					Collider2D c2d = Physics2D.OverlapPoint(tempV,checkLayer);
					if(c2d != null){
						int layerValue = 1<<c2d.gameObject.layer;
						if(layerValue == noWalkableLayer.value){
							node.walkable = false;
							node.type = NodeType.None;
						}else{
							node.walkable = true;
							if(layerValue == snowLayer.value){
								node.type = NodeType.Snow;
							}else if(layerValue == desertLayer.value){
								node.type = NodeType.Desert;
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Calculate the grid node by sender's position
		/// </summary>
		public GridNode GetNode(Vector3 target){
			int idxX = 0;
			int idxY = 0;
			
			//找到最近横坐标值
			Vector3 vec = target - transform.position;
			float distY = 0f;
			float distX = 0f;
			
			if(!noAngle){
				// The rotation is undone first, then the skewed axes; at 90 degrees sin is 1 and
				// cos is about 0, so the result reduces to plain x and y.
				Quaternion q = Quaternion.Euler(0f,0f,-rotationAngles);
				vec = q * vec;
				
				float formatAngle = Mathf.Deg2Rad * includedAngles;
				distY = vec.y / Mathf.Sin(formatAngle);
				distX = vec.x - distY * Mathf.Cos(formatAngle);
				
			}else{
				distY = vec.y;
				distX = vec.x;
			}
			// Node centres sit at whole cells from the origin, so adding half a cell lets
			// truncation round to the nearest: with cell 1, x = 0.6 becomes 1.1, which is index 1.
			distY += 0.5f * cellSize.y;
			distX += 0.5f * cellSize.x;
			
			// The int cast truncates toward zero, so without this check -0.9 would land in cell 0.
			if(distX < 0 || distY < 0){
				return null;
			}
			
			idxX = (int)(distX / cellSize.x);
			idxY = (int)(distY / cellSize.y);
			
			return _grid.GetNode(idxX,idxY);
		}
		
		//得到网格的x坐标上的点（左下角为原点开始算，而不是看线条算）
		public Vector3 GetNodeCenter(float x,float y){
			Vector3 nodePos = Vector3.zero;
			nodePos.x = transform.position.x + x * cellSize.x;
			nodePos.y = transform.position.y + y * cellSize.y;
			nodePos = TranslateToGridPoint(nodePos);
			return nodePos;
		}

		void OnDrawGizmos(){
			// Ticking resetGrid in the inspector rebuilds the grid on every gizmo draw until it is
			// unticked.
			if(resetGrid){
				ValidateMap();
			}
			Gizmos.color = lineColor;
			//绘制竖线
			for(int i=0;i<=colNum;i++){
				// Lines are drawn at i - 0.5 because cell borders lie half a cell from the integer
				// centres.
				Vector3 ver1 = transform.position + new Vector3(((i-0.5f) * cellSize.x),-0.5f * cellSize.y,0);
				Vector3 ver2 = transform.position + new Vector3(((i-0.5f) * cellSize.x),cellSize.y * (rowNum - 0.5f),0);
				ver1 = TranslateToGridPoint(ver1);
				ver2 = TranslateToGridPoint(ver2);
				
				ver1.z = 0;
				ver2.z = 0;
				Gizmos.DrawLine(ver1,ver2);
			}
			
			
			//绘制横线		
			for(int j=0;j<=rowNum;j++){
				Vector3 cor1 = transform.position + new Vector3(-0.5f * cellSize.x,(j-0.5f)*cellSize.y,0);
				Vector3 cor2 = transform.position + new Vector3(cellSize.x * (colNum - 0.5f),(j-0.5f)*cellSize.y,0);
				cor1 = TranslateToGridPoint(cor1);
				cor2 = TranslateToGridPoint(cor2);
				
				cor1.z = 0;
				cor2.z = 0;
				Gizmos.DrawLine(cor1,cor2);
			}
			
			if(_grid != null){
				for(int i=0;i<colNum;i++){
					for(int j=0;j<rowNum;j++){
						bool doit = false;
						// Only the first match is outlined, in this order: blocked, occupied,
						// snow, desert.
						if(!_grid.GetNode(i,j).walkable){
							doit = true;
							Gizmos.color = noWalkColor;
						}else if(_grid.GetNode(i,j).chaCount > 0){
							doit = true;
							Gizmos.color = charactorColor;
						}else if(_grid.GetNode(i,j).type == NodeType.Snow){
							doit = true;
							Gizmos.color = snowColor;
						}else if(_grid.GetNode(i,j).type == NodeType.Desert){
							doit = true;
							Gizmos.color = desertColor;
						}
						
						if(doit){
							Vector3 a = GetNodeCenter((float)i-0.5f,j-0.5f);
							Vector3 b = GetNodeCenter((float)i+0.5f,j-0.5f);
							Vector3 c = GetNodeCenter((float)i-0.5f,j+0.5f);
							Vector3 d = GetNodeCenter((float)i+0.5f,j+0.5f);
							a.z = 0;
							b.z = 0;
							c.z = 0;
							d.z = 0;
							
							Gizmos.DrawLine(a,b);
							Gizmos.DrawLine(a,c);
							Gizmos.DrawLine(b,d);
							Gizmos.DrawLine(c,d);
						}
					}
				}
			}
			
		}
		
		/// <summary>
		/// This is the forward mapping of GetNode: it skews the y axis to includedAngles, then
		/// rotates by rotationAngles about the transform position.
		/// </summary>
		private Vector3 TranslateToGridPoint(Vector3 point){
			if(!noAngle){
				Vector3 temp = point - transform.position;
				Vector3 lPoint = Vector3.zero;
				float formatAngle = Mathf.Deg2Rad * includedAngles;
				lPoint.x = temp.y * Mathf.Cos(formatAngle)+temp.x;
				lPoint.y = temp.y * Mathf.Sin(formatAngle);
				lPoint.z = point.z; 
				temp = lPoint;
				Quaternion q = Quaternion.Euler(0f,0f,rotationAngles);
				temp = q * temp;
				temp += transform.position;
				
				return temp;
			}else{
				return point;
			}
			
		}
		
		public MapGrid grid{
			get{ return _grid;}
		}
	}
}
