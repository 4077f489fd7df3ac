/*
 * Exercises the player in a loaded hive, frame by frame. It covers movement and turning, shots and
 * melee against nearby enemies, doors between linked rooms, healing bees, drops, picking and using
 * items, passives, the level exit to the boss and the cheat keys. Use sets an item as active,
 * meets its cooldown and presses Space, so every active item test goes through the same path.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : World {

	public PlayerTests() { LoadHive(); }

	static scrInventory Inventory { get { return Get<scrInventory>("GameLogic"); } }
	static GameObject Item(string name) { return Logic.allItems.First(i => i.name == name); }

	[Fact]
	public void KeysMoveThePlayerAndTheMouseTurnsIt() {
		// Holding D for 50 frames brings x to 0.8, and x stays there after release, so the player
		// stops without sliding.
		Input.Hold(KeyCode.D, 50);
		Engine.Frames(50);
		Assert.Equal(0.8f, Player.transform.position.x, 3);
		Engine.Frames(10);
		Assert.Equal(0.8f, Player.transform.position.x, 3);
		Input.Hold(KeyCode.W, 5);
		Engine.Frames(5);
		// The release falls in a frame with no physics step, as when the frame rate is above it.
		Time.timeScale = 0;
		Engine.Frame();
		Time.timeScale = 1;
		Engine.Frame();
		// X is frozen once no horizontal key is held, even though W was released in a frame
		// without a physics step.
		Assert.Equal(RigidbodyConstraints.FreezePositionX, Player.rigidbody.constraints & RigidbodyConstraints.FreezePositionX);
		Face(0, -1);
		// Facing (0, -1) turns the player to a yaw of 180 degrees.
		Assert.Equal(180, Player.transform.rotation.eulerAngles.y, 1);
	}

	[Fact]
	public void ShotsFlyWhereThePlayerFacesWithCooldownAndLargerShotsHurtMore() {
		AEnemyTemplate enemy = Enemy(0.45f, 0);
		Face(1, 0);
		Input.Hold(KeyCode.Mouse0, 15);
		// A bullet exists by the third frame of holding the left button. It flies along x, with z
		// at 0.
		Engine.Frames(3);
		GameObject bullet = GameObject.Find("Bullet(Clone)");
		float x = bullet.transform.position.x;
		Engine.Frame();
		Assert.True(bullet.transform.position.x > x);
		Assert.Equal(0, bullet.transform.position.z, 3);
		Engine.Frames(11);
		// The bullet hits the enemy at 0.45 for 10 and is then gone. Holding for 15 frames fired
		// only once, as the two shoot sounds at the end show.
		Assert.Equal(90, enemy.eCurrentHealth);
		Assert.True(bullet == null);
		Player.shotScaleFactor = 1.5f;
		Engine.Frames(5);
		Input.Press(KeyCode.Mouse0);
		Engine.Frames(15);
		// A shot scale of 1.5 makes the next hit take 15 instead of 10.
		Assert.Equal(75, enemy.eCurrentHealth);
		Assert.Equal(2, Get<AudioSource>("SoundObject").played.Count(c => c.name == "shoot"));
	}

	[Fact]
	public void MeleeHurtsAndBleedsEnemiesInReachOnly() {
		AEnemyTemplate near = Enemy(0.3f, 0), far = Enemy(0.6f, 0);
		Input.Press(KeyCode.Mouse1);
		Engine.Frame();
		// Melee takes 35 from the enemy at 0.3 and nothing from the one at 0.6. Fifty-two frames
		// later, the bleed it started has taken one more point.
		Assert.Equal(65, near.eCurrentHealth);
		Assert.Equal(100, far.eCurrentHealth);
		Engine.Frames(52);
		Assert.Equal(64, near.eCurrentHealth);
	}

	[Fact]
	public void ADoorOfAClearedRoomLeadsToTheLinkedRoomAndCompletesTheRoomOnce() {
		Player.playerHealth = 50;
		GameObject central = Logic.activeHex;
		var pair = Logic.activeExits.First(p => p.Key.transform.parent.gameObject == central);
		GameObject next = pair.Value.transform.parent.gameObject;
		// The linked room is emptied and given a single enemy with 100 health.
		foreach (GameObject e in next.GetComponent<scrRoom>().enemiesInThisRoom) Object.Destroy(e);
		next.GetComponent<scrRoom>().enemiesInThisRoom.Clear();
		AEnemyTemplate enemy = Enemy(next.transform.position.x, next.transform.position.z, 100, next);
		UseDoor(next);
		// Leaving the empty central room completes it: health goes from 50 to 55, the score stays
		// 0, and the room counts toward the item cooldown.
		Assert.Equal(next, Logic.activeHex);
		Assert.Equal(pair.Value.transform.position.x, Player.transform.position.x, 3);
		Assert.Contains(central, Logic.completedRooms);
		Assert.Equal(0, Stats.score);
		Assert.Equal(55, Player.playerHealth);
		Assert.Equal(1, Player.completeRoomsSinceItemUse);
		// Entering makes the player briefly invincible, which ends within 60 frames and wakes the
		// enemy. The camera moves above the new room and its ceiling is hidden.
		Assert.True(Player.isInvincible);
		Assert.Equal(new Vector3(next.transform.position.x, 2.41f, next.transform.position.z), GameObject.Find("Main Camera").transform.position);
		Assert.False(next.transform.FindChild("Ceiling").GetComponent<MeshRenderer>().enabled);
		Engine.Frames(60);
		Assert.False(Player.isInvincible);
		Assert.NotEqual(Enemystate.IDLE, enemy.state);
		enemy.Drain(1000);
		Engine.Frame();
		UseDoor(central);
		// Killing the enemy scores 5 and completing its room 30, making 35; the central room gave
		// health but no score.
		Assert.Equal(35, Stats.score);
		Engine.Frames(2);
		UseDoor(next);
		// Walking through completed rooms again adds neither score nor a third completion.
		Assert.Equal(35, Stats.score);
		Assert.Equal(2, Player.completeRoomsSinceItemUse);
	}

	[Fact]
	public void HoldingQHealsABeeByDrainingTheNearestEnemy() {
		AEnemyTemplate enemy = Enemy(0.4f, 0);
		// A sick bee is set up by hand: placed near the player, tied to the active room, given a
		// GUI bee and counted among the room's sick bees.
		Bee bee = Spawn(Logic.bee, 0.1f, 0).GetComponent<Bee>();
		bee.room = Logic.activeHex;
		bee.guiBee = Spawn(Logic.guiBee, 5, 0);
		ActiveRoom.sickBeesInThisRoom++;
		bee.InitGuiBee();
		Engine.Frames(2);
		Input.Hold(KeyCode.Q, 10);
		Engine.Frames(10);
		// Holding Q lowers the bee's infection while draining the enemy. After Q is released, the
		// infection rises again.
		Assert.True(bee.infection < 99.2f);
		Assert.True(enemy.eCurrentHealth < 100);
		float left = bee.infection;
		Engine.Frames(10);
		Assert.True(bee.infection > left);
		// From just above zero, a few frames of Q heal the bee. The score becomes 80, the room's
		// sick count drops to 0, and a health drop or an item appears.
		bee.infection = 0.25f;
		int drops = Engine.SceneObjects().Count(go => go.name == "HealthDrop(Clone)" || go.GetComponent<scrItem>() != null);
		Input.Hold(KeyCode.Q, 5);
		Engine.Frames(10);
		Assert.Equal(80, Stats.score);
		Assert.Equal(0, ActiveRoom.sickBeesInThisRoom);
		Assert.True(Engine.SceneObjects().Count(go => go.name == "HealthDrop(Clone)" || go.GetComponent<scrItem>() != null) > drops);
		Assert.True(bee.guiBee.transform.FindChild("GuiBeeMesh").GetComponent<Animator>().GetBool("beeHealed"));
	}

	[Fact]
	public void DropsHealAndScoreByTheirOwnModifier() {
		// With modifier 3 a health drop heals 30 (50 to 80), and with modifier 5 a score drop adds
		// 25. A heal from 95 stops at 100.
		Player.healthDropMod = 3;
		Player.scoreDropMod = 5;
		Player.playerHealth = 50;
		GameObject health = Spawn(Logic.bee.GetComponent<Bee>().healthDrop, 0.5f, 0);
		GameObject score = Spawn(Logic.enemySmall.GetComponent<AEnemyTemplate>().scoreDrop, 0.5f, 0.3f);
		Engine.Frames(2);
		// Drops spin, so their z rotation changes between frames.
		Quaternion turned = health.transform.rotation;
		Engine.Frame();
		Assert.NotEqual(turned.z, health.transform.rotation.z);
		Put(health, 0, 0);
		Engine.Frames(2);
		Assert.Equal(80, Player.playerHealth);
		Put(score, 0, 0);
		Engine.Frames(2);
		Assert.Equal(25, Stats.score);
		Player.playerHealth = 95;
		Put(Spawn(Logic.bee.GetComponent<Bee>().healthDrop, 0, 0), 0, 0);
		Engine.Frames(3);
		Assert.Equal(100, Player.playerHealth);
	}

	[Fact]
	public void ItemsArePickedIntoTheirSlotsAndTheReplacedOneIsDropped() {
		// Items are spawned within reach. R picks one into the active slot and a number key into a
		// passive slot. Picking the Turret drops the Bomb it replaces at the turret's spot.
		Spawn(Item("Bomb"), 0.1f, 0);
		Engine.Frames(2);
		Input.Press(KeyCode.R);
		Engine.Frame();
		Assert.Equal("Bomb", Inventory.activeItem.itemName);
		GameObject turret = Spawn(Item("Turret"), 0, 0.1f);
		Engine.Frames(2);
		Input.Press(KeyCode.R);
		Engine.Frame();
		Assert.Equal("Turret", Inventory.activeItem.itemName);
		GameObject dropped = Engine.SceneObjects().Last(go => go.name == "Bomb(Clone)");
		Assert.Equal("Bomb", dropped.GetComponent<scrItem>().itemName);
		Assert.Equal(turret.transform.position, dropped.transform.position);
		Spawn(Item("Movement Speed"), -0.1f, 0);
		Engine.Frames(2);
		Input.Press(KeyCode.Alpha2);
		Engine.Frame();
		Assert.Equal("Movement Speed", Inventory.passiveItem2.itemName);
		// Movement Speed takes effect on pickup as a speed factor of 1.5.
		Assert.Equal(1.5f, Player.speedFactor);
	}

	[Fact]
	public void TheFirstPassiveOfAGroupWinsAndEmptySlotsAreNeutral() {
		// Only the first listed passive of each group counts: Major over Minor regeneration gives
		// 3, Shotsize III gives 1.5, and Strong Bleeding DMG gives a bleed duration of 5.
		Inventory.passivesNames.AddRange(new[] { "Major Health Regeneration", "Minor Health Regeneration", "Shotsize III", "Strong Bleeding DMG" });
		Inventory.ApplyPassives();
		Assert.Equal(3, Player.regenFactor);
		Assert.Equal(1.5f, Player.shotScaleFactor);
		Assert.Equal(5, Player.bleedDurationFactor);
		// With no passive items held, updating and applying again leaves every factor at 1 and the
		// bleed gap at 0.
		Inventory.UpdatePassives();
		Inventory.ApplyPassives();
		Assert.Equal(1, Player.regenFactor);
		Assert.Equal(1, Player.shotScaleFactor);
		Assert.Equal(1, Player.bleedDurationFactor);
		Assert.Equal(0, Player.bleedGapAdded);
	}

	/// <summary>
	/// The item is spawned away from the player at (5, 5). Setting the rooms completed to the
	/// cooldown meets it before Space is pressed.
	/// </summary>
	static void Use(string item) {
		Engine.Frame();
		Inventory.activeItem = Spawn(Item(item), 5, 5).GetComponent<scrItem>();
		Player.completeRoomsSinceItemUse = Player.activeItemCD;
		Input.Press(KeyCode.Space);
		Engine.Frame();
	}

	[Fact]
	public void ActiveItemsOnThePlayerWorkOnlyOnceTheCooldownIsMet() {
		Player.playerHealth = 50;
		Use("Heal Self I");
		Assert.Equal(70, Player.playerHealth);
		Assert.Equal(2, Player.activeItemCD);
		Input.Press(KeyCode.Space);
		Engine.Frame();
		Assert.Equal(70, Player.playerHealth);
		Use("Invincibility I");
		Assert.True(Player.isInvincible);
		Use("Shield I");
		Engine.Frame();
		Assert.True(Player.shieldIsActive);
		Assert.True(Player.transform.FindChild("Shield").renderer.enabled);
	}

	[Fact]
	public void ActiveItemsAgainstEnemiesBombTurretCloneAndStun() {
		Face(1, 0);
		AEnemyTemplate near = Enemy(0.3f, 0), far = Enemy(0, -0.9f);
		Use("Stun I");
		Assert.Equal(Enemystate.STUNNED, near.state);
		Use("Bomb");
		// The bomb goes off between frames 195 and 205 after use. It takes 50 from the near enemy
		// and 25 from the player, and nothing from the enemy 0.9 away.
		Engine.Frames(195);
		Assert.Equal(100, near.eCurrentHealth);
		Engine.Frames(10);
		Assert.Equal(50, near.eCurrentHealth);
		Assert.Equal(100, far.eCurrentHealth);
		Assert.Equal(75, Player.playerHealth);
		Use("Clone I");
		Engine.Frame();
		Assert.Equal("Clone(Clone)", far.player.name);
		Engine.Frames(250);
		Assert.Equal(Player.gameObject, far.player);
		Use("Turret");
		Until(() => near.eCurrentHealth < 50, 100);
		// The turret's first hit takes 10.
		Assert.Equal(40, near.eCurrentHealth);
	}

	[Fact]
	public void ATurretWithEveryEnemyOutOfRangeThrowsNothing() {
		// The enemy at x 60 is beyond the turret's range, and the log is searched for a
		// NullReferenceException.
		Enemy(60, 0);
		Use("Turret");
		Engine.Frames(3);
		Assert.DoesNotContain("NullReferenceException", log.ToString());
	}

	[Fact]
	public void TheLevelExitOfAClearedRoomLoadsTheBossWithItsBar() {
		GameObject exit = Engine.SceneObjects().First(go => go.name == "LevelExit(Clone)");
		// The room holding the level exit is found as the parent of a UsedLevelExit-tagged object,
		// made active and cleared, so the exit is used from a cleared room.
		Logic.activeHex = GameObject.FindGameObjectsWithTag("UsedLevelExit").First(go => go.transform.parent != null).transform.parent.gameObject;
		foreach (GameObject e in ActiveRoom.enemiesInThisRoom) Object.Destroy(e);
		ActiveRoom.enemiesInThisRoom.Clear();
		Player.playerHealth = 60;
		Put(Player.gameObject, exit.transform.position.x, exit.transform.position.z);
		Engine.Frames(3);
		Input.Press(KeyCode.E);
		Engine.Frames(2);
		Assert.Equal("Boss", Application.loadedLevelName);
		Assert.Contains(GameObject.Find("EnemyBoss"), ActiveRoom.enemiesInThisRoom);
		Assert.True(Drawn("CORRUPTED QUEEN BEE"));
		Assert.Equal(60, Player.playerHealth);
	}

	[Fact]
	public void CheatsClearTheRoomChangeHealthAndResetTheCooldown() {
		// Ctrl, C and H held together turn cheats on. Then X clears the room, each frame of keypad
		// minus takes 1 health, and keypad 0 resets the cooldown.
		Input.Hold(KeyCode.LeftControl, 1);
		Input.Hold(KeyCode.C, 1);
		Input.Hold(KeyCode.H, 1);
		Engine.Frames(2);
		Assert.True(Drawn("cheats enabled. highscore will not be saved. return to menu to disable"));
		AEnemyTemplate enemy = Enemy(0.5f, 0);
		Input.Press(KeyCode.X);
		Engine.Frame();
		Assert.Empty(ActiveRoom.enemiesInThisRoom);
		Assert.True(enemy == null);
		Input.Hold(KeyCode.KeypadMinus, 3);
		Engine.Frames(3);
		Assert.Equal(97, Player.playerHealth);
		Player.activeItemCD = 3;
		Input.Press(KeyCode.Keypad0);
		Engine.Frame();
		Assert.Equal(0, Player.activeItemCD);
	}
}
