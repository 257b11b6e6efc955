/*
 * Drives the level's interactive pieces through the simulated Scene, one behaviour per test:
 * doors, the breaker box, dialogue, sound settings, animation switches, followers, key binding,
 * saved data and zone radii. Each test builds only the objects it needs with Make, Trigger and
 * Player. It then advances frames with Step or sends keys with Press and checks component state,
 * the Host's recorded draws, loads and log, or the Kongregate stat totals. Restart is called where
 * a value must survive through PlayerPrefs or SaveData.
 */
using UnityEngine;
using Xunit;

public class WorldTests : Scene
{
	/// <summary>
	/// Builds a 4 by 4 room centred at (x, 0, 0) with its corners listed in order. Square("A", -2)
	/// spans x from -4 to 0 and Square("B", 2) spans 0 to 4, so the two share the edge at x = 0
	/// where the door stands.
	/// </summary>
	static Cell Square(string name, float x)
	{
		return Room(name, new Bounds(new Vector3(x, 0, 0), new Vector3(4, 2, 4)), new Vector3(x - 2, 0, -2), new Vector3(x + 2, 0, -2), new Vector3(x + 2, 0, 2), new Vector3(x - 2, 0, 2));
	}

	[Fact]
	public void Doors_OpenOnceOnInteract_SubmitTheStat_SwingAwayFromThePlayer_AndUpdateWalls()
	{
		Cell a = Square("A", -2), b = Square("B", 2);
		PlayerController player = Player(new Vector3(0, 0, 0));
		DoorOpener door = Trigger<DoorOpener>("Door", Vector3.zero, 2);
		door.myCellA = a;
		door.myCellB = b;
		Animation swing = Clips(door.gameObject, "Open");
		door.gameObject.AddComponent<AudioSource>().clip = Sound("Creak", 1);
		// Without input the open clip stays at time 0.
		Step(3);
		Assert.Equal(0, swing["Open"].time);
		// One press starts the clip and the creak and counts one "Door Opened"; a second press
		// must not count again.
		Press(KeyCode.Space);
		Assert.Equal(1, Kongregate.totals["Door Opened"]);
		Assert.True(swing["Open"].time > 0);
		Assert.True(door.GetComponent<AudioSource>().isPlaying);
		Press(KeyCode.Space);
		Assert.Equal(1, Kongregate.totals["Door Opened"]);
		// After one step, position2D.y follows the moved vertex's z of 2.5, so a wall's 2D
		// position maps world z onto y.
		a.walls[2].vert.position = new Vector3(0.5f, 0, 2.5f);
		Step();
		Assert.Equal(2.5f, a.walls[2].position2D.y);

		OmniDoorOpener omni = Trigger<OmniDoorOpener>("Omni Door", new Vector3(10, 0, 0), 2);
		omni.myCellA = a;
		omni.myCellB = b;
		Animation omniSwing = Clips(omni.gameObject, "DoorOpenClockwise", "DoorOpenCounterClockwise");
		omni.gameObject.AddComponent<AudioSource>().clip = Sound("Creak", 1);
		omni.hingePoint = Make("Hinge", new Vector3(11, 0, 0)).transform;
		omni.frontFollow = Make("Front", new Vector3(10, 0, 1)).AddComponent<FixedFollow>();
		omni.backFollow = Make("Back", new Vector3(10, 0, -1)).AddComponent<FixedFollow>();
		omni.frontFollow.followTransform = omni.backFollow.followTransform = player.transform;
		// With the player at z = 0.5, on the front side, the door must swing clockwise; the back
		// follower is switched off and moved to the hinge at (11, 0, 0) while the front one keeps
		// following.
		player.transform.position = new Vector3(10, 0, 0.5f);
		Step();
		Press(KeyCode.Space);
		Assert.True(omniSwing.IsPlaying("DoorOpenClockwise"));
		Assert.False(omni.backFollow.enabled);
		Assert.True(omni.frontFollow.enabled);
		// Vectors are compared through ToString, which rounds to one decimal, so tiny float error
		// cannot fail the check.
		Assert.Equal(new Vector3(11, 0, 0).ToString(), omni.backFollow.transform.position.ToString());
		Assert.Equal(2, Kongregate.totals["Door Opened"]);
	}

