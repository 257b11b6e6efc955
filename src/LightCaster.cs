using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds a flat fan mesh of the lit area by walking rooms and portals, and keeps a world-space
/// outline that InsideLight tests against.
/// </summary>
public class LightCaster : MonoBehaviour {

	MeshFilter myFilter;
	Mesh lightMesh;
	float lightAngle = 35;
	
	Camera mainCamera;
	Transform cameraTransform;
	
	//cache the transform
	Transform myTransform;
	
	List<Vector3> vertList = new List<Vector3>();
	Vector3 leftRayLocalDir;	//cache this
	Vector3 rightRayLocalDir;	//cache this
	
	public LayerMask blockingLayers;
	public Transform lightTransform;
	
	//cache the list
	List<Vector3> collisionList = new List<Vector3>();
	
	public static LightCaster flashLight;
	
	void Start(){
		flashLight = this;
		myTransform = transform;
		myFilter = GetComponent<MeshFilter>();
		lightMesh = new Mesh();
		mainCamera = Camera.main;
		cameraTransform = mainCamera.transform;
		rightRayLocalDir = Quaternion.AngleAxis(lightAngle,Vector3.up)*Vector3.forward;
		leftRayLocalDir = Quaternion.AngleAxis(-lightAngle,Vector3.up)*Vector3.forward;
	}
	
	void LateUpdate(){
		CellManager.PerformPrimaryCulling(myTransform.position);
			
		Cell currentCell = CellManager.GetCell(CellManager.Project2DPosition(lightTransform.position,myTransform.position.y));
		
		Vector3 newRightDir = myTransform.TransformDirection(rightRayLocalDir);
		Vector3 newLeftDir = myTransform.TransformDirection(leftRayLocalDir);
	
		Vector2 rightRayDir = new Vector2(newRightDir.x,newRightDir.z);
		Vector2 leftRayDir = new Vector2(newLeftDir.x,newLeftDir.z);
		
		lightMesh.Clear();
		
		vertList.Clear();
		// Vertex 0 is the fan centre, the light projected onto this object's height.
		vertList.Add(myTransform.InverseTransformPoint(CellManager.Project2DPosition(lightTransform.position,myTransform.position.y)));
		
		collisionList.Clear();
		collisionList.Add(lightTransform.position);
		
		//if the camera is obstructed lets just forget it
		if(!Physics.Raycast(lightTransform.position,cameraTransform.position-lightTransform.position,Mathf.Infinity,blockingLayers)){
			CullRoom(currentCell,new Vector2(CellManager.Project2DPosition(lightTransform.position,myTransform.position.y).x,CellManager.Project2DPosition(lightTransform.position,myTransform.position.y).z),rightRayDir,leftRayDir);
		}
		
		
		lightMesh.vertices = vertList.ToArray();
		List<int> triangles = new List<int>();
		
		// Each triangle joins the centre to two neighbouring outline vertices, so n vertices give
		// n-2 triangles. Vertices must be added in order around the outline.
		for(int i=1;i<vertList.Count-1;i++){
			triangles.Add(0);
			triangles.Add(i+1);
			triangles.Add(i);
		}
		
		lightMesh.triangles = triangles.ToArray();
		
		Vector3[] normals = new Vector3[vertList.Count];
		Vector2[] uvs = new Vector2[vertList.Count];
		for(int i=0;i<vertList.Count;i++){
			normals[i] = Vector3.up;
			uvs[i] = Vector2.zero;
		}
		
		lightMesh.normals = normals;
		lightMesh.uv = uvs;
			
		myFilter.mesh = lightMesh;
		lightMesh.RecalculateBounds();
	}

