/*
 * Defines a circular attack area around this object that WitchAIOLD tests the player against,
 * measured on the horizontal plane, and draws it as a red sphere when selected.
 */
using UnityEngine;

public class WitchZone : MonoBehaviour {
	Transform myTransform;
	public Vector3 position {
		get { return myTransform.position; }
	}

	public float attackRadius = 5;

	void Awake() {
		myTransform = transform;
	}
	
	public bool InAttackRadius(Vector3 test) {
		//handle radius check
		test.y = myTransform.position.y;
		Vector3 diff = test - myTransform.position; 
		if (diff.sqrMagnitude < attackRadius * attackRadius) {
			return true;
		}
		return false;
	}

	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.position, attackRadius);
	}
}