	[Fact]
	public void BreakerBox_WithTheCircuitBreaker_FadesInAndLoadsTheNextLevel()
	{
		PlayerController player = Player(Vector3.zero);
		// The first press picks up the breaker lying at the player's feet, and it becomes the
		// current item.
		PlayerInventory inventory = Inventory(player, "CircuitBreaker");
		Trigger<Pickup>("CircuitBreaker", Vector3.zero, 2);
		Camera visibility = Make("Visibility Camera", Vector3.zero, "VisibilityCamera").AddComponent<Camera>();
		BreakerBox box = Trigger<BreakerBox>("Breaker Box", new Vector3(10, 0, 0), 2);
		box.gameObject.AddComponent<AudioSource>().clip = Sound("Power", 1);
		AnimationActivator sparks = box.gameObject.AddComponent<AnimationActivator>();
		sparks.myAnimation = Clips(box.gameObject, "Sparks");
		sparks.animationName = "Sparks";
		box.nextLevelName = "Floor_01";
		box.LevelStatName = "Floor 1 Cleared";
		Step();
		Press(KeyCode.Space);
		Assert.Equal("CircuitBreaker", inventory.GetCurItemName());

		player.transform.position = new Vector3(10, 0, 0);
		Step();
		// At the box with the breaker held, interacting disables the player and plays the power
		// sound.
		Press(KeyCode.Space);
		Assert.False(player.enabled);
		Assert.True(box.GetComponent<AudioSource>().isPlaying);
		// After 48 frames the visibility camera's red is about 0.5 and nothing has loaded; by
		// frame 103 Floor_01 has loaded, the stat has been recorded once and no error has been
		// logged.
		Step(48);
		Assert.Equal(0.5f, visibility.backgroundColor.r, 1);
		Assert.Empty(Host.loadedLevels);
		Step(55);
		Assert.Equal(new[] { "Floor_01" }, Host.loadedLevels);
		Assert.Equal(1, Kongregate.totals["Floor 1 Cleared"]);
		Assert.DoesNotContain(Host.log, line => line.StartsWith("Error"));
	}

	[Fact]
	public void Dialogue_ShowsALineAPress_PausesPlay_AndTheLastLineClosesIt()
	{
		// The dialogue GUI sits on the main camera; the test reads its output through Texts() and
		// Host.drawn.
		Make("Main Camera", Vector3.zero, "MainCamera").AddComponent<DialogGUI>();
		PlayerController player = Player(new Vector3(0, 0, -10));
		InteractionDialog talk = Trigger<InteractionDialog>("Talk", Vector3.zero, 3);
		talk.speechText = new[] { "Hello.", "Who's there?", "Run!" };
		talk.focusPic = new[] { Picture("Butler"), Picture("Maid"), Picture("Butler") };
		Step();
		player.transform.position = Vector3.zero;
		// Entering the trigger shows the first line with its picture, disables the player and sets
		// enemySpeed to 0.
		Step(2);
		Assert.Contains("Hello.", Texts());
		Assert.Contains(Host.drawn, d => d.image != null && d.image.name == "Butler");
		Assert.False(player.enabled);
		Assert.Equal(0, PlayerController.enemySpeed);
		Press(KeyCode.Space);
		Assert.Contains("Who's there?", Texts());
		// Each press advances one line and the last line adds the continue prompt; one more press
		// clears the drawing and restores the player and enemySpeed 1.
		Press(KeyCode.Space);
		Assert.Contains("Run!", Texts());
		Assert.Contains("PRESS SPACE\nTO CONTINUE", Texts());
		Press(KeyCode.Space);
		Assert.Empty(Host.drawn);
		Assert.True(player.enabled);
		Assert.Equal(1, PlayerController.enemySpeed);
		// 26 frames later the dialogue object has been destroyed and inDialog has been cleared.
		Step(26);
		Assert.True(talk == null);
		Assert.False(InteractionDialog.inDialog);

		// A second dialogue is left halfway: walking out closes it and restores play just as
		// finishing it would.
		talk = Trigger<InteractionDialog>("Talk", new Vector3(10, 0, 0), 3);
		talk.speechText = new[] { "Hello.", "Run!" };
		talk.focusPic = new[] { Picture("Butler"), Picture("Maid") };
		player.transform.position = new Vector3(10, 0, 0);
		Step(2);
		Assert.Equal(0, PlayerController.enemySpeed);
		player.transform.position = Vector3.zero;
		Step();
		Assert.True(talk == null);
		Assert.True(player.enabled);
		Assert.Equal(1, PlayerController.enemySpeed);
	}

