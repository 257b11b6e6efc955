/*
 * Holds an anchor point and three radii (wander, attack and return) that GhostAI tests positions
 * against, each as a flat circle around this transform.
 */
using UnityEngine;

public class GhostZone : MonoBehaviour
{
	Transform myTransform;
	
	public Vector3 position
	{
		get { return myTransform.position; }
	}

	public float wanderRadius = 4;
	public float attackRadius = 5;
	public float returnRadius = 3;

	void Awake()
	{
		myTransform = transform;
	}
	
	public bool InWanderRadius(Vector3 test)
	{
		Vector3 diff = test;
		// Height is ignored by moving the test point to the anchor's height, squared lengths avoid
		// a square root, and the bound is strict: (3, 10, 0) against an anchor at the origin gives
		// 9 < 16, so it is inside the default wander radius.
		diff.y = myTransform.position.y;
		
		if ((diff - myTransform.position).sqrMagnitude < wanderRadius * wanderRadius)
			return true;
		
		return false;
	}
	
	public bool InAttackRadius(Vector3 test)
	{
		Vector3 diff = test;
		diff.y = myTransform.position.y;
		
		if ((diff - myTransform.position).sqrMagnitude < attackRadius * attackRadius)
			return true;
		
		return false;
	}
	
	public bool InReturnRadius(Vector3 test)
	{
		Vector3 diff = test;
		diff.y = myTransform.position.y;
		
		if ((diff - myTransform.position).sqrMagnitude < returnRadius * returnRadius)
			return true;
		
		return false;
	}
	
	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.white;
		Gizmos.DrawWireSphere(transform.position, wanderRadius);
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.position, attackRadius);
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(transform.position, returnRadius);
	}
}
