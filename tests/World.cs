/*
 * Base for xUnit tests that drive the game frame by frame through the Engine harness. The
 * constructor registers the scenes, points save data at a fresh temp folder, captures console
 * output into log, fixes the random seed and runs one frame of the "Load" scene. Helpers find
 * objects by name or tag, fake mouse and key input, then advance frames so the game reacts.
 * Engine, Input and GUI state are static, and the assembly attribute makes tests run one at a
 * time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a reset world with the example's scenes, as the player starts the game.
public abstract class World {
	protected readonly StringWriter log = new StringWriter();

	protected World() {
		Scenes.Register();
		// A new empty temp directory per test, so no test sees another's saved data.
		Engine.dataPath = Directory.CreateTempSubdirectory().FullName;
		Console.SetOut(log);
		// A fixed seed makes random outcomes repeat from run to run.
		UnityEngine.Random.seed = 7;
		Engine.Start("Load");
		Engine.Frame();
	}

	protected static T Get<T>(string name) where T : class { return GameObject.Find(name).GetComponent<T>(); }
	protected static scrBeehive Logic { get { return Get<scrBeehive>("GameLogic"); } }
	protected static scrStats Stats { get { return Get<scrStats>("DontDestroyOnLoad"); } }
	protected static PlayerScript Player { get { return GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>(); } }
	protected static scrRoom ActiveRoom { get { return Logic.activeHex.GetComponent<scrRoom>(); } }

	protected static void LoadHive() {
		Application.LoadLevel("Beehive");
		Engine.Frames(3);
	}

	protected static bool Drawn(string text) { return Engine.gui.Any(e => e.text == text); }

	protected static void Click(string caption, string kind = "Button") {
		GUIEntry button = Engine.gui.First(e => e.kind == kind && e.text == caption);
		// GUI rects count y from the top and mouse y from the bottom, so y is flipped around the
		// button's centre: y=100, height=40 on a 720 screen gives 600.
		Input.mousePosition = new Vector3(button.rect.x + button.rect.width / 2, Screen.height - button.rect.y - button.rect.height / 2, 0);
		Input.Press(KeyCode.Mouse0);
		Engine.Frames(2);
	}

	protected static void Put(GameObject go, float x, float z) {
		// Only x and z change, so the object keeps its height.
		go.transform.position = new Vector3(x, go.transform.position.y, z);
	}

	// An enemy of the active room, placed as scrBeehive places them.
	protected static AEnemyTemplate Enemy(float x, float z, float health = 100, GameObject room = null) {
		room = room ?? Logic.activeHex;
		GameObject e = UnityEngine.Object.Instantiate(Logic.enemySmall, new Vector3(x, 0.37f, z), Quaternion.identity) as GameObject;
		e.GetComponent<AEnemyTemplate>().room = room;
		e.GetComponent<AEnemyTemplate>().eCurrentHealth = health;
		room.GetComponent<scrRoom>().enemiesInThisRoom.Add(e);
		return e.GetComponent<AEnemyTemplate>();
	}

	protected static GameObject Spawn(GameObject prefab, float x, float z) {
		return UnityEngine.Object.Instantiate(prefab, new Vector3(x, 0.37f, z), Quaternion.identity) as GameObject;
	}

	protected static void Face(float x, float z) {
		Camera cam = Camera.main;
		Vector3 p = Player.transform.position;
		// Maps the offset around screen centre (640,360) at 300 pixels per unit: an offset of
		// (1,0) with camera above the player gives x=940.
		Input.mousePosition = new Vector3(640 + (p.x + x - cam.transform.position.x) * 300, 360 + (p.z + z - cam.transform.position.z) * 300, 0);
		Engine.Frame();
	}

	// Walks through the linked door of the active room that leads to the given room (any when null).
	protected static GameObject UseDoor(GameObject to = null) {
		// activeExits maps a door to its linked door. First throws when no door of the active room
		// matches.
		var pair = Logic.activeExits.First(p => p.Key.transform.parent.gameObject == Logic.activeHex && (to == null || p.Value.transform.parent.gameObject == to));
		Put(Player.gameObject, pair.Key.transform.position.x, pair.Key.transform.position.z);
		Engine.Frames(3);
		Input.Press(KeyCode.E);
		Engine.Frames(2);
		return pair.Value;
	}

	// Frames until done, for at most that many frames.
	protected static void Until(Func<bool> done, int frames = 300) {
		// done is checked before each frame, so no frame runs if it already holds.
		for (int i = 0; i < frames && !done(); i++) Engine.Frame();
	}
}