	[Fact]
	public void Sound_FollowsTheSavedLevels_AndPausesWhileThePlayerIsInside()
	{
		// The adjusters scale by the saved levels. Music gives 0.8 × 0.5 = 0.4, and the effect at
		// its default 1 gives 0.25. Raising music to 1 brings back 0.8, so the source's own volume
		// is the base and the scaling does not compound.
		SaveData.musicLevel = 0.5f;
		SaveData.sfxLevel = 0.25f;
		AudioSource music = Make("Music", Vector3.zero).AddComponent<AudioSource>();
		music.volume = 0.8f;
		music.clip = Sound("Theme", 10);
		music.Play();
		music.gameObject.AddComponent<MusicAdjuster>();
		AudioSource effect = Make("Drip", Vector3.zero).AddComponent<AudioSource>();
		effect.gameObject.AddComponent<SfxAdjuster>();
		Step();
		Assert.Equal(0.4f, music.volume, 4);
		Assert.Equal(0.25f, effect.volume, 4);
		SaveData.musicLevel = 1;
		Step();
		Assert.Equal(0.8f, music.volume, 4);

		PlayerController player = Player(new Vector3(0, 0, -10));
		Trigger<AudioPauseTrigger>("Hush", Vector3.zero, 2).myAudioSource = music;
		Step();
		// Inside the trigger the music pauses and its time holds; leaving resumes it, so its time
		// grows past pausedAt.
		player.transform.position = Vector3.zero;
		Step();
		float pausedAt = music.time;
		Step(10);
		Assert.False(music.isPlaying);
		Assert.Equal(pausedAt, music.time);
		player.transform.position = new Vector3(0, 0, -10);
		Step(10);
		Assert.True(music.isPlaying);
		Assert.True(music.time > pausedAt);
	}

	[Fact]
	public void AnimationSwitches_RunOnlyWhileActivatedOrWhileThePlayerIsOutside()
	{
		GameObject fan = Make("Fan", Vector3.zero);
		AnimationActivator activator = fan.AddComponent<AnimationActivator>();
		activator.myAnimation = Clips(fan, "Spin");
		activator.animationName = "Spin";
		// With loops off, the clip advances only in frames where Activate was sent: one message
		// adds exactly dt and five idle frames add nothing.
		activator.loops = false;
		AnimationState spin = activator.myAnimation["Spin"];
		Step();
		float rest = spin.time;
		fan.SendMessage("Activate");
		Step();
		Assert.Equal(rest + dt, spin.time, 4);
		Step(5);
		Assert.Equal(rest + dt, spin.time, 4);
		// 80 activated frames run the clip to its end, where normalizedTime reads 1.
		for (int i = 0; i < 80; i++)
		{
			fan.SendMessage("Activate");
			Step();
		}
		Assert.Equal(1, spin.normalizedTime);

		PlayerController player = Player(new Vector3(0, 0, -10));
		// The trigger's animation plays while the player is outside, passing 0.15 after 10 frames,
		// and holds its time once the player stands inside.
		AnimationTrigger curtain = Trigger<AnimationTrigger>("Curtain", Vector3.zero, 2);
		curtain.myAnimation = Clips(curtain.gameObject, "Sway");
		AnimationState sway = curtain.myAnimation["Sway"];
		Step(10);
		Assert.True(sway.time > 0.15f);
		player.transform.position = Vector3.zero;
		Step(2);
		float held = sway.time;
		Step(10);
		Assert.Equal(held, sway.time);
	}

	[Fact]
	public void Followers_KeepTheirObjectsOnFacingOrCopyingTheirTargets()
	{
		Transform target = Make("Target", Vector3.zero).transform;
		FixedFollow follower = Make("Follower", new Vector3(1, 0, 0)).AddComponent<FixedFollow>();
		follower.followTransform = target;
		SatelliteFollower satellite = Make("Satellite", new Vector3(5, 5, 5)).AddComponent<SatelliteFollower>();
		satellite.followPoint = target;
		LookAt watcher = Make("Watcher", new Vector3(0, 0, -5)).AddComponent<LookAt>();
		watcher.target = target;
		MainCamera(Vector3.zero, Quaternion.identity);
		Host.SetMousePosition(new Vector3(Screen.width / 2, Screen.height / 2, 0));
		FollowCursor cursor = Make("Cursor", Vector3.zero).AddComponent<FollowCursor>();
		RotationIdentityFixer upright = Make("Lamp", Vector3.zero).AddComponent<RotationIdentityFixer>();
		upright.transform.parent = target;
		GameObject model = Make("Model", Vector3.zero);
		DependentModel dependent = Make("Owner", Vector3.zero).AddComponent<DependentModel>();
		dependent.model = model;
		ParticleEmitter smoke = Make("Smoke", Vector3.zero).AddComponent<ParticleEmitter>();
		ParticleMime mime = Make("Mime", Vector3.zero).AddComponent<ParticleMime>();
		mime.gameObject.AddComponent<ParticleEmitter>();
		mime.mimicEmitter = smoke;
		// A first step runs every component at the starting pose before the target moves and
		// turns.
		Step();

		target.position = new Vector3(2, 0, 0);
		target.rotation = Quaternion.Euler(0, 90, 0);
		smoke.particles = new Particle[3];
		Step();
		// The follower's starting offset (1, 0, 0), turned by the target's 90 degree yaw, becomes
		// (0, 0, -1), placing it at (2, 0, -1).
		Assert.Equal(new Vector3(2, 0, -1).ToString(), follower.transform.position.ToString());
		Assert.Equal(target.position.ToString(), satellite.transform.position.ToString());
		Assert.Equal(0, Quaternion.Angle(target.rotation, satellite.transform.rotation), 2);
		// From (0, 0, -5) the direction to the target at (2, 0, 0) is (2, 0, 5).
		Assert.Equal(new Vector3(2, 0, 5).normalized.ToString(), watcher.transform.forward.ToString());
		// With the mouse at the screen centre and the camera at the origin facing +z, the cursor
		// object lands six units ahead.
		Assert.Equal(new Vector3(0, 0, 6).ToString(), cursor.transform.position.ToString());
		// The lamp is parented to the turned target yet keeps identity rotation.
		Assert.Equal(0, Quaternion.Angle(Quaternion.identity, upright.transform.rotation), 2);
		// The mime copies the three particles of the emitter it mimics.
		Assert.Equal(3, mime.particleEmitter.particles.Length);
		// Disabling the owner deactivates its model, and enabling it brings the model back.
		dependent.enabled = false;
		Assert.False(model.active);
		dependent.enabled = true;
		Assert.True(model.active);
	}

