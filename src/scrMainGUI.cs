/*
 * Draws the main HUD: frame, score, stage, player health bar, and in the "Boss" scene a boss
 * health bar. It also runs a pause menu toggled with Escape. Pausing sets Time.timeScale to 0.
 * ScoreAddition sets a temporary score message that Update counts down once per frame. Both health
 * bars clip a foreground texture inside a GUI group so that only part of it shows over the
 * background.
 */
using UnityEngine;

public class scrMainGUI : MonoBehaviour {
	
	/// <summary>
	/// Found by name in Start. OnGUI reads the score from it every frame, so it must exist when
	/// this component starts.
	/// </summary>
	GameObject statObj;
	scrStats statScript;
	
	public Texture2D guiBase;
	public Texture2D pauseImage;
	public GUISkin skin;
	
	public GUISkin menuskin;
	
	private float native_width = 1280f;
	private float native_height = 720f;
	
	/// <summary>
	/// Counts frames, not seconds. The 120-frame duration therefore lasts a different time at
	/// different frame rates, and it keeps counting while paused because Update still runs when
	/// timeScale is 0.
	/// </summary>
	float newScoreTimer;
	float newScoreDuration = 120;
	bool drawNewScore = false;
	string newScoreText = string.Empty;

	public Texture2D bgImage;
	public Texture2D fgImage;
	public Texture2D bgImageBoss;
	public Texture2D fgImageBoss;
	public Texture2D overMaxPlayerHealth;
	
	public RenderTexture guiBeeTexture;
	public RenderTexture miniMapTexture;

	float rectTop = 630;
	float rectLeft = 14;
	
	float rectTopBoss = 63;
	float rectLeftBoss = 515;
	/// <summary>
	/// Overwritten by OnGUI on every draw outside the Load scene. The 0.5 only holds until the
	/// first frame.
	/// </summary>
	public float testhealth = 0.5f;
	public float bosshealth = 0.5f;
	
	public bool paused;
	
	PlayerScript playerscript;

	void Start () {
		
		statObj = GameObject.Find ("DontDestroyOnLoad");
		statScript = statObj.GetComponent<scrStats>();
		
		if (Application.loadedLevelName != "Load"){
		}
	}
	
