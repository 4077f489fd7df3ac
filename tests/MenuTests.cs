/*
 * Clicks through the main menu. START opens the intro slides and the arrow keys page them. SKIP,
 * clicking past the last slide, or Return loads the hive. ABOUT and CONTROLS swap the page, and
 * QUIT sets the engine's quit flag. ButtonSounds counts the button clicks played.
 */
using UnityEngine;
using Xunit;

public class MenuTests : World {

	static int ButtonSounds { get { return Get<AudioSource>("SoundObject").played.FindAll(c => c.name == "button").Count; } }

	[Fact]
	public void StartShowsTheIntroArrowsPageAndSkipLoadsTheHive() {
		Click("START");
		Engine.Frame();
		Assert.True(Drawn("intro1"));
		Input.Press(KeyCode.RightArrow);
		Engine.Frames(2);
		Assert.True(Drawn("intro2"));
		Input.Press(KeyCode.LeftArrow);
		Engine.Frames(2);
		Assert.True(Drawn("intro1"));
		Click("SKIP");
		Engine.Frame();
		Assert.Equal("Beehive", Application.loadedLevelName);
		Assert.Equal(new Vector3(0, 0.41f, 0), Player.transform.position);
		Assert.Equal(Logic.centralHex, Logic.activeHex);
		// Only START and SKIP play the button sound; the arrow keys play none.
		Assert.Equal(2, ButtonSounds);
	}

	[Fact]
	public void GoingPastTheLastSlideOrReturnLoadsTheHive() {
		Click("START");
		Engine.Frame();
		for (int i = 0; i < 3; i++) {
			// A click with empty text moves to the next slide, and three such clicks leave the
			// slides for the hive.
			Click(string.Empty);
			Engine.Frame();
		}
		Assert.Equal("Beehive", Application.loadedLevelName);
		Engine.Start("Load");
		Input.Press(KeyCode.Return);
		Engine.Frame();
		Assert.Equal("Beehive", Application.loadedLevelName);
	}

	[Fact]
	public void AboutSwapsThePageAndQuitQuits() {
		Click("ABOUT");
		Engine.Frame();
		Assert.True(Drawn("about") && Drawn("CONTROLS"));
		Click("CONTROLS");
		Engine.Frame();
		Assert.True(Drawn("menu") && Drawn("ABOUT"));
		Click("QUIT");
		Assert.True(Engine.quit);
		// ABOUT, CONTROLS and QUIT each play the button sound once.
		Assert.Equal(3, ButtonSounds);
	}
}
