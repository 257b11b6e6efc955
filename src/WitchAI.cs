/*
 * Runs a witch that patrols back and forth between pointA and pointB with a Rigidbody. It switches
 * to Attacking when the player is in its zone's attack radius and inside a narrow cone ahead,
 * casts a timed burst of spell prefabs, then resumes patrol. SwitchToState handles defeat: it
 * reports the kill, plays the death sound, swaps the held hat and wand for physics copies and
 * schedules destruction. Update fades the wand glow in while attacking and out otherwise, then
 * dispatches on state. Touching the witch kills the player unless it is defeated.
 */
using UnityEngine;

public class WitchAI : MonoBehaviour
{
	public enum WitchState
	{
		Stunned,
		Patrolling,
		Attacking,
		Defeated
	}
	
	public WitchZone witchZone;
	
	WitchState state = WitchState.Patrolling;
	
	const float glowSpeed = 1;
	public Color wandMaxGlow = Color.white;
	
	public GameObject spellPrefab;
	
	public Renderer meltRenderer;
	
	Rigidbody myRigidbody;
	
	public Rigidbody wandRigidbody;
	public Renderer wandRenderer;
	public Rigidbody hatRigidbody;
	public Renderer hatRenderer;
	
	AudioSource myAudioSource;
	public AudioClip attackSound;
	public AudioClip deathSound;
	
	public Animation myAnimation;
	
	[System.NonSerialized]
	public Transform myTransform;
	public Transform spellTransform;
	public Transform pointA;
	public Transform pointB;
	
	/// <summary>
	/// True while heading to pointB; it flips each time the witch passes its current target.
	/// </summary>
	bool bTarget = true;
	const float patrolSpeed = 1.5f;
	
	const float patrolTime = 6;
	const float attackTime = 3;
	const int burst = 3; //should divide cleanly into attackTime
	const float meltSpeed = 0.5f;
	
	public Renderer wandGlowRenderer;
	float glowT;
	
	float meltT;
	float patrolTimer;
	float attackTimer;
	int castCount;
	
	void Start()
	{
		myTransform = transform;
		
		myTransform.position = pointA.position;
		myTransform.rotation = pointA.rotation;
		
		// Keeps the droppable hat and wand colliders from hitting the witch's body or the player,
		// so after defeat they fall without pushing either.
		Physics.IgnoreCollision(wandRigidbody.collider, collider);
		Physics.IgnoreCollision(hatRigidbody.collider, collider);
		Physics.IgnoreCollision(wandRigidbody.collider, PlayerController.activePlayer.collider);
		Physics.IgnoreCollision(hatRigidbody.collider, PlayerController.activePlayer.collider);
		
		myRigidbody = rigidbody;
		myAudioSource = audio;
		
		// The wand glow starts dark; Update then lerps it toward wandMaxGlow.
		wandGlowRenderer.materials[0].SetColor("_Color", Color.black);
		
		myAnimation["attack"].speed = 0.95f;
		// Patrol movement only translates, so the shuffle clip is chosen by whether the travel
		// direction points to the witch's right (a positive dot with transform.right) or to its
		// left.
		if (bTarget)
		{
			Vector3 direction = (pointB.position - pointA.position).normalized;
			if (Vector3.Dot(direction, myTransform.right) > 0)
			{
				myAnimation.CrossFade("right_shuffle");
			}
			else
			{
				myAnimation.CrossFade("left_shuffle");
			}
		}
		else
		{
			Vector3 direction = (pointA.position - pointB.position).normalized;
			if (Vector3.Dot(direction, myTransform.right) > 0)
			{
				myAnimation.CrossFade("right_shuffle");
			}
			else
			{
				myAnimation.CrossFade("left_shuffle");
			}
		}
	}
	