	void CullRoom(Cell currentCell, Vector2 origin,Vector2 rightRayDir, Vector2 leftRayDir){
		//get the position of the right ray end / position
		Vector2 posA = origin;
		int rayAHitIndex = 0;
		float rayAHitArg = Mathf.NegativeInfinity;
		//get the position of the left ray end / position
		Vector2 posB = origin;
		int rayBHitIndex = 0;
		float rayBHitArg = Mathf.NegativeInfinity;
		
		// A point outside every cell ends the walk and adds no vertices.
		if(currentCell==null){
			return;
		}
		
		//draw the cell
		currentCell.SetRenderers(true);
		
		//check our intersected sides
		for(int j=0;j<currentCell.walls.Length;j++){
			
			//get the wall direction
			Vector2 wallVect = currentCell.walls[(j+1)%currentCell.walls.Length].position2D-currentCell.walls[j].position2D;
			
			// Wall j runs from walls[j] to walls[j+1], wrapping at the end. t is the distance
			// along the ray and u is the fraction along the wall. A zero denominator means the ray
			// is parallel to the wall, and that wall is skipped.
			Vector2 otherPos = currentCell.walls[j].position2D-origin;
			
			//check ray A
			if(rightRayDir.x*-wallVect.y+rightRayDir.y*wallVect.x==0){
				
			}else{
				float t = (otherPos.x*-wallVect.y+otherPos.y*wallVect.x)/(rightRayDir.x*-wallVect.y+rightRayDir.y*wallVect.x);
				float u = (-otherPos.x*-rightRayDir.y+-otherPos.y*rightRayDir.x)/(wallVect.x*-rightRayDir.y+wallVect.y*rightRayDir.x);
				// The farthest hit in front of the origin wins.
				if(t>=0 && t>rayAHitArg && u>=0 && u<=1){
					rayAHitArg = t;
					posA = origin+rightRayDir*t;
					rayAHitIndex = j;
				}
				
			}
			
			//check ray B
			if(leftRayDir.x*-wallVect.y+leftRayDir.y*wallVect.x==0){
				
			}else{
				float t = (otherPos.x*-wallVect.y+otherPos.y*wallVect.x)/(leftRayDir.x*-wallVect.y+leftRayDir.y*wallVect.x);
				float u = (-otherPos.x*-leftRayDir.y+-otherPos.y*leftRayDir.x)/(wallVect.x*-leftRayDir.y+wallVect.y*leftRayDir.x);
				if(t>=0 && t>rayBHitArg && u>=0 && u<=1){
					rayBHitArg = t;
					posB = origin+leftRayDir*t;
					rayBHitIndex = j;
				}
			}
			
		}
		
		//there is only one wall and it's a portal
		if(rayAHitIndex==rayBHitIndex && currentCell.walls[rayAHitIndex].isPortal){
			// Both rays pass through the same portal, so the whole cone carries on into the next
			// cell and this cell adds no vertices.
			CullRoom(currentCell.walls[rayAHitIndex].connectedCell,origin,rightRayDir,leftRayDir);
		}else{
		
		//first add the intersection point on wall A
		vertList.Add(myTransform.InverseTransformPoint(new Vector3(posA.x,currentCell.walls[rayAHitIndex].vert.position.y,posA.y)));
		collisionList.Add(new Vector3(posA.x,currentCell.walls[rayAHitIndex].vert.position.y,posA.y));
		
		//walk the walls between the two hits
		for(int i=1;i<currentCell.walls.Length;i++){
			
			//stop at the wall hit by ray B
			if((rayAHitIndex+i-1)%currentCell.walls.Length==rayBHitIndex){
				break;
			}
			
			//if it's a portal cast off through it
			if(currentCell.walls[(rayAHitIndex+i-1)%currentCell.walls.Length].isPortal){
				Vector2 cullRayDirA = currentCell.walls[(rayAHitIndex+i-1)%currentCell.walls.Length].position2D-origin;
				cullRayDirA/=cullRayDirA.magnitude;
				Vector2 cullRayDirB = currentCell.walls[(rayAHitIndex+i)%currentCell.walls.Length].position2D-origin;
				cullRayDirB/=cullRayDirB.magnitude;
				// The first wall is ray A's own, so that cone starts at ray A rather than at the
				// wall's start corner.
				if(i>1){
					// Recursing here places the next cell's vertices between this cell's, which
					// keeps the outline in order.
					CullRoom(currentCell.walls[(rayAHitIndex+i-1)%currentCell.walls.Length].connectedCell,origin,cullRayDirA,cullRayDirB);
				}else{
					CullRoom(currentCell.walls[(rayAHitIndex+i-1)%currentCell.walls.Length].connectedCell,origin,rightRayDir,cullRayDirB);
				}
				vertList.Add(myTransform.InverseTransformPoint(currentCell.walls[(rayAHitIndex+i)%currentCell.walls.Length].vert.position));
				collisionList.Add(currentCell.walls[(rayAHitIndex+i)%currentCell.walls.Length].vert.position);
			}else{
				//otherwise add the vertex as we go
				vertList.Add(myTransform.InverseTransformPoint(currentCell.walls[(rayAHitIndex+i)%currentCell.walls.Length].vert.position));
				collisionList.Add(currentCell.walls[(rayAHitIndex+i)%currentCell.walls.Length].vert.position);
			}
		}
		
		//if the second wall is a portal go on through, otherwise place a vert
		if(currentCell.walls[rayBHitIndex].isPortal){
			
			Vector2 cullRayDirB = currentCell.walls[rayBHitIndex].position2D-origin;
			cullRayDirB/=cullRayDirB.magnitude;
			CullRoom(currentCell.walls[rayBHitIndex].connectedCell,origin,cullRayDirB,leftRayDir);
		}else{
			//add the position of the intersection hit on wall B
			vertList.Add(myTransform.InverseTransformPoint(new Vector3(posB.x,currentCell.walls[rayBHitIndex].vert.position.y,posB.y)));
			collisionList.Add(new Vector3(posB.x,currentCell.walls[rayBHitIndex].vert.position.y,posB.y));
		}
		
		}
		
	}
	
	
	/// <summary>
	/// Casts a ray toward +x on the XZ plane and counts edge crossings. An odd count means inside.
	/// Height is ignored.
	/// </summary>
	public bool InsideLight(Vector3 testPoint){
		//use the collision list
		
		int intersectCount = 0;
		for(int i=0;i<collisionList.Count;i++){
			//if both points are on the same side of the test point skip the edge
			Vector3 point1 = collisionList[i];
			Vector3 point2 = collisionList[(i+1)%collisionList.Count];
			
			// The half-open z test counts a vertex shared by two edges only once.
			if(point1.z >= testPoint.z && point2.z >= testPoint.z){
				continue;
			}
			
			if(point1.z < testPoint.z && point2.z < testPoint.z){
				continue;
			}
				
			//project (1,0,0) now
			//solve this equation for t
			//xa + t(xb - xa) = testPoint.x
			//za + t(zb - za) = testPoint.z
			//we get
			//t = (testPoint.z - za) / (zb - za)
			//plugging into the first eq we have
			//k = (testPoint.z - za) / (zb - za) * (xb - xa) + xa
			//if the intersect point is greater than the x coord add
			
			float intersectX = (testPoint.z-collisionList[i].z)/
				((collisionList[(i+1)%collisionList.Count].z-collisionList[i].z)/
				(collisionList[(i+1)%collisionList.Count].x-collisionList[i].x))
				+collisionList[i].x;
			
			if(intersectX > testPoint.x){
				intersectCount++;
			}
		}
		
		if(intersectCount%2!=0){
			return true;
		}
		
		return false;
	}
	
	void OnDrawGizmosSelected(){
		
		if(myTransform==null){
			return;
		}
		
		Gizmos.color = Color.red;
		
		for(int i=0;i<collisionList.Count;i++){
			Vector3 point1 = collisionList[i];
			Vector3 point2 = collisionList[(i+1)%collisionList.Count];
			Gizmos.DrawLine(point1,point2);
		}
	}
}
