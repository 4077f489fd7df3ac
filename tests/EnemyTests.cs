/*
 * Runs enemies through whole simulated frames in a loaded hive. The tests place enemies near the
 * player at the origin, then feed input or call enemy methods, and check positions, health, score
 * and scene objects after a counted number of frames. The constructor loads the hive before each
 * test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : World {

	public EnemyTests() { LoadHive(); }

	[Fact]
	public void AnEnemyOfTheEnteredRoomComesForThePlayerAndHurtsItButNotThroughAShield() {
		// The enemy keeps its place for the first 40 frames and only starts toward the player
		// somewhere between frame 40 and frame 110.
		AEnemyTemplate enemy = Enemy(0.4f, 0);
		ActiveRoom.InitializeEnemies();
		Engine.Frames(40);
		Assert.Equal(0.4f, enemy.transform.position.x);
		Engine.Frames(70);
		Assert.True(enemy.transform.position.x < 0.4f);
		// One hit takes 5 off 100. After that, the shield keeps health at 95 for 200 frames.
		Until(() => Player.playerHealth < 100, 200);
		Assert.Equal(95, Player.playerHealth);
		Player.ActivateShield(1000);
		Engine.Frames(200);
		Assert.Equal(95, Player.playerHealth);
	}

	[Fact]
	public void AMeleeKillScoresLeavesTheRoomAndLeavesScoreDrops() {
		// A start of 30 is below the 35 one melee hit removes (see
		// MeleeHurtsAndBleedsEnemiesInReachOnly), so a single right click kills the enemy and
		// scores 5.
		AEnemyTemplate enemy = Enemy(0.3f, 0, 30);
		Input.Press(KeyCode.Mouse1);
		Engine.Frame();
		Assert.Equal(5, Stats.score);
		Assert.Empty(ActiveRoom.enemiesInThisRoom);
		// A destroyed Unity object compares equal to null through Unity's == operator, so == is
		// used here.
		Assert.True(enemy == null);
		Assert.Contains(Engine.SceneObjects(), go => go.name == "ScoreDrop(Clone)");
		Assert.Equal(0, Get<AudioSource>("EnemyLayer").volume);
	}

	[Fact]
	public void ScoreDropsOfAnEnemyKilledOnThePlayerAreCollected() {
		Enemy(Player.transform.position.x, Player.transform.position.z, 30);
		Input.Press(KeyCode.Mouse1);
		Engine.Frame();
		// The drops are counted right after the kill, before the player standing on them collects
		// them. Each drop adds 5 to the 5 for the kill.
		int drops = Engine.SceneObjects().Count(go => go.name == "ScoreDrop(Clone)");
		Engine.Frames(3);
		Assert.True(drops > 0);
		Assert.Equal(5 + 5 * drops, Stats.score);
		Assert.DoesNotContain(Engine.SceneObjects(), go => go.name == "ScoreDrop(Clone)");
	}

	[Fact]
	public void BleedDealsItsTicksAndAStunStopsTheEnemyForItsTime() {
		AEnemyTemplate enemy = Enemy(0.4f, 0);
		// The bleed deals three ticks of 2: none by frame 24, two by frame 76 (96), the third by
		// frame 106 (94), and none after that.
		enemy.StartCoroutine(enemy.TakeBleedDMG(2, 3, 0.5f));
		Engine.Frames(24);
		Assert.Equal(100, enemy.eCurrentHealth);
		Engine.Frames(52);
		Assert.Equal(96, enemy.eCurrentHealth);
		Engine.Frames(30);
		Assert.Equal(94, enemy.eCurrentHealth);
		Engine.Frames(60);
		Assert.Equal(94, enemy.eCurrentHealth);
		// Restarting the initial wait and stunning for 2 keep the enemy in place through 90
		// frames, but it moves again by frame 110.
		enemy.StartCoroutine(enemy.InitialWait());
		enemy.GetStunned(2);
		Engine.Frames(90);
		Assert.Equal(0.4f, enemy.transform.position.x);
		Engine.Frames(20);
		Assert.True(enemy.transform.position.x < 0.4f);
	}

	[Fact]
	public void TheBossIsHitFromFartherAndItsDeathLoadsTheNextStageWithHealthCarried() {
		Logic.playerHealthOnLevelLoad = 80;
		Application.LoadLevel("Boss");
		Engine.Frames(2);
		AEnemyTemplate boss = Get<AEnemyTemplate>("EnemyBoss");
		Input.Press(KeyCode.Mouse1);
		Engine.Frame();
		Assert.Equal(265, boss.eCurrentHealth);
		Player.playerHealth = 60;
		// Draining more than the 265 left kills the boss, which scores 700. Two frames later stage
		// 2 of the hive loads with nine rooms, and the player keeps the 60 set here rather than
		// the 80 stored at level load.
		boss.Drain(300);
		Engine.Frame();
		Assert.Equal(700, Stats.score);
		Engine.Frames(2);
		Assert.Equal("Beehive", Application.loadedLevelName);
		Assert.Equal(2, Logic.stage);
		Assert.Equal(9, GameObject.FindGameObjectsWithTag("HexRoom").Length);
		Assert.Equal(500, Engine.SceneObjects().Where(go => go.name == "GuiBee(Clone)").Min(go => go.transform.position.x));
		Assert.Equal(60, Player.playerHealth);
	}
}