	void Update()
	{
		//light
		if (state == WitchState.Attacking)
		{
			// With glowSpeed 1, a full fade in or out takes one unscaled second.
			glowT += Time.deltaTime * glowSpeed;
			glowT = Mathf.Clamp(glowT, 0, 1);
			wandGlowRenderer.materials[0].SetColor("_Color", Color.Lerp(Color.black, wandMaxGlow, glowT));
		}
		else
		{
			glowT -= Time.deltaTime * glowSpeed;
			glowT = Mathf.Clamp(glowT, 0, 1);
			wandGlowRenderer.materials[0].SetColor("_Color", Color.Lerp(Color.black, wandMaxGlow, glowT));
		}
		
		switch (state)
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
			Defeated();
			break;
		}
	}
	
	public void SwitchToState(WitchState newState)
	{
		// Entering Defeated hides the held props, drops physics copies, and destroys the object
		// after the death sound. A witch already defeated is not defeated again.
		if (newState == WitchState.Defeated && state != WitchState.Defeated)
		{
			//CHALLENGE
			TimeTrial.WitchKilled();
			myAnimation.CrossFade("idle");
			
			myAudioSource.PlayOneShot(deathSound, SaveData.sfxLevel);
			// Destruction is timed to the length of the death sound.
			Destroy(gameObject, deathSound.length);
			
			hatRenderer.enabled = false;
			wandRenderer.enabled = false;
			
			// The hat and wand copies become visible, collide solidly and fall under gravity; the
			// hat also gets a velocity change of one unit backward and one unit up in its own
			// frame.
			hatRigidbody.renderer.enabled = true;
			hatRigidbody.collider.isTrigger = false;
			hatRigidbody.useGravity = true;
			hatRigidbody.AddRelativeForce(-Vector3.forward * 1 + Vector3.up, ForceMode.VelocityChange);
			
			wandRigidbody.renderer.enabled = true;
			wandRigidbody.collider.isTrigger = false;
			wandRigidbody.useGravity = true;
		}
		
		state = newState;
	}
	
	void Patrolling()
	{
		// Shuffle playback follows enemySpeed, so the steps keep pace with the scaled movement
		// below.
		myAnimation["right_shuffle"].speed = 0.9f * PlayerController.enemySpeed;
		myAnimation["left_shuffle"].speed = 0.9f * PlayerController.enemySpeed;
		
		//see player
		Vector3 patrolDirection = Vector3.zero;
		// An attack needs the player in the zone's attack radius and inside the forward cone;
		// patrol movement still runs this frame after the switch.
		if (witchZone.InAttackRadius(PlayerController.activePlayer.myTransform.position))
		{
			Vector3 toPlayer = (PlayerController.activePlayer.myTransform.position - myTransform.position).normalized;
			
			float cosAngle = Vector3.Dot(toPlayer, myTransform.forward);
			//within about 18 degrees of forward
			if (cosAngle > 0.95f)
			{//start attacking
				castCount = 0;
				attackTimer = 0;
				myAudioSource.PlayOneShot(attackSound, SaveData.sfxLevel);
				
				myAnimation.CrossFade("attack");
				SwitchToState(WitchState.Attacking);
			}
		}
		
		//patrol
		if (bTarget)
		{//patrol to point b
			patrolDirection += (pointB.position - pointA.position).normalized;
		}
		else
		{//patrol to point a
			patrolDirection += (pointA.position - pointB.position).normalized;
		}
		// patrolDirection holds one normalized direction, so the witch moves 1.5 units per scaled
		// second.
		myRigidbody.MovePosition(myRigidbody.position + patrolDirection * patrolSpeed * Time.deltaTime * PlayerController.enemySpeed);
		
		//swap direction
		if (bTarget)
		{
			// Once the witch passes pointB, the vector to it points against the travel direction,
			// the dot turns negative and the target flips; the clip is then picked again for the
			// new direction.
			if (Vector3.Dot(patrolDirection, (pointB.position - myTransform.position).normalized) < 0)
			{
				bTarget = !bTarget;
				if (bTarget)
				{
					Vector3 direction = (pointB.position - pointA.position).normalized;
					if (Vector3.Dot(direction, myTransform.right) > 0)
					{
						myAnimation.CrossFade("right_shuffle", 0.4f);
					}
					else
					{
						myAnimation.CrossFade("left_shuffle", 0.4f);
					}
				}
				else
				{
					Vector3 direction = (pointA.position - pointB.position).normalized;
					if (Vector3.Dot(direction, myTransform.right) > 0)
					{
						myAnimation.CrossFade("right_shuffle", 0.4f);
					}
					else
					{
						myAnimation.CrossFade("left_shuffle", 0.4f);
					}
				}
			}
		}
		else
		{
			// The same overshoot test is made toward pointA, but this branch crossfades with the
			// default fade time instead of 0.4 seconds.
			if (Vector3.Dot(patrolDirection, (pointA.position - myTransform.position).normalized) < 0)
			{
				bTarget = !bTarget;
				if (bTarget)
				{
					Vector3 direction = (pointB.position - pointA.position).normalized;
					if (Vector3.Dot(direction, myTransform.right) > 0)
					{
						myAnimation.CrossFade("right_shuffle");
					}
					else
					{
						myAnimation.CrossFade("left_shuffle");
					}
				}
				else
				{
					Vector3 direction = (pointA.position - pointB.position).normalized;
					if (Vector3.Dot(direction, myTransform.right) > 0)
					{
						myAnimation.CrossFade("right_shuffle");
					}
					else
					{
						myAnimation.CrossFade("left_shuffle");
					}
				}
			}
		}
	}
	
	void Attacking()
	{
		
		// Casts are spaced by attackTime / burst = 1 second, so spells launch when the scaled
		// timer reaches 1, 2 and 3, one at most per frame.
		attackTimer += Time.deltaTime * PlayerController.enemySpeed;

		if (attackTimer >= (castCount + 1) * attackTime / burst)
		{
			LaunchSpell();
			castCount++;
		}
		if (castCount > burst)
		{
			attackTimer = attackTime;
		}
		
		//reset
		if (attackTimer > attackTime)
		{
			// After more than 3 scaled seconds the shuffle clip for the current target is restored
			// and patrol resumes.
			patrolTimer = 0;
			if (bTarget)
			{
				Vector3 direction = (pointB.position - pointA.position).normalized;
				if (Vector3.Dot(direction, myTransform.right) > 0)
				{
					myAnimation.CrossFade("right_shuffle");
				}
				else
				{
					myAnimation.CrossFade("left_shuffle");
				}
			}
			else
			{
				Vector3 direction = (pointA.position - pointB.position).normalized;
				if (Vector3.Dot(direction, myTransform.right) > 0)
				{
					myAnimation.CrossFade("right_shuffle");
				}
				else
				{
					myAnimation.CrossFade("left_shuffle");
				}
			}

			SwitchToState(WitchState.Patrolling);
		}
	}
	
	void Defeated()
	{
		// Melt uses unscaled time at 0.5 per second, so _Pull climbs from 0 to its 2.5 cap in 5
		// seconds, and the object is destroyed there.
		meltT += Time.deltaTime * meltSpeed;
		meltT = Mathf.Clamp(meltT, 0, 2.5f);
		meltRenderer.materials[0].SetFloat("_Pull", meltT);
		
		if (meltT >= 2.5f)
		{
			Destroy(gameObject);
		}
	}

	void LaunchSpell()
	{
		// Spawns at the spell point, facing the same way as the witch.
		Instantiate(spellPrefab, spellTransform.position, myTransform.rotation);
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			if (state == WitchState.Defeated)
			{
				return;
			}
			else
			{
				PlayerDeath.Die();
			}
		}
	}
	
	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.magenta;
		// Returns early while either patrol point is unassigned in the editor.
		if (pointA == null || pointB == null)
			return;
		
		Gizmos.DrawLine(pointA.position, pointB.position);
	}
}
