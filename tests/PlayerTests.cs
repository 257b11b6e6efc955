/*
 * Drives the player, its camera, the death fade, pickups, end screens, look triggers and the
 * screenshot key with held and pressed keys in the stepped scene. It checks positions, rotations,
 * HUD text and loaded levels. Each step is 0.02 seconds, so 50 frames make one second of play.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class PlayerTests : Scene
{
	[Fact]
	public void Player_MovesAndTurns_AtItsHeight_CameraKeepsOffset_WalkFollowsSpeed()
	{
		// At half turn sensitivity, 50 frames of right arrow turn the player 60 degrees.
		SaveData.turnSensitivity = 0.5f;
		PlayerController player = Player(new Vector3(0, 1.15f, 0));
		PlayerAnimationController walker = player.gameObject.AddComponent<PlayerAnimationController>();
		walker.playerAnimation = Clips(player.gameObject, "walk");
		// The camera starts at offset (1, 10, -5) from the player and must keep that offset.
		Transform camera = Make("Camera", new Vector3(1, 10, -5)).transform;
		camera.gameObject.AddComponent<FixedFollowPlayer>().playerTransform = player.transform;
		Step();

		// One second forward moves the player 3 units, and the walk clip plays at that same speed
		// of 3.
		Hold(50, KeyCode.UpArrow);
		Assert.Equal(3, player.transform.position.z, 2);
		Assert.Equal(3, walker.playerAnimation["walk"].speed, 2);
		Assert.Equal(new Vector3(1, 10, -2).ToString(), camera.position.ToString());
		// Two frames after the key is let go, the walk clip stops.
		Step(2);
		Assert.Equal(0, walker.playerAnimation["walk"].speed);
		// One second backward moves the player back only 1.5 units, half the forward speed.
		Hold(50, KeyCode.DownArrow);
		Assert.Equal(1.5f, player.transform.position.z, 2);

		// Lifted one unit above its height, the player is back at y 1.15 after the turn.
		player.transform.position += Vector3.up;
		Hold(50, KeyCode.RightArrow);
		Assert.Equal(1.15f, player.transform.position.y, 4);
		Assert.Equal(60, Quaternion.Angle(Quaternion.identity, player.transform.rotation), 1);
		// A positive forward.x after turning right means a clockwise turn seen from above.
		Assert.True(player.transform.forward.x > 0);
	}

	[Fact]
	public void Level_OpensFromBlackToWhite_AndDeathFadesToBlackAndReloads()
	{
		PlayerController player = Player(Vector3.zero);
		player.gameObject.AddComponent<PlayerDeath>();
		player.gameObject.AddComponent<PlayerLookAt>();
		VisibilityCulling culling = Make("Visibility", Vector3.zero).AddComponent<VisibilityCulling>();
		Step();
		// One frame in, the level is still nearly black; after 51 frames the tint, and the global
		// _StencilTint with it, is fully white.
		Assert.True(culling.stencilTint.r < 0.05f);
		Step(50);
		Assert.Equal(1, culling.stencilTint.r);
		Assert.Equal(Color.white.ToString(), Shader.GetGlobalColor("_StencilTint").ToString());

		PlayerLookAt.Look(Vector3.right, 2);
		Step();
		// 25 frames after the death the fade is partway done and nothing has loaded; by 55 frames
		// Floor_00 has reloaded and the death flag is cleared.
		PlayerDeath.Die();
		Assert.True(PlayerDeath.DeathActive);
		Step(25);
		Assert.InRange(culling.stencilTint.r, 0.1f, 0.9f);
		Assert.Empty(Host.loadedLevels);
		Step(30);
		Assert.Equal(new[] { "Floor_00" }, Host.loadedLevels);
		Assert.False(PlayerDeath.DeathActive);
	}

	[Fact]
	public void Pickups_AreHeldAndSwapped_AndTheHudNamesTheHeldItem()
	{
		PlayerController player = Player(Vector3.zero);
		// Slot 0 holds the Vacuum model and slot 1 the WaterBucket, and the pickups below carry
		// the same names.
		PlayerInventory inventory = Inventory(player, "Vacuum", "WaterBucket");
		// Both pickups are 2-unit trigger boxes: the vacuum's encloses the player at the origin,
		// and the bucket's is 10 units east.
		Pickup vacuum = Trigger<Pickup>("Vacuum", Vector3.zero, 2);
		Pickup bucket = Trigger<Pickup>("WaterBucket", new Vector3(10, 0, 0), 2);
		Step();
		Assert.Contains("Current Item-\nNo Item", Texts());
		Assert.Contains(Host.drawn, d => d.image != null && d.image.name == "NoItemIcon");

		// Picking up shows the held model in slot 0 and hides the pickup in the world.
		Press(KeyCode.Space);
		Assert.True(inventory.items[0].active);
		Assert.False(vacuum.gameObject.active);
		Assert.Contains("Current Item-\nVacuum", Texts());
		Assert.Contains(Host.drawn, d => d.image != null && d.image.name == "VacuumIcon");

		// Moving onto the bucket and pressing again swaps the items: the vacuum pickup is dropped,
		// active and unparented, at the player's spot, and the bucket's pickup is hidden.
		player.transform.position = new Vector3(10, 0, 0);
		Step();
		Press(KeyCode.Space);
		Assert.Equal("WaterBucket", inventory.GetCurItemName());
		Assert.False(inventory.items[0].active);
		Assert.True(inventory.items[1].active && vacuum.gameObject.active && !bucket.gameObject.active);
		Assert.Equal(new Vector3(10, 0, 0).ToString(), vacuum.transform.position.ToString());
		Assert.True(vacuum.transform.parent == null);
		// The HUD writes the bucket as Water Bucket, with a space.
		Assert.Contains("Current Item-\nWater Bucket", Texts());

		// A second, simpler pickup script in a fresh scene: its status text names the object it
		// took, and the taken key is hidden with its trigger turned off.
		Host.Reset("Floor_00");
		GameObject holder = Make("Player", Vector3.zero, "Player");
		holder.AddComponent<CapsuleCollider>();
		PlayerPickup pickup = holder.AddComponent<PlayerPickup>();
		pickup.status = Make("Status", Vector3.zero).AddComponent<GUIText>();
		GameObject key = Make("Key", Vector3.zero);
		key.AddComponent<BoxCollider>().isTrigger = true;
		Step();
		Assert.Equal("No Item", pickup.status.text);
		Press(KeyCode.Space);
		Assert.Equal("Key", pickup.status.text);
		Assert.False(key.active || key.collider.isTrigger);
	}

	[Fact]
	public void Inventory_PickupNotAnItem_LeavesTheHeldOneHeld()
	{
		PlayerController player = Player(Vector3.zero);
		PlayerInventory inventory = Inventory(player, "Vacuum");
		Pickup vacuum = Trigger<Pickup>("Vacuum", Vector3.zero, 2);
		// Rock matches no inventory slot.
		Pickup rock = Trigger<Pickup>("Rock", new Vector3(10, 0, 0), 2);
		Step();
		Press(KeyCode.Space);
		player.transform.position = new Vector3(10, 0, 0);
		Step();
		// Pressing at the rock changes nothing: the vacuum stays held and parented to the player,
		// and the rock stays in the world.
		Press(KeyCode.Space);
		Assert.Equal("Vacuum", inventory.GetCurItemName());
		Assert.True(inventory.items[0].active);
		Assert.False(vacuum.gameObject.active);
		Assert.True(rock.gameObject.active);
		Assert.Equal(player.transform, vacuum.transform.parent);
	}

	[Fact]
	public void EndScreenAndEscape_GoToTheMenuOfThePlatform_WinMenuShowsTheKey()
	{
		// Off the web, Space on the end screen loads MainMenu; on the web player it loads
		// MainMenuWeb.
		Make("End", Vector3.zero).AddComponent<EndScreen>();
		Make("Win", Vector3.zero).AddComponent<WinMenu>();
		Step();
		Assert.Contains("SPACE TO CONTINUE", Texts());
		Press(KeyCode.Space);
		Assert.Equal(new[] { "MainMenu" }, Host.loadedLevels);

		Host.Reset("Floor_00", "MainMenu", "MainMenuWeb", "Floor_00");
		Application.platform = RuntimePlatform.WindowsWebPlayer;
		Make("End", Vector3.zero).AddComponent<EndScreen>();
		Press(KeyCode.Space);
		Assert.Equal(new[] { "MainMenuWeb" }, Host.loadedLevels);

		Host.Reset("Floor_00", "MainMenu", "MainMenuWeb", "Floor_00");
		// Escape on the HUD goes to MainMenu.
		Make("HUD", Vector3.zero).AddComponent<GameInterface>();
		Press(KeyCode.Escape);
		Assert.Equal(new[] { "MainMenu" }, Host.loadedLevels);
	}

	[Fact]
	public void LookTrigger_TurnsThePlayerTowardTheTargetOnce_WithControlOff()
	{
		PlayerController player = Player(Vector3.zero);
		player.gameObject.AddComponent<PlayerLookAt>();
		// A 3-unit trigger around the player at the origin, aimed at a painting 10 units east and
		// 5 up.
		LookAtTrigger look = Trigger<LookAtTrigger>("Look", Vector3.zero, 3);
		look.target = Make("Painting", new Vector3(10, 5, 0)).transform;
		look.speed = 2;
		// Within two frames control is off and the trigger has destroyed itself.
		Step(2);
		Assert.False(player.enabled);
		Assert.True(look == null);
		Step(25);
		Assert.True(player.enabled);
		// After 25 more frames control is back and forward.x is 1 to three places, so the turn
		// faced the painting across the ground only and ignored its height.
		Assert.Equal(1, player.transform.forward.x, 3);

		// Turning away, then leaving and re-entering the spot, starts no second look: control
		// stays on and the player still faces away.
		Hold(30, KeyCode.LeftArrow);
		player.transform.position = new Vector3(0, 0, 10);
		Step();
		player.transform.position = Vector3.zero;
		Step(30);
		Assert.True(player.enabled);
		Assert.True(player.transform.forward.x < 0.9f);
	}

	[Fact]
	public void ScreenCapKey_WritesTheScreenshot_AndTestLabelIsDrawn()
	{
		// Deleting the file first makes the existence check prove that this press wrote it; the
		// file is deleted again at the end.
		File.Delete("RecentScreenShot");
		Make("Cap", Vector3.zero).AddComponent<ScreenCap>();
		Make("Test", Vector3.zero).AddComponent<MainMenuGUI>();
		Press(KeyCode.C);
		Assert.True(File.Exists("RecentScreenShot"));
		Assert.Contains("I AM A TEST", Texts());
		File.Delete("RecentScreenShot");
	}
}
