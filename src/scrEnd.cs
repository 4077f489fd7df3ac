/*
 * Runs the end screen. On start it marks cheat use in the persistent stats object, loads high
 * scores from the server or locally, destroys the persistent game logic, and picks a random hint.
 * OnGUI draws a 1280x720 layout scaled to the screen, with the score state, high-score columns,
 * the hint, and buttons to retry or quit.
 */
using UnityEngine;
using System.Collections.Generic;

public class scrEnd : MonoBehaviour {
	GameObject statObj;
	scrStats statScript;
	public Texture2D gameOverBase;
	public GUISkin menuSkin;
	
	public RenderTexture end3dgui;
	
	float native_width = 1280f;
	float native_height = 720f;
	
	List<string> allHints = new List<string>();
	string hint;
	
	AudioController audioscript;
	
	// Use this for initialization
	void Start () {
		
		audioscript = GameObject.Find ("SoundObject").GetComponent<AudioController>();
		// The stats component is found through an object named DontDestroyOnLoad.
		statObj = GameObject.Find("DontDestroyOnLoad");
		statScript = statObj.GetComponent<scrStats>();
		
		// The cheat flag must be copied before the high-score list is read and GameLogic is destroyed. This
		// object reads it from the persistent beehive object.
		if (GameObject.Find ("GameLogic").GetComponent<scrBeehive>().cheatsActive){
			statScript.usedCheats = true;
		}
		
		// With a connection, the server read runs as a coroutine on the stats component itself;
		// otherwise the stored high scores are read.
		if (statScript.hasConnection()){
			
			Debug.Log ("has connection");
			statScript.StartCoroutine(statScript.ReadDataFromServer());
			
		}
		else{
			
			statScript.ReadHighscore();
		}
		
		// GameLogic keeps itself alive across scene loads, so destroying it here stops a new run
		// from inheriting its stage, health and cheat flag.
		Destroy (GameObject.Find ("GameLogic"));
		
		InitializeHints();
		ChooseHint();
		
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnGUI () {
		
		// Scale factors from the 1280x720 design size: a 1920x1080 screen gives rx = ry = 1.5.
		float rx = Screen.width / native_width;
        float ry = Screen.height / native_height;
		
		// Every rect after this line is in design coordinates and is scaled to the screen by this
		// matrix.
		GUI.matrix = Matrix4x4.TRS (new Vector3(0,0,0), Quaternion.identity, new Vector3(rx, ry ,1));
		
		GUI.DrawTexture(new Rect (0, 0, native_width, native_height), gameOverBase);
		
		GUI.DrawTexture(new Rect (0, 0, native_width, native_height), end3dgui, ScaleMode.ScaleToFit);
		
		GUI.skin = menuSkin;
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		// newScoreEntered is checked first, so the name prompt wins over "Highscore Saved", and
		// the score shows only when neither flag is set.
		if (statScript.newScoreEntered){
			GUI.Label(new Rect(0, 415, native_width, 30), "Type name and hit enter");
		}
		else if (statScript.nameEntered){
			GUI.Label(new Rect(0, 415, native_width, 30), "Highscore Saved");
		}
		else{
			GUI.Label(new Rect(0, 415, native_width, 30), "Your Score: " + statScript.score);
		}
		GUI.skin.label.alignment = TextAnchor.UpperLeft;
		// Ranks, names and scores are three prebuilt strings from the stats component, drawn as
		// side-by-side columns.
		GUI.Label(new Rect(480, 170, 30, 300), statScript.visualRanks);
		GUI.Label(new Rect(520, 170, 200, 300), statScript.visualNames);
		GUI.Label(new Rect(750, 170, 100, 300), statScript.visualScores);

		GUI.skin.label.alignment = TextAnchor.LowerCenter;
		GUI.Label(new Rect (320, 380, 640, 150), "Hint: " + hint);
		
		GUI.skin.button.fontSize = 28;
		if(GUI.Button(new Rect (521,560,234,44), "TRY AGAIN")){
			audioscript.Button();
			// Retrying removes the stats and sound objects before loading the Load scene.
			Destroy (statObj);
			Destroy (GameObject.Find ("SoundObject"));
			Application.LoadLevel("Load");
		}
		if(GUI.Button(new Rect (521,612,234,44), "QUIT")){
			audioscript.Button();
			Application.Quit();
		}
		
	}
	
	void InitializeHints(){
		allHints.Add ("Bees are healed faster the more parasites are left in the area.");
		allHints.Add ("Hide behind rocks if you're up against many enemies at once.");
		allHints.Add ("Most items come in varying levels. Their effects do not stack; you should only keep the best one.");
		allHints.Add ("You regenerate a little bit of energy every time you leave a newly completed area. You get more if you have regeneration items.");
		allHints.Add ("Upon entering a new area, you are cannot be harmed for a short moment. The 'Guard' item expands this timeframe.");
		allHints.Add ("When you find a level's exit, you don't have to leave immediately. Consider exploring the rest of the stage.");
		allHints.Add ("There is at least one item in every stage.");
		allHints.Add ("Larger shots do more damage.");
		allHints.Add ("Rightclick for a melee attack.");
		allHints.Add ("Your melee attack is stronger than your shots, but its range is very short.");
		allHints.Add ("If you have trouble healing bees, try luring enemies behind rocks so you can drain them in peace.");
		allHints.Add ("The higher the stage, the higher the chance of encountering tougher parasites.");
		allHints.Add ("With every stage you complete, more parasites hide in each area.");
		allHints.Add ("If you get interrupted while healing a bee, the infection comes back unless you have the 'No Reinfection' item.");
		allHints.Add ("The 'Wings of Steel' items enhance your melee damage.");
		allHints.Add ("The 'Wings of Awe' items enhance your melee range.");
		allHints.Add ("You cannot heal infected bees once all parasites in the area are dead since you need something to drain life from.");
		allHints.Add ("Getting in close for melee attacks is dangerous. Consider killing parasites with shots instead.");
		allHints.Add ("The clone items are very useful to distract your enemies while you drain them to heal an infected bee.");
	}
	
	void ChooseHint () {

		// The upper bound is exclusive, so any of the 19 hints from InitializeHints can be picked.
		int n = Random.Range(0, allHints.Count); 
		hint = allHints[n];
	}
}
