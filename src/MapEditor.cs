/*
 * Right-clicking places the chosen tree prefab in a width by height grid centred on the world
 * origin, replacing any object already in that cell. The grid is drawn as wire-cube gizmos.
 */
using UnityEngine;

public class MapEditor : MonoBehaviour
{
	public int width;
	public int height;
	public float cellSize = 1;

	public int treeIndex;
	public GameObject[] trees;

	private GameObject[,] mapObjs;
	private void Awake ()
	{
		// The array size is fixed in Awake; changing width or height later does not resize it.
		mapObjs = new GameObject[width,height];
	}

	private void Update ()
	{
		if(Input.GetMouseButtonDown(1))
		{
			CreateTree();
		}
	}


	private void CreateTree()
	{
		treeIndex = treeIndex < 0 ? 0 : treeIndex;
		treeIndex = treeIndex > trees.Length -1 ? trees.Length-1 : treeIndex;
		GameObject tree = trees[treeIndex];

		Vector3 worldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		// World to cell: with width 10 and cellSize 1, x = -5 gives cell 0 and x = 4.9 gives cell
		// 9.
		int gX = (int)((worldPos.x+width/2*cellSize)/cellSize);
		int gY = (int)((worldPos.y+height/2*cellSize)/cellSize);

		if(gX < 0 || gX >= width || gY < 0 || gY >= height)
			return;

		if(mapObjs[gX,gY] != null)
			Destroy(mapObjs[gX,gY]);

		// A null prefab entry clears the cell without placing anything.
		if(tree != null)
		{
			// Cell centre: -width/2 is integer division, so for width 5 the columns run from -1.5
			// to 2.5 times cellSize.
			worldPos.x = (-width/2+0.5f+gX)*cellSize;
			worldPos.y = (-height/2+0.5f+gY)*cellSize;
			worldPos.z = worldPos.y;
			GameObject go = Instantiate(tree) as GameObject;
			go.transform.position = worldPos;
			mapObjs[gX,gY] = go;
		}
	}

	private void OnDrawGizmos ()
	{
		Gizmos.color = Color.white;
		for (int i = 0; i < width; i++) {
			for (int j = 0; j < height; j++) {
				Vector3 worldPos = new Vector3((-width/2+0.5f+i)*cellSize,(-height/2+0.5f+j)*cellSize,0);
				Gizmos.DrawWireCube(worldPos, Vector3.one * cellSize);
			}
		}
	}
}