	void Update () {
		if(drawNewScore){
			newScoreTimer--;
			if(newScoreTimer <= 0) {
				drawNewScore = false;
			}
		}
		
		// Escape toggles pause only in the "Beehive" and "Boss" scenes. Elsewhere the key is
		// ignored.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			
			if (Application.loadedLevelName == "Beehive" || Application.loadedLevelName == "Boss"){
				if (paused) {
					Time.timeScale = 1.0f;
					Debug.Log ("unpaused");
					paused = false;
				} else {
					Time.timeScale = 0.0f;
					Debug.Log ("paused");
					paused = true;
				}
			}
		}
	}
	
	void OnGUI() {
		
		float rx = Screen.width / native_width;
		float ry = Screen.height / native_height;
		
		GUI.matrix = Matrix4x4.TRS (new Vector3(0, 0, 0), Quaternion.identity, new Vector3 (rx, ry, 1));
		GUI.depth = 0;
		GUI.skin = skin;
		
		if (Application.loadedLevelName != "Load"){
			GUI.DrawTexture(new Rect (0, 0, native_width, native_height), guiBase);
			GUI.skin.label.fontSize = 30;
			GUI.Label(new Rect (900, 20, 150, 35), "SCORE: " + statScript.score);
			// GameLogic is looked up by name every frame.
			GUI.Label(new Rect (1100, 20, 150, 35), "STAGE: " + GameObject.Find ("GameLogic").GetComponent<scrBeehive>().stage);
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			GUI.skin.label.fontSize = 20;
		}
		if(drawNewScore){
			GUI.Label(new Rect (900, 50, 200, 25), newScoreText);
		}
		
		if (Application.loadedLevelName != "Load"){
			GUI.DrawTexture(new Rect (rectLeft, rectTop, bgImage.width, bgImage.height), bgImage);
		
			playerscript = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
			// Fraction of current health over base plus added max health.
			testhealth = playerscript.playerHealth / (playerscript.maxPlayerHealth + playerscript.addedMaxPlayerHealth);
			// With bar width W and health fraction f, the group starts at shrink = W*f and is
			// W*(1-f) wide. The foreground is offset by -shrink, so only its rightmost W*(1-f)
			// shows. For example, W 300 and f 0.75 give shrink 225, and only 75 units of
			// foreground are drawn.
			float healthWidth = (bgImage.width*(1-testhealth));
			float shrink = bgImage.width - healthWidth;
			GUI.BeginGroup(new Rect(rectLeft+shrink, rectTop, healthWidth, bgImage.height));
			GUI.DrawTexture(new Rect(-shrink, 0, bgImage.width, bgImage.height), fgImage);
			GUI.EndGroup();
			
			GUI.skin.label.fontSize = 30;
			// Health at or below zero is shown as "0" instead of a negative number.
			if(playerscript.playerHealth > 0){
				GUI.Label(new Rect (rectLeft, rectTop+30, 150, 25), playerscript.playerHealth + " / " + (playerscript.maxPlayerHealth + playerscript.addedMaxPlayerHealth));
			}else{
				GUI.Label(new Rect (rectLeft, rectTop+30, 150, 25), "0" + " / " + (playerscript.maxPlayerHealth + playerscript.addedMaxPlayerHealth));
			}
	
			GUI.depth = -2;
			GUI.DrawTexture(new Rect (-20, -20, 400, 200), guiBeeTexture, ScaleMode.ScaleToFit);
			GUI.DrawTexture(new Rect (-120, 190, 400, 400), miniMapTexture, ScaleMode.ScaleToFit);
					
		}
		
		if (Application.loadedLevelName == "Boss"){
			GUI.DrawTexture(new Rect (rectLeftBoss, rectTopBoss, bgImageBoss.width, bgImageBoss.height), bgImageBoss);
			GUI.skin.label.fontSize = 24;
			GUI.Label(new Rect (rectLeftBoss, rectTopBoss-27, bgImageBoss.width, 30), "CORRUPTED QUEEN BEE");
			
			// Same clipping scheme as the player bar, using the object tagged EnemyBoss, which is
			// looked up twice per frame.
			bosshealth =	GameObject.FindGameObjectWithTag("EnemyBoss").GetComponent<AEnemyTemplate>().eCurrentHealth / GameObject.FindGameObjectWithTag("EnemyBoss").GetComponent<AEnemyTemplate>().eFullHealth;
			float healthWidth = (bgImageBoss.width*(1-bosshealth));
			float shrink = (bgImageBoss.width - healthWidth);
			GUI.BeginGroup(new Rect(rectLeftBoss+shrink, rectTopBoss, healthWidth, bgImageBoss.height));
			GUI.DrawTexture(new Rect(-shrink, 0, bgImageBoss.width, bgImageBoss.height), fgImageBoss);
			GUI.EndGroup();
			
		}
				
		if (paused) {
			GUI.skin = menuskin;
			GUI.DrawTexture(new Rect (0,0, native_width, native_height), pauseImage, ScaleMode.ScaleToFit);
						
			if (GUI.Button( new Rect(521, 560, 234, 44), "RESUME")) {
				Time.timeScale = 1.0f;
				Debug.Log ("unpaused");
				paused = false;
			}
			
			// timeScale is global and survives scene loads, so it is reset to 1 before loading
			// "Load". The three objects are destroyed by name first.
			if (GUI.Button( new Rect(521, 612, 234, 44), "RETURN TO MENU")) {
				Time.timeScale = 1.0f;
				paused = false;
				Destroy(GameObject.Find("GameLogic"));
				Destroy(GameObject.Find("SoundObject"));
				Destroy(GameObject.Find("DontDestroyOnLoad"));
				Application.LoadLevel("Load");
			}
		}
	}

	/// <summary>
	/// For example, ("Kill", 50) shows "Kill: + 50" for 120 frames. A new call replaces the text
	/// and restarts the timer.
	/// </summary>
	public void ScoreAddition(string cause, float score){
		newScoreText = cause + ": + " + score;
		newScoreTimer = newScoreDuration;
		drawNewScore = true;
	}
}
