/*
 * Runs one ghost as a per-frame state machine: Update dispatches on state, each state method
 * checks the flashlight through CheckLight and the anchor GhostZone radii, then calls
 * SwitchToState, which runs entry effects before storing the new state. stunnedTimer is shared by
 * all states: setting it to zero starts a daze, and while it is below stunnedTime most states only
 * advance it and skip their movement. Glow builds up under light whatever the state and tints the
 * stencil renderers. Touching the player switches to Attacking unless the ghost is defeated or
 * teleporting.
 */
using UnityEngine;

public class GhostAI : MonoBehaviour
{
	public enum GhostState
	{
		Wandering,
		Idle,
		Stunned,
		Chasing,
		Attacking,
		Returning,
		Defeated,
		Teleporting
	}
	
	/// <summary>
	/// Read-only; state changes go through SwitchToState so entry effects run.
	/// </summary>
	public GhostState currentState
	{
		get { return state; }
	}
	GhostState state;
	
	AudioSource myAudioSource;
	public AudioClip chaseNoise;
	
	public DazeStars dazeStars;
	
	public MeshRenderer[] myMeshRenderers, myStencilRenderers;
	
	[System.NonSerialized]
	public Transform myTransform;
	CapsuleCollider myCapsuleCollider;
	/// <summary>
	/// Teleport targets land 2 to 4 units from the player; during a chase a teleport is rolled
	/// every teleChanceTime seconds and happens when Random.value exceeds teleChance.
	/// </summary>
	const float minTeleRadius = 2;
	const float maxTeleRadius = 4;
	const float teleChanceTime = 3;
	const float teleChance = 0.5f;
	const float teleSpeed = 2;
	public GhostZone anchorPoint;
	
	public ParticleEmitter smokeEmitter;
	
	Vector3 teleportTargetPoint;
	Vector3 teleportStartPoint;
	
	float teleChanceTimer;
	float teleT;
	
	float glowAmount;
	
	/// <summary>
	/// Fraction of the teleport path covered per second, recomputed on each teleport entry from
	/// teleSpeed and the path length.
	/// </summary>
	float currentTeleSpeed = 1;
	float glowIncreaseSpeed = 0.3f;
	float glowDecreaseSpeed = 0.1f;
	
	//wander
	float wanderOrientation;
	float wanderOffset = 35;
	float wanderRadius = 0.2f;
	float wanderRate = 0.8f;
	float maxAcceleration = 0.6f;
	float chaseAcceleration = 0.7f;
	
	//idle
	float idleTimer;
	public float maxIdleTime = 4;
	public float minIdleTime = 2;
	float currentIdleTime;
	
	float timeUntilIdleTimer;
	public float minTimeUntilIdle = 8;
	public float maxTimeUntilIdle = 10;
	float currentTimeUntilIdle;
	
	//stunned
	float stunnedTimer;
	/// <summary>
	/// Allows one light daze per chase; cleared by the first one and set again only when a teleport
	/// starts.
	/// </summary>
	bool stunable = true;
	/// <summary>
	/// Daze length in enemy-speed-scaled seconds; stunnedTimer starts equal to it, so a new ghost
	/// is not dazed.
	/// </summary>
	float stunnedTime = 2.6f;
	
	void Start()
	{
		stunnedTimer = stunnedTime;
		
		idleTimer = 0;
		// Random.value lies in [0,1], so with the defaults an idle lasts 2 to 4 seconds and
		// wandering lasts 8 to 10 seconds before the next idle.
		currentIdleTime = Random.value * (maxIdleTime - minIdleTime) + minIdleTime;
		timeUntilIdleTimer = 0;
		currentTimeUntilIdle = Random.value * (maxTimeUntilIdle - minTimeUntilIdle) + minTimeUntilIdle;
		
		myTransform = transform;
		myAudioSource = audio;
		myCapsuleCollider = GetComponent<CapsuleCollider>();
	}
	
