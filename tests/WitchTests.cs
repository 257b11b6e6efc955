/*
 * Exercises the witch enemy in a simulated scene by advancing frames with Step and checking
 * positions, spell counts and player state. The first three tests build a witch through Witch(),
 * which wires every field WitchAI reads to freshly made objects. The last test sets up WitchAIOLD
 * by hand. The constructor creates the shared player and zone, so every test starts with the
 * player out of reach and moves it in to provoke an attack. Spells() counts objects by the tag
 * that SpellPrefab gives.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// A witch patrolling from (0, 1.15, 0) to (4, 1.15, 0), facing +z, in a zone of radius 5 around
/// the start, with the player far away unless a test moves it.
/// </summary>
public class WitchTests : Scene
{
	PlayerController player;
	WitchZone zone;

	public WitchTests()
	{
		// Starting at z = -30 keeps the player out of reach until a test moves it.
		player = Player(new Vector3(0, 1.15f, -30));
		zone = Make("Witch Zone", new Vector3(0, 1.15f, 0)).AddComponent<WitchZone>();
	}

	static GameObject SpellPrefab()
	{
		// The "Spell" tag is what Spells() and FindWithTag count, so cast copies are found by it.
		GameObject spell = Make("Spell", Vector3.zero, "Spell");
		BoxCollider box = spell.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = Vector3.one * 0.3f;
		// The projectile's emitter is the one on its own object; the geometry test reads that
		// emitter's emit flag to see that a spell stopped.
		spell.AddComponent<SpellProjectile>().myEmitter = spell.AddComponent<ParticleEmitter>();
		// Registered with Host as a prefab; the tests expect Spells() to read 0 before any cast,
		// so this template is not counted.
		Host.MakePrefab(spell);
		return spell;
	}

	static Rigidbody Prop(string name, Transform witch)
	{
		// Props start one unit above the witch, parented to her, with gravity off and renderers
		// hidden; the bucket test expects them shown and the hat falling once she is defeated.
		GameObject g = Make(name, witch.position + Vector3.up);
		g.transform.parent = witch;
		Rigidbody body = g.AddComponent<Rigidbody>();
		body.useGravity = false;
		g.AddComponent<BoxCollider>().isTrigger = true;
		g.AddComponent<MeshRenderer>().enabled = false;
		return body;
	}

	static Renderer Part(string name, Transform witch)
	{
		GameObject g = Make(name, witch.position);
		g.transform.parent = witch;
		return g.AddComponent<MeshRenderer>();
	}

	WitchAI Witch()
	{
		GameObject g = Make("Witch", Vector3.zero);
		CapsuleCollider body = g.AddComponent<CapsuleCollider>();
		body.isTrigger = true;
		g.AddComponent<Rigidbody>().useGravity = false;
		g.AddComponent<AudioSource>();
		WitchAI witch = g.AddComponent<WitchAI>();
		witch.myAnimation = Clips(g, "right_shuffle", "left_shuffle", "attack", "idle");
		witch.witchZone = zone;
		// The patrol ends lie four units apart on the x axis, at the zone's height.
		witch.pointA = Make("A", new Vector3(0, 1.15f, 0)).transform;
		witch.pointB = Make("B", new Vector3(4, 1.15f, 0)).transform;
		witch.spellPrefab = SpellPrefab();
		// The wand tip sits half a unit ahead along +z and is parented to the witch so it moves
		// with her.
		witch.spellTransform = Make("Wand Tip", new Vector3(0, 1.15f, 0.5f)).transform;
		witch.spellTransform.parent = g.transform;
		witch.wandRigidbody = Prop("Dropped Wand", g.transform);
		witch.hatRigidbody = Prop("Dropped Hat", g.transform);
		witch.wandRenderer = Part("Wand", g.transform);
		witch.hatRenderer = Part("Hat", g.transform);
		witch.wandGlowRenderer = Part("Wand Glow", g.transform);
		witch.meltRenderer = Part("Body", g.transform);
		witch.attackSound = Sound("Cackle", 1);
		witch.deathSound = Sound("Melt", 1);
		return witch;
	}

	static int Spells()
	{
		return GameObject.FindGameObjectsWithTag("Spell").Length;
	}

	[Fact]
	public void Witch_PatrolsBetweenPoints_AndCastsThreeSpellsAtAPlayerInFront()
	{
		WitchAI witch = Witch();
		Step(100);
		// At x = 3 after 100 frames and back at 2 after 100 more, she has reached B at x = 4 and
		// turned.
		Assert.Equal(3, witch.transform.position.x, 1);
		Step(100);
		Assert.Equal(2, witch.transform.position.x, 1);
		Assert.Equal(0, Spells());

		// (2, 1.15, 4) puts the player four units in front of the patrol line, inside the zone.
		player.transform.position = new Vector3(2, 1.15f, 4);
		// The first spell appears within 52 frames and each next one within 50 more; after the
		// third the player is disabled and the death flag is set.
		Step(52);
		Assert.Equal(1, Spells());
		Step(50);
		Assert.Equal(2, Spells());
		Step(50);
		Assert.Equal(3, Spells());
		Assert.False(player.enabled);
		Assert.True(PlayerDeath.DeathActive);
	}

	[Fact]
	public void Spell_StopsAtGeometry_AndTheWitchKillsOnTouch()
	{
		WitchAI witch = Witch();
		// A thin wall tagged Geometry at z = 2 stands between the witch at z = 0 and the player at
		// z = 4.
		GameObject wall = Make("Wall", new Vector3(0, 1.15f, 2), "Geometry");
		wall.AddComponent<BoxCollider>().size = new Vector3(10, 3, 0.2f);
		player.transform.position = new Vector3(0, 1.15f, 4);
		Step(52);
		GameObject spell = GameObject.FindWithTag("Spell");
		Step(50);
		// A z that is unchanged 10 frames later and lies below 2 shows the spell stopped short of
		// the wall.
		Vector3 stoppedAt = spell.transform.position;
		Step(10);
		Assert.Equal(stoppedAt.z, spell.transform.position.z);
		Assert.True(stoppedAt.z < 2);
		Assert.False(spell.GetComponent<ParticleEmitter>().emit);
		Assert.True(player.enabled);
		Step(100);
		// Unity's overloaded == makes a destroyed object compare equal to null, so this checks the
		// stopped spell was removed.
		Assert.True(spell == null);

		// Placing the player on the witch must disable it within a single frame.
		player.transform.position = witch.transform.position;
		Step();
		Assert.False(player.enabled);
	}

	[Fact]
	public void WaterBucket_HeldOnAWitch_DefeatsHer_DropsHatAndWand_AndMeltsHer()
	{
		WitchAI witch = Witch();
		WaterBucket bucket = Trigger<WaterBucket>("Bucket", new Vector3(0, 1.15f, -1), 2);
		bucket.gameObject.AddComponent<AudioSource>().clip = Sound("Splash", 3);
		Step();
		// Holding Space with the bucket one unit behind her defeats the witch.
		Hold(1, KeyCode.Space);
		Assert.Equal(1, TimeTrial.witchesKilled);
		Assert.False(witch.hatRenderer.enabled || witch.wandRenderer.enabled);
		Assert.True(witch.hatRigidbody.renderer.enabled && witch.wandRigidbody.renderer.enabled);
		Assert.True(bucket.GetComponent<AudioSource>().isPlaying);
		float hatHeight = witch.hatRigidbody.position.y;
		Step(20);
		Assert.True(witch.hatRigidbody.position.y < hatHeight);
		Assert.True(witch.meltRenderer.materials[0].GetFloat("_Pull") > 0);
		// Moving the bucket away and back allows a second use; the single witch sound and the
		// unchanged kill count show that defeat counts only once.
		bucket.transform.position = new Vector3(0, 1.15f, -10);
		Step();
		bucket.transform.position = new Vector3(0, 1.15f, -1);
		Step();
		Hold(1, KeyCode.Space);
		Assert.Single(witch.GetComponent<AudioSource>().oneShots);
		Step(40);
		Assert.True(witch == null);
		Assert.Equal(1, TimeTrial.witchesKilled);
	}

	[Fact]
	public void WaypointWitch_WalksItsLoop_ThenFacesAPlayerInTheZoneAndCasts()
	{
		GameObject g = Make("Old Witch", new Vector3(0, 1.15f, 0));
		WitchAIOLD witch = g.AddComponent<WitchAIOLD>();
		witch.witchZone = zone;
		witch.spellPrefab = SpellPrefab();
		witch.wayPoints = new[] { Make("W1", new Vector3(4, 1.15f, 0)).transform, Make("W2", new Vector3(4, 1.15f, 3)).transform, Make("W3", new Vector3(0, 1.15f, 0)).transform };
		// After 12 frames she is still at x = 0 with forward x between 0.3 and 0.9, so she turns
		// toward W1 before walking.
		Step(12);
		Assert.Equal(0, g.transform.position.x);
		Assert.InRange(g.transform.forward.x, 0.3f, 0.9f);
		// By frame 170 she has reached W1 at x = 4; 25 frames later she faces +z toward W2 at (4,
		// 1.15, 3).
		Step(158);
		Assert.Equal(4, g.transform.position.x, 3);
		Step(25);
		Assert.True(g.transform.forward.z > 0.99f);
		Step(400);
		Assert.Equal(0, Spells());

		player.transform.position = new Vector3(-3, 1.15f, 0);
		// Spells are gathered in a set across frames because each may be destroyed before the loop
		// ends; the loop stops at 500 frames or three distinct spells.
		System.Collections.Generic.HashSet<GameObject> cast = new System.Collections.Generic.HashSet<GameObject>();
		bool faced = false;
		for (int i = 0; i < 500 && cast.Count < 3; i++)
		{
			Step();
			// A dot product above 0.99 means her forward is within about 8 degrees of the
			// direction to the player.
			faced |= Vector3.Dot(g.transform.forward, (player.transform.position - g.transform.position).normalized) > 0.99f;
			cast.UnionWith(GameObject.FindGameObjectsWithTag("Spell"));
		}
		Assert.True(faced);
		Assert.Equal(3, cast.Count);
		// No new spell in 100 more frames means the volley ends at three.
		Step(100);
		cast.UnionWith(GameObject.FindGameObjectsWithTag("Spell"));
		Assert.Equal(3, cast.Count);
	}
}
