/*
 * Holds this object at the point in followTransform's local frame recorded at Start, so it turns
 * and scales with the target.
 */
using UnityEngine;

public class FixedFollow : MonoBehaviour {
	public Transform followTransform;
	
	private Transform myTransform;
	
	private Vector3 initRelation;
	
	void Start () {
		myTransform = transform;
		
		initRelation = followTransform.InverseTransformPoint(myTransform.position);

	
	}

	void Update () {
		myTransform.position =(followTransform.TransformPoint(initRelation));
		
	}
}
