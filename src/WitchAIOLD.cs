/*
 * Walks a witch around a closed loop of waypoints. Before each leg it turns to face the next
 * waypoint, then walks to it. Every patrolTime seconds it checks whether the player is inside the
 * WitchZone radius; if so, it turns toward the player, casts a burst of spells, then resumes
 * patrolling. Turning and walking each advance a 0-to-1 interpolation value, at rates derived from
 * angle and distance so they move at fixed degrees and units per second. Stunned and Defeated do
 * nothing.
 */
using UnityEngine;

public class WitchAIOLD : MonoBehaviour {
	public enum WitchState {
		Stunned,
		Patrolling,
		Attacking,
		Defeated
	}

	const float patrolSpeed = 1.5f; //units per second
	const float slerpSpeed = 180; //degrees per second
	const float patrolTime = 6; //seconds
	const float attackTime = 3; //seconds
	const int burst = 3;

	public WitchZone witchZone;
	public GameObject spellPrefab;
	public Transform[] wayPoints;
	[System.NonSerialized]
	public Transform myTransform;
	float lerpT;
	float slerpT;
	int currWayPoint;
	float patrolTimer;
	float attackTimer;
	WitchState state = WitchState.Patrolling;
	Quaternion initRotation = Quaternion.identity;
	Quaternion targetRotation = Quaternion.identity;
	Vector3 initPosition = Vector3.zero;
	float currLerpSpeed = 1;
	float currSlerpSpeed = 1;
	int castCount;
	
	void Start() {
		myTransform = transform;
		// With no waypoints the component removes itself, because later code indexes
		// wayPoints[currWayPoint].
		if (wayPoints.Length > 0) {
			currWayPoint = 0;
		} else {
			Destroy(this);
			return;
		}
		
		lerpT = 0;
		initPosition = myTransform.position;
		// The rate is the fraction of the leg covered per second: a 6-unit leg at 1.5 units/s
		// gives 0.25, so lerpT reaches 1 in 4 s.
		currLerpSpeed = 1 / (initPosition - wayPoints[currWayPoint].position).magnitude * patrolSpeed;
		
		slerpT = 0;
		initRotation = myTransform.rotation;
		targetRotation = Quaternion.LookRotation(wayPoints[currWayPoint].position - initPosition);
		// A 90 degree turn at 180 degrees/s gives a rate of 2, so slerpT reaches 1 in 0.5 s.
		currSlerpSpeed = 1 / Quaternion.Angle(initRotation, targetRotation) * slerpSpeed;
	}
	
	void Update() {
		//depending on state, call functions
		switch(state)
		{
		case WitchState.Stunned:
			break;
		case WitchState.Patrolling:
			Patrolling();
			break;
		case WitchState.Attacking:
			Attacking();
			break;
		case WitchState.Defeated:
			break;
		}
	}
	
	void SwitchToState(WitchState newState) {
		state = newState;
	}
	
	void Patrolling() {
		patrolTimer += Time.deltaTime;
		
		//check for patrol timer and attack timer expiration
		if (patrolTimer > patrolTime) {
			// If the player is outside the radius, the timer restarts and the check waits another
			// full patrolTime.
			if (witchZone.InAttackRadius(PlayerController.activePlayer.myTransform.position)) {
				slerpT = 0;
				initRotation = myTransform.rotation;
				targetRotation = Quaternion.LookRotation(PlayerController.activePlayer.myTransform.position - myTransform.position);
				currSlerpSpeed = 1 / Quaternion.Angle(initRotation, targetRotation) * slerpSpeed;
				castCount = 0;
				attackTimer = 0;
				SwitchToState(WitchState.Attacking);
			} else {
				patrolTimer = 0;
			}
		}
		
		// The witch only moves once the turn has finished, so each leg is turn first, then walk.
		if (slerpT < 1) {
			slerpT += Time.deltaTime * currSlerpSpeed;
			myTransform.rotation = Quaternion.Slerp(initRotation, targetRotation, slerpT);
		} else {
			if (lerpT < 1) {
				lerpT += Time.deltaTime * currLerpSpeed;

				myTransform.position = Vector3.Lerp(initPosition, wayPoints[currWayPoint].position, lerpT);
			} else {
				// On arrival the leg is rebased: the waypoint becomes the new start, and the rates
				// are recomputed for the next leg and turn.
				myTransform.position = wayPoints[currWayPoint].position;

				lerpT = 0;
				// The modulo wraps past the last waypoint back to index 0, closing the loop.
				currWayPoint = (++currWayPoint) % wayPoints.Length;
				initPosition = myTransform.position;
				currLerpSpeed = 1 / (initPosition - wayPoints[currWayPoint].position).magnitude * patrolSpeed;
				
				slerpT = 0;
				initRotation = myTransform.rotation;
				targetRotation = Quaternion.LookRotation(wayPoints[currWayPoint].position - initPosition);
				currSlerpSpeed = 1 / Quaternion.Angle(initRotation, targetRotation) * slerpSpeed;
			}
		}
	}
	
	void Attacking() {
		attackTimer += Time.deltaTime;
		
		//slerp to face enemy
		if (slerpT < 1 && attackTimer < (castCount+1) * attackTime/burst) {
			slerpT += Time.deltaTime * currSlerpSpeed;
			myTransform.rotation = Quaternion.Slerp(initRotation, targetRotation, slerpT);
		}
		
		//cast spells
		if (attackTimer >= (castCount+1) * attackTime/burst) {
			LaunchSpell();
			++castCount;
		}
		
		//cap the number of spells cast
		if (castCount > burst) {
			attackTimer = attackTime;
		}
		
		// The turn is rebuilt every frame from the current rotation and player position, so the
		// witch keeps tracking a moving player.
		slerpT = 0;
		initRotation = myTransform.rotation;
		targetRotation = Quaternion.LookRotation(PlayerController.activePlayer.myTransform.position - myTransform.position);
		currSlerpSpeed = 1 / Quaternion.Angle(initRotation, targetRotation) * slerpSpeed;
		
		// After the attack it turns back along the current patrol leg, from that leg's start
		// toward its waypoint, and lerpT resumes from where the walk paused.
		if (attackTimer > attackTime) {
			slerpT = 0;
			initRotation = myTransform.rotation;
			targetRotation = Quaternion.LookRotation(wayPoints[currWayPoint].position - initPosition);
			currSlerpSpeed = 1 / Quaternion.Angle(initRotation, targetRotation) * slerpSpeed;
			patrolTimer = 0;
			SwitchToState(WitchState.Patrolling);
		}
	}

	void LaunchSpell() {
		Instantiate(spellPrefab, myTransform.position, myTransform.rotation);
	}
	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.magenta;
		// In the editor, draws the route as a closed magenta loop, skipping any segment with a
		// missing end.
		for(int i = 0; i < wayPoints.Length; ++i)
		{
			if(wayPoints[i % wayPoints.Length] == null || wayPoints[(i + 1) % wayPoints.Length] == null) continue;
			Gizmos.DrawLine(wayPoints[i % wayPoints.Length].position,wayPoints[(i + 1) % wayPoints.Length].position);
		}
	}
}
