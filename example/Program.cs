// The host's part: starts the game at the Load scene and plays it from typed commands, one a line.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Reads commands from standard input and turns each one into input state, frame steps or
/// reflection on scene objects. Every command that moves the game ends by running frames through
/// Engine.
/// </summary>
public static class Program {

	/// <summary>
	/// Scenes are registered before Engine.Start so that "Load" can be built, and one frame runs
	/// before the first command is read. The loop ends at end of input or once Engine.quit is set.
	/// A failing command prints "? " and its message, and the loop goes on.
	/// </summary>
	public static void Main() {
		Scenes.Register();
		Engine.Start("Load");
		Engine.Frame();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) {
			try {
				Run(line.Trim());
			} catch (Exception e) {
				Console.WriteLine("? " + e.Message);
			}
		}
	}

	static void Run(string line) {
		// The command word is split off from the rest, and args splits the rest again: "hold W+A
		// 10" gives the word "hold", rest "W+A 10" and args "W+A" and "10".
		string[] words = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		string rest = words.Length > 1 ? words[1] : string.Empty;
		string[] args = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		switch (words[0]) {
			case "frames": Engine.Frames(int.Parse(rest)); break;
			// press holds the keys for one frame and then runs one more frame, while hold runs
			// only the frames it holds.
			case "press":
				Hold(rest, 1);
				Engine.Frame();
				break;
			case "hold": Hold(args[0], int.Parse(args[1])); break;
			case "mouse":
				Input.mousePosition = new Vector3(float.Parse(args[0]), float.Parse(args[1]), 0);
				Engine.Frame();
				break;
			case "click":
				if (rest != string.Empty) {
					// With text, the mouse first moves to the centre of the button with exactly
					// that text. If there is no such button, First throws and Main prints the
					// error. Without text, the click lands where the mouse already is.
					GUIEntry button = Engine.gui.First(e => e.kind == "Button" && e.text == rest);
					// GUI rectangles count y from the top and the mouse counts it from the bottom:
					// a button at x 10, y 100, 200 wide and 40 high on a 720-high screen gives
					// (110, 600).
					Input.mousePosition = new Vector3(button.rect.x + button.rect.width / 2, Screen.height - button.rect.y - button.rect.height / 2, 0);
				}
				Hold("Mouse0", 1);
				Engine.Frame();
				break;
			case "rclick":
				Hold("Mouse1", 1);
				Engine.Frame();
				break;
			case "type":
				Input.Type(rest);
				Engine.Frame();
				break;
			case "gui":
				foreach (GUIEntry e in Engine.gui) Console.WriteLine(e);
				break;
			case "list":
				// An empty argument lists every scene object; otherwise only those with that tag
				// are listed.
				foreach (GameObject go in Engine.SceneObjects().Where(go => rest == string.Empty || go.tag == rest)) {
					Console.WriteLine(go.name + " [" + go.tag + "] " + go.transform.position);
				}
				break;
			case "inspect":
				foreach (Component c in Find(rest).GetComponents().OfType<MonoBehaviour>()) {
					Console.WriteLine(c.GetType().Name);
					// GetFields with no flags yields only public fields, so private state is not
					// printed.
					foreach (FieldInfo f in c.GetType().GetFields()) Console.WriteLine("  " + f.Name + " = " + f.GetValue(c));
				}
				break;
			case "set": Set(rest); break;
			// The target is all of rest after the script name, so it may contain spaces.
			case "add": Add(args[0], args.Length > 1 ? rest.Substring(args[0].Length).Trim() : null); break;
			case "load":
				Application.LoadLevel(rest);
				Engine.Frame();
				break;
			default: Console.WriteLine("? unknown command " + words[0]); break;
		}
	}

	// KEY may join several keys with '+': they are down together.
	static void Hold(string keys, int frames) {
		foreach (string key in keys.Split('+')) Input.Hold(Input.Parse(key), frames);
		Engine.Frames(frames);
	}

	static GameObject Find(string name) {
		GameObject go = GameObject.Find(name);
		if (go == null) throw new ArgumentException("no object named " + name);
		return go;
	}

	// set NAME.FIELD VALUE: the field of the first script on NAME that has it.
	static void Set(string rest) {
		// The last space ends the object and field, and the last dot before it splits them.
		// "Player.speed 2.5" gives object "Player", field "speed" and value "2.5", so the value
		// can't hold a space but the object name can.
		int space = rest.LastIndexOf(' '), dot = rest.LastIndexOf('.', space);
		string field = rest.Substring(dot + 1, space - dot - 1), value = rest.Substring(space + 1);
		// The first component, in GetComponents order, with a public field of that name takes the
		// value.
		foreach (Component c in Find(rest.Substring(0, dot)).GetComponents()) {
			FieldInfo f = c.GetType().GetField(field);
			if (f != null) {
				// The invariant culture makes "2.5" parse the same way whatever the machine's
				// locale.
				f.SetValue(c, Convert.ChangeType(value, f.FieldType, System.Globalization.CultureInfo.InvariantCulture));
				return;
			}
		}
		throw new ArgumentException("no field " + field);
	}

	// For the scripts that no scene holds; empty texture fields get placeholders.
	static void Add(string script, string target) {
		// The script is looked up by full type name in the assembly that holds PlayerScript.
		Type type = typeof(PlayerScript).Assembly.GetType(script);
		GameObject go = target == null ? new GameObject(script) : Find(target);
		Component c = go.AddComponent(type);
		foreach (FieldInfo f in type.GetFields()) {
			// Only public Texture2D fields that are still null after AddComponent get a 200 by 40
			// texture named after the field.
			if (f.FieldType == typeof(Texture2D) && f.GetValue(c) == null) f.SetValue(c, Scenes.Tex(f.Name, 200, 40));
		}
		Engine.Frame();
	}
}
