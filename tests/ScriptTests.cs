/*
 * Covers smaller scripts outside the main game loop: the practice Session scripts, the level
 * gauge's clipping, the camera's full-screen pass, particle lifetimes, the feedback form against a
 * test server, and camera path defaults. Each test adds its component to a new GameObject. It then
 * reads the log, the recorded GUI entries, the GL vertices or the server's received data.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ScriptTests : World {

	[Fact]
	public void Session004_EachSpaceTakesOneHitpointFromEachEnemy() {
		new GameObject("practice").AddComponent<Session004>();
		Engine.Frame();
		Input.Press(KeyCode.Space);
		Engine.Frame();
		// Each Space takes one hitpoint from both enemies, which start at 100 and 150, and logs
		// them.
		Assert.Equal("99\n149\n", log.ToString());
		Engine.Frames(2);
		Input.Press(KeyCode.Space);
		Engine.Frame();
		Assert.Equal("99\n149\n98\n148\n", log.ToString());
	}

	[Fact]
	public void Session001ButtonsLogOverflowAspectRatioAndTheNumber() {
		new GameObject("practice").AddComponent<Session001>();
		Engine.Frame();
		Click("Overflow");
		Click("AspectRatio");
		Click("GetSet");
		// -1794967296 is 2,500,000,000 wrapped past the int range by 2^32. The aspect ratio is
		// 1280 / 720 in float formatting.
		Assert.Equal("-1794967296\n" + (1280f / 720).ToString() + "\n42\n", log.ToString());
	}

	[Fact]
	public void Session002LogsBothAudioLogs() {
		new GameObject("practice").AddComponent<Session002>();
		Engine.Frame();
		Assert.Contains("Intro intro.mp3\nPLAYER\n", log.ToString());
		Assert.Contains("Second Log second.mp3\nENVIRONMENT\n", log.ToString());
	}

	[Fact]
	public void Session003ReadsTheSettingsKeepsABadNumberAndWritesThemBack() {
		string shipped = Engine.dataPath;
		// With no data path the defaults apply, so playerName stays Player.
		Engine.dataPath = null;
		Session003 settings = new GameObject("shipped").AddComponent<Session003>();
		Engine.Frame();
		Assert.Equal("Player", settings.playerName);
		Engine.dataPath = shipped;
		File.WriteAllText(shipped + "/settings.txt", "#Settings\nplayerName:Anna\nmouseSpeed:2.5\n");
		settings = new GameObject("practice").AddComponent<Session003>();
		Engine.Frame();
		Assert.Equal("Anna", settings.playerName);
		Assert.Equal(2.5f, settings.mouseSpeed);
		// A mouseSpeed that doesn't parse leaves the field at the 4 set here. Space writes the
		// file back with a #Settings header and the current values.
		File.WriteAllText(shipped + "/settings.txt", "playerName:Bo\nmouseSpeed:fast\n");
		Engine.Start("Load");
		settings = new GameObject("practice").AddComponent<Session003>();
		settings.mouseSpeed = 4;
		Engine.Frame();
		Assert.Equal(4, settings.mouseSpeed);
		Input.Press(KeyCode.Space);
		Engine.Frame();
		Assert.Equal(new[] { "#Settings", "playerName:Bo", "mouseSpeed:4" }, File.ReadAllLines(shipped + "/settings.txt"));
	}

	[Fact]
	public void TheLevelGaugeClipsTheForegroundToTheRightHandLevelPart() {
		Engine.Reset();
		GUILevelGauge gauge = new GameObject("gauge").AddComponent<GUILevelGauge>();
		gauge.bgImage = new Texture2D(200, 20) { name = "bg" };
		gauge.fgImage = new Texture2D(200, 20) { name = "fg" };
		gauge.rectLeft = 10;
		gauge.level = 0.25f;
		Engine.Frame();
		// Level 0.25 of a 200-wide bar at 10 gives a group 50 wide, at 10 + 200 - 50 = 160. The
		// background is drawn whole and the foreground inside the group, which clips it to that
		// right-hand part.
		Assert.Equal("Texture (10, 0, 200, 20) bg", Engine.gui[0].ToString());
		Assert.Equal("Group (160, 0, 50, 20) ", Engine.gui[1].ToString());
		Assert.Equal("Texture (10, 0, 200, 20) fg", Engine.gui[2].ToString());
	}

	[Fact]
	public void CameraDeAlphaDrawsAFullScreenQuadPerPassAfterTheRender() {
		GL.vertices.Clear();
		GameObject cam = new GameObject("camera");
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraDeAlpha>();
		Engine.Frame();
		// After the camera renders, one quad covering the viewport from 0 to 1 is drawn at depth
		// 0.1.
		Assert.Equal(new[] { new Vector3(0, 0, 0.1f), new Vector3(1, 0, 0.1f), new Vector3(1, 1, 0.1f), new Vector3(0, 1, 0.1f) }, GL.vertices);
	}

	[Fact]
	public void DamageAndSpitParticlesAreRemovedAfterTheirTime() {
		GameObject chest = Spawn(Get<scrBeehive>("GameLogic").playerPrefab.GetComponent<PlayerScript>().damageParticles, 0, 0);
		GameObject head = Spawn(Get<scrBeehive>("GameLogic").enemySmall.GetComponent<AEnemyTemplate>().damageParticles, 0, 0);
		GameObject spit = Spawn(Get<scrBeehive>("GameLogic").enemyRanged.GetComponent<AEnemyTemplate>().spitParticles, 0, 0);
		// The spit is removed between frames 9 and 12. The player's damage particles go between
		// frames 36 and 40, and the small enemy's between frames 40 and 52.
		Engine.Frames(9);
		Assert.True(spit != null);
		Engine.Frames(3);
		Assert.True(spit == null);
		Engine.Frames(24);
		Assert.True(chest != null);
		Engine.Frames(4);
		Assert.True(chest == null && head != null);
		Engine.Frames(12);
		Assert.True(head == null);
	}

	[Fact]
	public void TheFeedbackFormSendsNameAndCleanedMessageOnlyWithAConnection() {
		var server = new GameServers();
		server.Start();
		try {
			FeedbackSystem form = new GameObject("form").AddComponent<FeedbackSystem>();
			Engine.Frames(2);
			// The name field starts as User, so the typed text is appended to it, as the key
			// UserAnn shows.
			Click("User", "TextField");
			Input.Type("Ann");
			Engine.Frame();
			Click("", "TextArea");
			Input.Type("say \"hi\" C:\\temp");
			Engine.Frame();
			Click("Send");
			Until(() => server.feedback.Count > 0);
			Assert.Equal("UserAnn", server.feedback[0].Key);
			// Quotes are escaped with a backslash and the backslash in the path is dropped.
			Assert.Equal("say \\\"hi\\\" C:temp", server.feedback[0].Value);
			// A second Send before the first answer: Unity calls OnGUI once for each GUI event of a frame.
			Input.Press(KeyCode.Mouse0);
			Engine.Frame();
			form.OnGUI();
			// The mouse press and the extra OnGUI call send twice more, three in all, and each
			// answer is logged.
			Until(() => server.feedback.Count == 3);
			Engine.Frame();
			Assert.Equal(3, log.ToString().Split("Server returns: UserAnn").Length - 1);
		} finally {
			server.Stop();
		}
		// With the server stopped, Send logs that no connection is available and nothing more
		// arrives.
		Click("Send");
		Engine.Frames(5);
		Assert.Contains("No connection available.", log.ToString());
		Assert.Equal(3, server.feedback.Count);
	}

	[Fact]
	public void APathPointTiltsSixtyByDefaultAndPreviewIsSupported() {
		Assert.Equal(60, new GameObject("point").AddComponent<CameraPathTilt>().tilt);
		Assert.True(CameraPathPreviewSupport.previewSupported);
	}
}