	[Fact]
	public void CustomInput_WritesTheDefault_KeepsARebind_AndRejectsAnUnknownButton()
	{
		// The first read writes Space as the default under "InteractKeyBind", and a rebind to
		// Return survives a restart. For "Jump" the name is empty and GetKey throws.
		Assert.Equal(KeyCode.Space, CustomInput.GetKey("Interact"));
		Assert.Equal((int)KeyCode.Space, PlayerPrefs.GetInt("InteractKeyBind"));
		CustomInput.SetKey("Interact", KeyCode.Return);
		Restart();
		Assert.Equal("Return", CustomInput.GetKeyName("Interact"));
		Assert.Equal("", CustomInput.GetKeyName("Jump"));
		Assert.Throws<System.NullReferenceException>(() => CustomInput.GetKey("Jump"));
	}

	[Fact]
	public void SaveData_KeepsSettingsInRange_UnlocksAndResetsLevels_AcrossRestarts()
	{
		// The setters clamp music and sfx to between 0 and 1 and turn sensitivity to at least 0.2;
		// a sensitivity of 5 reads back as 1.2 after a restart.
		SaveData.musicLevel = 2;
		SaveData.sfxLevel = -1;
		SaveData.turnSensitivity = 0;
		Assert.Equal(1, SaveData.musicLevel);
		Assert.Equal(0, SaveData.sfxLevel);
		Assert.Equal(0.2f, SaveData.turnSensitivity, 4);
		SaveData.turnSensitivity = 5;
		Assert.True(SaveData.GetUnlocked(0));
		Assert.False(SaveData.GetUnlocked(4));
		// Saving Floor_04 unlocks index 4 but not 5 or 6, and GetLevel(4) returns that name; the
		// reset relocks it while level 0 stays unlocked.
		SaveData.SaveLevel("Floor_04");
		Restart();
		Assert.Equal(1.2f, SaveData.turnSensitivity, 4);
		Assert.True(SaveData.GetUnlocked(4));
		Assert.False(SaveData.GetUnlocked(5) || SaveData.GetUnlocked(6));
		Assert.Equal("Floor_04", SaveData.GetLevel(4));
		SaveData.ResetSavedLevels();
		Restart();
		Assert.False(SaveData.GetUnlocked(4));
		Assert.True(SaveData.GetUnlocked(0));
	}

	[Fact]
	public void Zones_CompareFlatDistancesWithTheirRadii()
	{
		// Both zones sit at (0, 1, 0) and ignore height: a point 40 units up but 3.5 across lies
		// within the ghost's wander and attack radii but not its return radius.
		GhostZone ghostZone = Make("Ghost Zone", new Vector3(0, 1, 0)).AddComponent<GhostZone>();
		WitchZone witchZone = Make("Witch Zone", new Vector3(0, 1, 0)).AddComponent<WitchZone>();
		Vector3 high = new Vector3(3.5f, 40, 0);
		Assert.True(ghostZone.InWanderRadius(high) && ghostZone.InAttackRadius(high) && !ghostZone.InReturnRadius(high));
		// (3, 0, 3.5) is about 4.61 from the centre on the flat: past the wander radius but inside
		// both attack radii.
		Vector3 far = new Vector3(3, 0, 3.5f);
		Assert.False(ghostZone.InWanderRadius(far));
		Assert.True(ghostZone.InAttackRadius(far) && witchZone.InAttackRadius(far));
		// A flat distance of exactly 5 is outside the ghost's attack radius, and 5.01 is outside
		// the witch's at any height.
		Assert.False(ghostZone.InAttackRadius(new Vector3(5, 1, 0)) || witchZone.InAttackRadius(new Vector3(0, -9, 5.01f)));
	}
}
