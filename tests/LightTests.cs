/*
 * Builds three rooms out of cells and walls, joins two of them through a portal, and steps the
 * light cone and ghosts frame by frame. It checks what the cone lights, which cells are shown, and
 * how a ghost moves between its states under light, chase, teleport, return, attack and the
 * vacuum. Each test starts from the fresh scene the base class sets up and steps it at 50 frames a
 * second, so a frame count divided by 50 gives seconds.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Room A (x -2..2, z -2..2) opens through a portal in its north wall (x -1..1) into room B
/// (z 2..6); room C lies east of A with no portal. The light stands at (0, -1) in A, facing north.
/// </summary>
public class LightTests : Scene
{
	Cell a, b, c;

	void Rooms()
	{
		// Walls run from corner i to corner i+1, so A's wall 3 is the portal gap from (1, 2) to
		// (-1, 2) and B's wall 1 is the same gap from (-1, 2) to (1, 2); Join links exactly those
		// two. C shares A's east wall at x = 2 but has no portal.
		a = Room("A", new Bounds(new Vector3(0, 0, 0), new Vector3(4, 2, 4)), new Vector3(-2, 0, -2), new Vector3(2, 0, -2), new Vector3(2, 0, 2), new Vector3(1, 0, 2), new Vector3(-1, 0, 2), new Vector3(-2, 0, 2));
		b = Room("B", new Bounds(new Vector3(0, 0, 4), new Vector3(4, 2, 4)), new Vector3(-2, 0, 2), new Vector3(-1, 0, 2), new Vector3(1, 0, 2), new Vector3(2, 0, 2), new Vector3(2, 0, 6), new Vector3(-2, 0, 6));
		c = Room("C", new Bounds(new Vector3(4, 0, 0), new Vector3(4, 2, 4)), new Vector3(2, 0, -2), new Vector3(6, 0, -2), new Vector3(6, 0, 2), new Vector3(2, 0, 2));
		Join(a, 3, b, 1);
	}

	static bool Shown(Cell cell)
	{
		// A cell counts as shown when the first MeshRenderer under it is enabled; Room gives each
		// cell just one, its floor.
		return cell.GetComponentInChildren<MeshRenderer>().enabled;
	}

	/// <summary>
	/// A trigger capsule of radius 0.3 and height 1, which the box raycasts treat as a 0.6 by 1 by
	/// 0.6 box, plus an audio source, a smoke emitter that starts off, daze stars holding one star
	/// renderer, and separate mesh and stencil renderers as children.
	/// </summary>
	GhostAI Ghost(Vector3 at, GhostZone zone)
	{
		GameObject g = Make("Ghost", at);
		CapsuleCollider body = g.AddComponent<CapsuleCollider>();
		body.radius = 0.3f;
		body.height = 1;
		body.isTrigger = true;
		g.AddComponent<AudioSource>();
		g.AddComponent<ParticleEmitter>().emit = false;
		GameObject stars = Make("Stars", at + Vector3.up);
		stars.transform.parent = g.transform;
		GameObject star = Make("Star", at + Vector3.up);
		star.transform.parent = stars.transform;
		star.AddComponent<MeshRenderer>();
		GameObject mesh = Make("Mesh", at), stencil = Make("Stencil", at);
		mesh.transform.parent = stencil.transform.parent = g.transform;
		GhostAI ghost = g.AddComponent<GhostAI>();
		ghost.anchorPoint = zone;
		ghost.dazeStars = stars.AddComponent<DazeStars>();
		ghost.myMeshRenderers = new[] { mesh.AddComponent<MeshRenderer>() };
		ghost.myStencilRenderers = new[] { stencil.AddComponent<MeshRenderer>() };
		ghost.smokeEmitter = g.GetComponent<ParticleEmitter>();
		ghost.chaseNoise = Sound("Chase", 1);
		return ghost;
	}

	static GhostZone Zone(Vector3 at)
	{
		return Make("Ghost Zone", at).AddComponent<GhostZone>();
	}

	[Fact]
	public void LightCone_FollowsWallsThroughPortal_AndShowsOnlyReachedCells()
	{
		Rooms();
		LightCaster light = Flashlight(new Vector3(0, 0, -1));
		Step();
		// (0, 1) lies straight ahead in A, and (0, 4) lies straight ahead in B through the portal
		// gap.
		Assert.True(light.InsideLight(new Vector3(0, 0, 1)));
		Assert.True(light.InsideLight(new Vector3(0, 0, 4)));
		// (1.8, 3) is in B, but the line from the light at (0, -1) crosses the wall z = 2 at x =
		// 1.8 × 3 / 4 = 1.35, past the gap's edge at x = 1, so the wall cuts it off.
		Assert.False(light.InsideLight(new Vector3(1.8f, 0, 3)));
		// (1.9, -0.5) is in A, near its east wall, to the side of a light that faces north.
		Assert.False(light.InsideLight(new Vector3(1.9f, 0, -0.5f)));
		Assert.Equal(11, light.GetComponent<MeshFilter>().mesh.vertices.Length);
		Assert.True(Shown(a));
		Assert.True(Shown(b));
		Assert.False(Shown(c));

		// Euler(0, 90, 0) turns the caster from +z to +x, so the cone points at A's east wall and
		// away from the portal.
		light.transform.rotation = Quaternion.Euler(0, 90, 0);
		Step();
		Assert.False(Shown(b));
		Assert.False(light.InsideLight(new Vector3(0, 0, 4)));
		Assert.True(light.InsideLight(new Vector3(1.9f, 0, -0.5f)));
	}

	[Fact]
	public void LightCone_LightsNothingWhenSomethingBlocksTheCamera()
	{
		Rooms();
		LightCaster light = Flashlight(new Vector3(0, 0, -1));
		// The beam box sits at (0, 5, -1), between the camera at height 20 and the caster below
		// it, on the only layer the cone treats as blocking.
		light.blockingLayers = 1 << 8;
		GameObject beam = Make("Beam", new Vector3(0, 5, -1));
		beam.layer = 8;
		beam.AddComponent<BoxCollider>();
		Step();
		Assert.False(light.InsideLight(new Vector3(0, 0, 1)));
		// A stays shown while B does not, and nothing is lit.
		Assert.True(Shown(a));
		Assert.False(Shown(b));
	}

	[Fact]
	public void Ghost_CaughtInLight_IsStunnedThenChasesThePlayer()
	{
		Rooms();
		LightCaster light = Flashlight(new Vector3(0, 0, -1));
		PlayerController player = Player(new Vector3(-1.5f, 1.15f, -1.5f));
		GhostAI ghost = Ghost(new Vector3(0, 0.5f, 1), Zone(new Vector3(0, 0.5f, 1)));
		// The ghost at (0, 1) stands in the lit part of A, so three frames are enough to stun it.
		Step(3);
		Assert.Equal(GhostAI.GhostState.Stunned, ghost.currentState);
		Assert.True(ghost.dazeStars.starsActive);

		light.transform.rotation = Quaternion.Euler(0, 90, 0);
		// 135 frames (2.7 seconds) with the cone turned away let the stun wear off and the chase
		// begin; the stars go out and the chase sound is the first one-shot played.
		Step(135);
		Assert.Equal(GhostAI.GhostState.Chasing, ghost.currentState);
		Assert.False(ghost.dazeStars.starsActive);
		Assert.Equal("Chase", ghost.GetComponent<AudioSource>().oneShots[0].Key.name);
		float before = Vector3.Distance(ghost.transform.position, player.transform.position);
		// Over 20 frames (0.4 seconds) the chase must close more than 0.2 units of the gap to the
		// player in the far corner.
		Step(20);
		Assert.True(Vector3.Distance(ghost.transform.position, player.transform.position) < before - 0.2f);
	}

	[Fact]
	public void Ghost_WandersAndIdlesInItsZone_ReturnsWhenItStrays_TeleportsNearThePlayer_AndKillsOnTouch()
	{
		// The light is placed far off at (50, 50) so it never reaches the ghost.
		Flashlight(new Vector3(50, 0, 50));
		GhostZone zone = Zone(Vector3.zero);
		GhostAI ghost = Ghost(Vector3.zero, zone);
		PlayerController player = Player(new Vector3(30, 1.15f, 0));
		bool idled = false, returned = false;
		float farthest = 0;
		// 1500 frames (30 seconds) of wandering must include an idle spell and a return, and the
		// farthest the ghost gets from its zone must be about 4 units.
		for (int i = 0; i < 1500; i++)
		{
			Step();
			idled |= ghost.currentState == GhostAI.GhostState.Idle;
			returned |= ghost.currentState == GhostAI.GhostState.Returning;
			farthest = Mathf.Max(farthest, Vector3.Distance(ghost.transform.position, zone.position));
		}
		Assert.True(idled && returned);
		Assert.InRange(farthest, 3.9f, 4.1f);

		// The player is kept 3 units east of the ghost every frame, so the chase never reaches it,
		// and the loop waits up to 20 seconds for the ghost to teleport.
		player.transform.position = ghost.transform.position + new Vector3(3, 0, 0);
		ghost.SwitchToState(GhostAI.GhostState.Chasing);
		bool teleported = false;
		for (int i = 0; i < 1000 && !teleported; i++)
		{
			Step();
			teleported = ghost.currentState == GhostAI.GhostState.Teleporting;
			player.transform.position = ghost.transform.position + new Vector3(3, 0, 0);
		}
		Assert.True(teleported);
		// The mesh renderer is hidden while teleporting and shown again once the teleport ends.
		Assert.False(ghost.myMeshRenderers[0].enabled);
		Vector3 playerAt = player.transform.position;
		while (ghost.currentState == GhostAI.GhostState.Teleporting)
			Step();
		Assert.True(ghost.myMeshRenderers[0].enabled);
		// The ghost must land 2 to 4 units from where the player stood, measured in the horizontal
		// plane by giving the player's spot the ghost's own height.
		Assert.InRange(Vector3.Distance(ghost.transform.position, new Vector3(playerAt.x, ghost.transform.position.y, playerAt.z)), 2, 4);

		// At 4.8 units from its zone at the origin, beyond the roughly 4 it wanders, and with the
		// player 20 units away, the ghost must head back within 2 seconds.
		ghost.transform.position = new Vector3(4.8f, 0.5f, 0);
		player.transform.position = new Vector3(20, 1.15f, 0);
		Step(100);
		Assert.Equal(GhostAI.GhostState.Returning, ghost.currentState);

		// With the player placed on the ghost, the attack disables the player and starts the
		// death.
		player.transform.position = ghost.transform.position;
		Step(2);
		Assert.Equal(GhostAI.GhostState.Attacking, ghost.currentState);
		Assert.False(player.enabled);
		Assert.True(PlayerDeath.DeathActive);

		// A ghost that attacks after PlayerDeath's Update, in the frame that reloads, starts no
		// second death in the reloaded level.
		player.gameObject.AddComponent<PlayerDeath>();
		Make("Visibility", Vector3.zero).AddComponent<VisibilityCulling>();
		Ghost(player.transform.position, zone).SwitchToState(GhostAI.GhostState.Attacking);
		Step(2);
		Assert.Equal(new[] { "Floor_00" }, Host.loadedLevels);
		// The reloaded level gets its own player and death handler. 100 frames is longer than the
		// 55 that the death fade and reload take in PlayerTests, so a second death would have
		// shown a second load.
		Player(Vector3.zero).gameObject.AddComponent<PlayerDeath>();
		Make("Visibility", Vector3.zero).AddComponent<VisibilityCulling>();
		Step(100);
		Assert.Equal(new[] { "Floor_00" }, Host.loadedLevels);
	}

	[Fact]
	public void Vacuum_HeldOnAGhost_DefeatsAndPullsItForTwoSeconds_WithItsSounds()
	{
		// Placed far off again, so the light plays no part in this test.
		Flashlight(new Vector3(50, 0, 50));
		PlayerController player = Player(new Vector3(0, 1.15f, -5));
		GhostAI ghost = Ghost(new Vector3(0, 1, 0.5f), Zone(new Vector3(0, 1, 0.5f)));
		GameObject nozzle = Make("Vacuum", new Vector3(0, 1, 0));
		nozzle.transform.parent = player.transform;
		// The suction trigger is a 2-unit box around (0, 1, 0), which holds the ghost at (0, 1,
		// 0.5).
		Vacuum vacuum = Trigger<Vacuum>("Suction", new Vector3(0, 1, 0), 2);
		vacuum.gameObject.AddComponent<AudioSource>();
		vacuum.vacuumModel = nozzle;
		vacuum.vacuumSuctionPoint = nozzle.transform;
		// TurnOn lasts 0.505 seconds, about 25 frames, so it has ended by the 31st frame of
		// holding, when the Run clip is looping.
		vacuum.turnOnSound = Sound("TurnOn", 0.505f);
		vacuum.runSound = Sound("Run", 1);
		vacuum.turnOffSound = Sound("TurnOff", 1);
		AudioSource audio = vacuum.GetComponent<AudioSource>();
		Step();

		Hold(1, KeyCode.Space);
		// A single frame of holding Space already defeats the ghost, counts it and takes control
		// from the player.
		Assert.Equal(GhostAI.GhostState.Defeated, ghost.currentState);
		Assert.Equal(1, TimeTrial.ghostsKilled);
		Assert.False(player.enabled);
		Assert.Equal("TurnOn", audio.clip.name);
		Hold(30, KeyCode.Space);
		Assert.Equal("Run", audio.clip.name);
		Assert.True(audio.loop && audio.isPlaying);
		Assert.NotEqual(0, ghost.myMeshRenderers[0].materials[0].GetVector("_Pull").w);
		Hold(75, KeyCode.Space);
		// After 106 frames of suction, a little over two seconds, the ghost has been destroyed; ==
		// null holds because UnityEngine.Object compares a destroyed object as equal to null.
		Assert.True(ghost == null);
		Assert.True(player.enabled);
		Step();
		// Letting go of Space plays TurnOff, and the kill is not counted a second time.
		Assert.Equal("TurnOff", audio.clip.name);
		Assert.Equal(1, TimeTrial.ghostsKilled);
		Step(30);
		// TurnOff lasts one second, 50 frames: it is still playing after 31 frames and has stopped
		// after 56.
		Assert.True(audio.isPlaying);
		Step(25);
		Assert.False(audio.isPlaying);
	}
}