	void Update()
	{
		// Stars show while a daze is counting, but not while teleporting, when the ghost meshes
		// are also hidden.
		if (stunnedTimer < stunnedTime && state != GhostState.Teleporting)
		{
			dazeStars.starsActive = true;
		}
		else
		{
			dazeStars.starsActive = false;
		}
		
		switch(state)
		{
		case GhostState.Wandering:
			Wandering();
			break;
		case GhostState.Idle:
			Idle();
			break;
		case GhostState.Stunned:
			Stunned();
			break;
		case GhostState.Chasing:
			Chasing();
			break;
		case GhostState.Attacking:
			Attacking();
			break;
		case GhostState.Returning:
			Returning();
			break;
		// Defeated has no behaviour, so the ghost stays where it is.
		case GhostState.Defeated:
			break;
		case GhostState.Teleporting:
			Teleporting();
			break;
		}

		// Glow rises at 0.3 per second while lit, up to 2, and falls at 0.1 per second otherwise:
		// a full glow takes about 6.7 seconds to build and 20 to fade.
		if (CheckLight())
		{
			glowAmount += glowIncreaseSpeed * Time.deltaTime;
			glowAmount = Mathf.Min(2, glowAmount);
		}
		else
		{
			if (glowAmount > 0)
			{
				glowAmount -= glowDecreaseSpeed * Time.deltaTime;
				glowAmount = Mathf.Max(0, glowAmount);
			}
		}
		
		for (int i = 0; i < myStencilRenderers.Length; i++)
		{
			// The grey channels can exceed 1, since glowAmount goes up to 2.
			myStencilRenderers[i].materials[0].SetColor("_Color", new Color(glowAmount, glowAmount, glowAmount, 1));
		}
	}
	
	/// <summary>
	/// Entry effects run before state is assigned, so here state still holds the previous value,
	/// and the Defeated check uses that to report a kill only once.
	/// </summary>
	public void SwitchToState(GhostState newState)
	{
		//switching state just entered
		if (newState == GhostState.Chasing)
		{
			myAudioSource.PlayOneShot(chaseNoise, SaveData.sfxLevel);
		}
		if (newState == GhostState.Teleporting)
		{
			//hide
			for (int i = 0; i < myMeshRenderers.Length; i++)
			{
				myMeshRenderers[i].enabled = false;
			}
			//particles
			smokeEmitter.emit = true;
			
			//point
			teleportStartPoint = myTransform.position;
			// The angle is the player-to-ghost direction from atan2 plus a random offset in
			// [-0.1π, 0.7π); the target point then uses sin for x and cos for z at a random radius
			// around the player.
			Vector3 diff = myTransform.position - PlayerController.activePlayer.myTransform.position;
			float angle = Mathf.Atan2(diff.z, diff.x);
			float randAngle = Random.value * Mathf.PI * 0.8f;
			angle += randAngle - 0.1f * Mathf.PI;
			
			float radius = Random.value * (maxTeleRadius - minTeleRadius) + minTeleRadius;
			teleportTargetPoint = PlayerController.activePlayer.myTransform.position + new Vector3(radius * Mathf.Sin(angle), 0, radius * Mathf.Cos(angle));
			
			// Dividing by the path length gives a constant 2 units per second: a 6 unit path gives
			// 1/3 per second and takes 3 seconds.
			currentTeleSpeed = teleSpeed / (teleportTargetPoint - teleportStartPoint).magnitude;
			
			stunable = true;
		}
		if (newState == GhostState.Defeated && state != GhostState.Defeated)
		{
			//CHALLENGE
			TimeTrial.GhostKilled();
		}
		
		state = newState;
	}
	
