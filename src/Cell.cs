/*
 * Holds a cell's wall corners, bounding volume and draw toggles. Start copies each corner's x and
 * z into position2D, and SetRenderers turns every child renderer on or off.
 */
using UnityEngine;

public class Cell : MonoBehaviour {
	
	[System.Serializable]
	public class Wall{
		public Transform vert;
		[System.NonSerialized]
		public Vector2 position2D = Vector2.zero;
		public bool isPortal = false;
		public Cell connectedCell;
	}
	
	//for all walls thankfully there's 4
	[System.Serializable]
	public class BoundingRect{
		public Transform vert1,vert2,vert3,vert4;
	}
	
	public Wall[] walls;
	
	public BoundingRect boundingRect;
	public Bounds boundingVolume;
	
	public bool drawWalls = true, drawSolidBoundingBox = true, drawWireBoundingBox = true;
	
	public static float wallHeight = 3.3f;
	
	void Start(){
		UpdateWalls();
	}
	
	/// <summary>
	/// Call this again after moving any vert, because position2D holds only a copy of that vert's x
	/// and z.
	/// </summary>
	public void UpdateWalls(){
		for(int i=0;i<walls.Length;i++){
			walls[i].position2D = new Vector2(walls[i].vert.position.x,walls[i].vert.position.z);
		}
	}
	
	public void SetRenderers(bool setting){
		foreach(Renderer r in GetComponentsInChildren<Renderer>()){
			r.enabled = setting;
		}
	}
}
