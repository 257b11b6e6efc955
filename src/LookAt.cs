using UnityEngine;

public class LookAt : MonoBehaviour {
	
	public Transform target;
	
	private Transform myTransform;
	
	// Use this for initialization
	void Start () 
	{
		myTransform = transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Re-aimed every frame so the object keeps facing a target that moves.
		myTransform.LookAt(target.position);
	}
}