	void Wandering()
	{
		if (CheckLight()) //check whether in light
		{
			stunnedTimer = 0;
			SwitchToState(GhostState.Stunned);
			return;
		}
		
		if (!anchorPoint.InWanderRadius(myTransform.position)) //wander too far
		{
			wanderOrientation = 0;
			//start return behaviour
			SwitchToState(GhostState.Returning);
			return;
		}
		
		if (stunnedTimer < stunnedTime) //just got out of state
		{
			stunnedTimer += Time.deltaTime * PlayerController.enemySpeed;
			return;
		}
		
		timeUntilIdleTimer += Time.deltaTime * PlayerController.enemySpeed;
		if (timeUntilIdleTimer > currentTimeUntilIdle) //idle
		{
			//set idle specifics
			idleTimer = 0;
			currentIdleTime = Random.value * (maxIdleTime - minIdleTime) + minIdleTime;
			timeUntilIdleTimer = 0;
			currentTimeUntilIdle = Random.value * (maxTimeUntilIdle - minTimeUntilIdle) + minTimeUntilIdle;
			
			//start idle behaviour
			SwitchToState(GhostState.Idle);
		}
		
		// There is no return after switching to Idle, so the ghost still steers and moves this
		// frame. The steering angle only grows, and the target sits 35 units ahead with a 0.2 unit
		// offset, so the heading bends by a fraction of a degree per frame.
		wanderOrientation += (Random.value * wanderRate) * Time.deltaTime * PlayerController.enemySpeed;
		Vector3 target = myTransform.TransformPoint(new Vector3(0, 0, wanderOffset)) + wanderRadius * myTransform.TransformDirection(new Vector3(Mathf.Cos(wanderOrientation), 0, Mathf.Sin(wanderOrientation)));
		
		myTransform.LookAt(target);
		myTransform.Translate(Vector3.forward * maxAcceleration * Time.deltaTime * PlayerController.enemySpeed);
	}
	
	/// <summary>
	/// Reacts to light and to the wander radius as Wandering does, but also draws new values for
	/// both idle timers so the next schedule starts fresh.
	/// </summary>
	void Idle()
	{		
		if (CheckLight()) //check whether in light
		{
			stunnedTimer = 0;
		
			idleTimer = 0;
			currentIdleTime = Random.value * (maxIdleTime - minIdleTime) + minIdleTime;

			timeUntilIdleTimer = 0;
			currentTimeUntilIdle = Random.value * (maxTimeUntilIdle - minTimeUntilIdle) + minTimeUntilIdle;

			SwitchToState(GhostState.Stunned);
			return;
		}
		
		if (!anchorPoint.InWanderRadius(myTransform.position)) //wander too far
		{
			idleTimer = 0;
			currentIdleTime = Random.value * (maxIdleTime - minIdleTime) + minIdleTime;

			timeUntilIdleTimer = 0;
			currentTimeUntilIdle = Random.value * (maxTimeUntilIdle - minTimeUntilIdle) + minTimeUntilIdle;
			
			wanderOrientation = 0;
			//start return behaviour
			SwitchToState(GhostState.Returning);
			return;
		}
		
		if (stunnedTimer < stunnedTime) //just got out of state
		{
			stunnedTimer += Time.deltaTime * PlayerController.enemySpeed;
			return;
		}
		
		idleTimer += Time.deltaTime * PlayerController.enemySpeed;
		// Leaving idle draws new values for both durations, giving the next wander phase a new
		// span.
		if (idleTimer > currentIdleTime) //back to wander
		{
			//set wander specifics
			idleTimer = 0;
			currentIdleTime = Random.value * (maxIdleTime - minIdleTime) + minIdleTime;

			timeUntilIdleTimer = 0;
			currentTimeUntilIdle = Random.value * (maxTimeUntilIdle - minTimeUntilIdle) + minTimeUntilIdle;
			//start wander behaviour
			SwitchToState(GhostState.Wandering);
		}
	}
	
	void Stunned()
	{
		//go through stunned behaviour, then go to chasing
		if (stunnedTimer < stunnedTime)
		{
			// With enemySpeed 1, a daze that starts at zero lasts 2.6 seconds before the chase
			// begins.
			stunnedTimer += Time.deltaTime * PlayerController.enemySpeed;
			return;
		}
		
		//start chase
		SwitchToState(GhostState.Chasing);
	}
	
	void Chasing()
	{
		// A light hit here dazes the ghost in place without leaving Chasing.
		if (stunable && CheckLight()) //check whether in light
		{
			stunnedTimer = 0;
			stunable = false;
		}
		
		// The chase leash is the attack radius, 5 by default, against 4 for wandering.
		if (!anchorPoint.InAttackRadius(myTransform.position)) //chase too far
		{
			wanderOrientation = 0;
			//start return
			SwitchToState(GhostState.Returning);
			return;
		}
		
		if (stunnedTimer < stunnedTime) //just got out of state
		{
			stunnedTimer += Time.deltaTime * PlayerController.enemySpeed;
			return;
		}
		
		
		//chase here
		myTransform.LookAt(new Vector3(PlayerController.activePlayer.myTransform.position.x, myTransform.position.y, PlayerController.activePlayer.myTransform.position.z));
		// The look target above keeps the ghost's own height, so it turns only about the vertical
		// axis, then moves at 0.7 units per scaled second.
		myTransform.Translate(Vector3.forward * chaseAcceleration * Time.deltaTime * PlayerController.enemySpeed);
		
		//random teleport
		teleChanceTimer += Time.deltaTime;
		// The roll timer uses unscaled time and advances only while the ghost is actively chasing.
		if (teleChanceTimer > teleChanceTime)
		{
			teleChanceTimer = 0;
			
			if (Random.value > teleChance)
			{
				SwitchToState(GhostState.Teleporting);
			}
		}
	}
	
