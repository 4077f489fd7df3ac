/*
 * Checks the flow between scenes and screens. Dying leads to the End scene, which reads, places
 * and stores highscores either in a local file or on a test server. It also checks that the HUD
 * and pause menu draw and act, and that the music layers follow the room and the player's death.
 * The tests run real frames after loading the hive and read what was drawn from the recorded GUI
 * entries.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameFlowTests : World {

	public GameFlowTests() { LoadHive(); }

	static string HighscoreFile { get { return Application.dataPath + "/highscore.txt"; } }

	[Fact]
	public void DeathLeadsToTheEndSceneAndTryAgainStartsAfresh() {
		Stats.score = 40;
		Player.playerHealth = 0;
		// The death sequence needs more than 140 frames but no more than 155 before the End scene
		// loads.
		Engine.Frames(140);
		Assert.Equal("Beehive", Application.loadedLevelName);
		Engine.Frames(15);
		Assert.Equal("End", Application.loadedLevelName);
		Assert.True(Drawn("Type name and hit enter"));
		// The name prompt is drawn after the end3d entry, so it lies on top of it.
		Assert.True(Engine.gui.FindIndex(e => e.text == "end3d") < Engine.gui.FindIndex(e => e.text == "Type name and hit enter"));
		Assert.Contains(Engine.gui, e => e.text.StartsWith("Hint: ") && e.text.Length > 10);
		Assert.Equal("40\n", Stats.visualScores);
		Click("TRY AGAIN");
		Assert.Equal("Load", Application.loadedLevelName);
		Assert.Equal(0, Stats.score);
		Engine.Frame();
		Assert.True(Drawn("START"));
	}

	[Fact]
	public void OfflineTheLocalHighscoresAreReadPlacedAndWrittenWithTheName() {
		// The line starting with # is a header, not a score. 200 falls between ANN and BOB, so
		// until a name is typed the names list shows an empty line in that place. After Return the
		// file is rewritten in score order with ZED.
		File.WriteAllText(HighscoreFile, "#scores\nANN:300\nBOB:100\n");
		Stats.score = 200;
		Application.LoadLevel("End");
		Engine.Frames(2);
		Assert.Equal("ANN\n\nBOB\n", Stats.visualNames);
		Input.Type("ZED");
		Engine.Frame();
		Input.Press(KeyCode.Return);
		Engine.Frame();
		Assert.Equal(new[] { "ANN:300", "ZED:200", "BOB:100" }, File.ReadAllLines(HighscoreFile));
		Engine.Frame();
		Assert.True(Drawn("Highscore Saved"));
	}

	[Fact]
	public void AFullLocalTableKeepsTheTopTen() {
		// The ten entries run from P1:999 down to P10:990. The new 995 ties P5 and is placed after
		// it at index 5, so P10:990 drops off and P9:991 ends the table. With no name typed, it is
		// stored as :995 within two frames.
		File.WriteAllLines(HighscoreFile, Enumerable.Range(1, 10).Select(i => "P" + i + ":" + (1000 - i)));
		Stats.score = 995;
		Application.LoadLevel("End");
		Engine.Frames(2);
		string[] lines = File.ReadAllLines(HighscoreFile);
		Assert.Equal(10, lines.Length);
		Assert.Equal(":995", lines[5]);
		Assert.Equal("P9:991", lines[9]);
	}

	[Fact]
	public void OnlineTheServerListIsShownAndTheNamedScoreSentBack() {
		// The server holds a semicolon-separated list. The End scene shows that list and sends the
		// named score back, which is inserted in score order, and no local file gets written.
		var server = new GameServers { highscores = "ANN:300;BOB:100;" };
		server.Start();
		try {
			Stats.score = 200;
			Application.LoadLevel("End");
			Until(() => Stats.newScoreEntered);
			Assert.Equal("ANN\n\nBOB\n", Stats.visualNames);
			// The trailing newline in the typed text submits the name, as Return does in the
			// offline test.
			Input.Type("ZED\n");
			Until(() => server.highscores.Contains("ZED"));
			Assert.Equal("ANN:300;ZED:200;BOB:100;", server.highscores);
			Assert.False(File.Exists(HighscoreFile));
		} finally {
			server.Stop();
		}
	}

	[Fact]
	public void TheHudShowsScoreStageHealthAndItemSlots() {
		Player.playerHealth = 80;
		// Completing a room adds 30 to the score and shows the room message.
		Stats.CompletedRoom();
		Get<scrInventory>("GameLogic").activeItem = Spawn(Logic.allItems[0], 5, 5).GetComponent<scrItem>();
		// Input.mousePosition counts y from the bottom and GUI from the top, so on the 720-high
		// screen this is GUI row 670. Hovering there shows the active item's tooltip.
		Input.mousePosition = new Vector3(970, 720 - 670, 0);
		Engine.Frame();
		Assert.True(Drawn("SCORE: 30") && Drawn("STAGE: 1") && Drawn("80 / 100") && Drawn("Room Complete: + 30"));
		// The first group is the clipped part of the health bar: 40 wide, starting 160 past 14.
		// This matches the gauge test in ScriptTests for a 200-wide bar with 20 of 100 health
		// missing.
		GUIEntry bar = Engine.gui.First(e => e.kind == "Group");
		Assert.Equal(14 + 160, bar.rect.x, 2);
		Assert.Equal(40, bar.rect.width, 2);
		Assert.True(Drawn("Heal Self I\n(Heal Self I)"));
		// The room message is gone within 120 frames.
		Engine.Frames(120);
		Assert.False(Drawn("Room Complete: + 30"));
	}

	[Fact]
	public void EscapePausesResumeGoesOnAndReturnToMenuLoadsTheMenu() {
		Input.Press(KeyCode.Escape);
		Engine.Frame();
		Assert.Equal(0, Time.timeScale);
		// With the time scale at 0, holding D moves nothing.
		Input.Hold(KeyCode.D, 5);
		Engine.Frames(5);
		Assert.Equal(0, Player.transform.position.x);
		Click("RESUME");
		Assert.Equal(1, Time.timeScale);
		Stats.score = 50;
		Input.Press(KeyCode.Escape);
		Engine.Frame();
		// Returning to the menu restores the time scale to 1 and resets the score.
		Click("RETURN TO MENU");
		Assert.Equal("Load", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0, Stats.score);
	}

	[Fact]
	public void WithCheatsTheEndSceneEntersNoHighscore() {
		// With cheats on, the End scene only shows the score and adds nothing to the highscore
		// list.
		Logic.cheatsActive = true;
		Stats.score = 200;
		Application.LoadLevel("End");
		Engine.Frames(2);
		Assert.Empty(Stats.highscore);
		Assert.True(Drawn("Your Score: 200"));
	}

	[Fact]
	public void TheEnemyLayerFollowsTheRoomAndDeathFadesAllLayers() {
		// Finds a room linked to the central one: the key exit of the pair sits in the active
		// room, and the value's parent is the neighbour.
		GameObject next = Logic.activeExits.First(p => p.Key.transform.parent.gameObject == Logic.activeHex).Value.transform.parent.gameObject;
		AEnemyTemplate enemy = Enemy(next.transform.position.x, next.transform.position.z, 100, next);
		UseDoor(next);
		// Entering a room with an enemy raises the enemy layer to full, and killing the last enemy
		// mutes it again.
		Assert.Equal(1, Get<AudioSource>("EnemyLayer").volume);
		Assert.Contains(Get<AudioSource>("SoundObject").played, c => c.name == "door");
		foreach (GameObject e in ActiveRoom.enemiesInThisRoom.ToArray()) e.GetComponent<AEnemyTemplate>().Drain(1000);
		Engine.Frame();
		Assert.Equal(0, Get<AudioSource>("EnemyLayer").volume);
		Player.playerHealth = 0;
		Engine.Frames(60);
		// Within 60 frames of death, the health layer object is gone and the other three layers
		// are at zero.
		Assert.Null(GameObject.Find("HealthLayer"));
		Assert.All(new[] { "AtmoLayer", "EnemyLayer", "BeeLayer" }, l => Assert.Equal(0, Get<AudioSource>(l).volume));
		Assert.Contains(Get<AudioSource>("SoundObject").played, c => c.name == "gameOver");
	}
}
