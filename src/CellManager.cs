/*
 * Start gathers every object tagged "Cell" into a static array, and the static queries read that
 * array. GetCell returns the first cell whose bounding volume holds a point. PerformPrimaryCulling
 * hides all cells, then shows that one. Project2DPosition casts a ray from the main camera through
 * a point down to a given height. These queries depend on Start having run first.
 */
using UnityEngine;

public class CellManager : MonoBehaviour {
	
	public static Cell[] cells;
	
	static Camera currentCam;
	static Transform currentCamTransform;
	
	// Use this for initialization
	void Start () {
		GameObject[] camCells = GameObject.FindGameObjectsWithTag("Cell");
		cells = new Cell[camCells.Length];
		
		for(int i=0;i<cells.Length;i++){
			cells[i] = camCells[i].GetComponent<Cell>();
		}
		
		currentCam = Camera.main;
		
		if(currentCam != null){
			currentCamTransform = currentCam.transform;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public static Vector3 Project2DPosition(Vector3 position,float targetHeight){
		if(currentCam==null){
			return Vector2.zero;
		}
		
		Vector3 origin = currentCamTransform.position;
		Vector3 direction = (position-origin).normalized;
		// Scales the unit ray so its y reaches targetHeight: with the camera at y 10, a target of
		// 0 and direction.y -0.5, t is 20.
		float t = (targetHeight-currentCamTransform.position.y)/direction.y;
		
		return (currentCamTransform.position)+direction*t;
	}
	
	/// <summary>
	/// If bounding volumes overlap, the earliest cell in the array wins.
	/// </summary>
	public static Cell GetCell(Vector3 currPos){
		for(int i=0;i<cells.Length;i++){
			if(cells[i].boundingVolume.Contains(currPos)){
				return cells[i];
			}
		}
		
		return null;
	}
	
	public static void PerformPrimaryCulling(Vector3 currPos){
		for(int i=0;i<cells.Length;i++){
			cells[i].SetRenderers(false);
		}
		
		Cell currentCell = GetCell(currPos);
		if(currentCell!=null){
			currentCell.SetRenderers(true);
		}
	}
	
}