	void Attacking()
	{
		// Ends any daze at once so the stars turn off while attacking.
		if(stunnedTimer < stunnedTime) //just got out of state
		{
			stunnedTimer = stunnedTime;
		}
		
		//attack
		PlayerDeath.Die();
	}
	
	void Returning()
	{
		if (CheckLight()) //check whether in light
		{
			stunnedTimer = 0;
			SwitchToState(GhostState.Stunned);
			return;
		}
		
		//check if reached wander perimeter
		if (anchorPoint.InReturnRadius(myTransform.position))
		{
			// With the default radii the ghost must come within 3 units, inside the 4 unit wander
			// circle; there is no return, so it still moves this frame.
			SwitchToState(GhostState.Wandering);
		}
		
		if (stunnedTimer < stunnedTime) //just got out of state
		{
			stunnedTimer += Time.deltaTime * PlayerController.enemySpeed;
			return;
		}
		
		//move towards wander origin
		myTransform.LookAt(new Vector3(anchorPoint.position.x, myTransform.position.y, anchorPoint.position.z));
		// Heads for the anchor on the horizontal plane at 0.6 units per scaled second.
		myTransform.Translate(Vector3.forward * maxAcceleration * Time.deltaTime * PlayerController.enemySpeed);
	}
	
	void Teleporting()
	{
		// Teleport progress uses unscaled time; the hidden ghost slides along a straight line
		// while the smoke emits.
		teleT += currentTeleSpeed * Time.deltaTime;
		
		//lerp position
		myTransform.position = Vector3.Lerp(teleportStartPoint, teleportTargetPoint, teleT);
		if (teleT >= 1)
		{
			//appear again
			for (int i = 0; i < myMeshRenderers.Length; i++)
			{
				myMeshRenderers[i].enabled = true;
			}
			//stop smoke
			smokeEmitter.emit = false;
			
			// Reset so the next teleport starts from the start point.
			teleT = 0;
			SwitchToState(GhostState.Chasing);
		}
	}
	
	bool CheckLight()
	{
		// Samples four points at the capsule radius along world ±x and ±z; any one inside the
		// flashlight counts as lit, and the centre itself is not tested.
		return LightCaster.flashLight.InsideLight(myTransform.position + Vector3.right * myCapsuleCollider.radius) ||
		LightCaster.flashLight.InsideLight(myTransform.position - Vector3.right * myCapsuleCollider.radius) || 
		LightCaster.flashLight.InsideLight(myTransform.position + Vector3.forward * myCapsuleCollider.radius) || 
		LightCaster.flashLight.InsideLight(myTransform.position - Vector3.forward * myCapsuleCollider.radius);
	}

	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.white;
		// Assigns the cached fields here because this editor callback can run without Start having
		// run.
		myTransform = transform;
		myCapsuleCollider = GetComponent<CapsuleCollider>();
		
		Gizmos.DrawWireSphere(myTransform.position + Vector3.right * myCapsuleCollider.radius, 0.1f);
		Gizmos.DrawWireSphere(myTransform.position - Vector3.right * myCapsuleCollider.radius, 0.1f);
		Gizmos.DrawWireSphere(myTransform.position + Vector3.forward * myCapsuleCollider.radius, 0.1f);
		Gizmos.DrawWireSphere(myTransform.position - Vector3.forward * myCapsuleCollider.radius, 0.1f);
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			if (state == GhostState.Defeated || state == GhostState.Teleporting)
			{
				return;
			}
			else
			{
				SwitchToState(GhostState.Attacking);
			}
		}
	}
}
