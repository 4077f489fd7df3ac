/*
 * Runs the main menu and the intro slideshow. Start pairs intro images with texts by index into
 * introList. Update (arrow keys, Enter) and OnGUI (buttons) then move currentIntroImage. Moving
 * forward past the last slide, pressing Skip, or pressing Enter all call scrBeehive.LoadScene.
 */
using UnityEngine;
using System.Collections.Generic;

public class scrStart : MonoBehaviour {
	
	public GUISkin menuSkin;
	public GUISkin introSkin;
	public GUISkin introSkin2;
	
	public Texture2D menuBase;
	public Texture2D aboutBase;
	Texture2D currentBase;
	private float native_width = 1280f;
	private float native_height = 720f;
	
	public RenderTexture load3dgui;

	public Texture2D introOverlay;
	
	/// <summary>
	/// Paired by index in InitializeIntro. allIntroTexts must be at least as long as
	/// allIntroImages, or indexing it throws.
	/// </summary>
	public RenderTexture[] allIntroImages;
	public string[] allIntroTexts;
	
	public List<introSlide> introList = new List<introSlide>();
	
	int currentIntroImage = 0;

	public bool aboutWindowOpen = false;
	bool introIsOpen = false;

	AudioController audioscript;

	void Start () {
		audioscript = GameObject.Find ("SoundObject").GetComponent<AudioController>();
		currentBase = menuBase;
		
		InitializeIntro();
		
	}
	
	void Update () {
		// Enter loads the game from both the menu and the intro.
		if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)){
			GameObject.Find ("GameLogic").GetComponent<scrBeehive>().LoadScene();
		}
		
		if(introIsOpen == true){
			if(Input.GetKeyDown(KeyCode.RightArrow)){
				// Forward on the last slide loads the game instead of advancing. With 3 slides,
				// index 2 is the last one, so the next press calls LoadScene.
				if(currentIntroImage < (introList.Count-1)){
					currentIntroImage++;
				} else {
					GameObject.Find ("GameLogic").GetComponent<scrBeehive>().LoadScene();
				}
			}
			if(Input.GetKeyDown(KeyCode.LeftArrow) && currentIntroImage > 0){
				currentIntroImage--;
			}
		}
	}
	
	void OnGUI() {
		
		float rx = Screen.width / native_width;
		float ry = Screen.height / native_height;
		
		GUI.matrix = Matrix4x4.TRS (new Vector3(0, 0, 0), Quaternion.identity, new Vector3 (rx, ry, 1));
		GUI.skin = menuSkin;
		
		if(introIsOpen == false){
			GUI.DrawTexture(new Rect (0,0, native_width, native_height), currentBase);
			GUI.DrawTexture(new Rect (0,0, native_width, native_height), load3dgui, ScaleMode.ScaleToFit);
			GUI.skin.button.fontSize = 28;

			if( GUI.Button( new Rect(521, 528, 234, 44), "START"))
				{
				audioscript.Button();
					introIsOpen = true;
		    	}
				
			// The same button rect toggles between ABOUT and CONTROLS. Each press swaps the
			// background between aboutBase and menuBase.
			if(aboutWindowOpen){
				if( GUI.Button( new Rect(521, 580, 234, 44), "CONTROLS"))
				{
					audioscript.Button();
					aboutWindowOpen = false;
					currentBase = menuBase;
				}
			} else if( GUI.Button( new Rect(521, 580, 234, 44), "ABOUT"))
				{
				audioscript.Button();
					aboutWindowOpen = true;
					currentBase = aboutBase;
				}
			if( GUI.Button( new Rect(521, 632, 234, 44), "QUIT"))
				{
				audioscript.Button();
					Application.Quit();
				}
			
		} else { // introIsOpen == true, so display intro screens!
			GUI.skin = introSkin;
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			// Indexing introList requires at least one slide once the intro is open.
			GUI.DrawTexture(new Rect (0,0, native_width, native_height), introList[currentIntroImage].image);
			GUI.DrawTexture(new Rect (0,0, native_width, native_height), introOverlay);
			GUI.Label(new Rect(240, 570, 800, 200), introList[currentIntroImage].text);
			if( GUI.Button(new Rect(1120, 650, 40, 44), string.Empty)){
				audioscript.Button();
				if(currentIntroImage < (introList.Count-1)){
					currentIntroImage++;
				} else {
					GameObject.Find ("GameLogic").GetComponent<scrBeehive>().LoadScene();
				}
			}
			
			GUI.skin = introSkin2;
			if(currentIntroImage > 0){
				if( GUI.Button(new Rect(120, 650, 40, 44), string.Empty)){
					audioscript.Button();
					currentIntroImage--;
				}
			}
			
			GUI.skin = menuSkin;
			// SKIP appears only on the first slide.
			if(currentIntroImage == 0){
				if( GUI.Button(new Rect(521, 560, 234, 40), "SKIP")){
					audioscript.Button();
					GameObject.Find ("GameLogic").GetComponent<scrBeehive>().LoadScene();
				}
			}
			
		}
		
	}
	
	/// <summary>
	/// Called once from Start. Slides are appended, so any entries already in introList come first.
	/// </summary>
	void InitializeIntro(){
		
		for(int i = 0; i < allIntroImages.Length; i++){
			// iS is filled field by field without new, which C# allows only for a struct, so each
			// Add stores a copy.
			introSlide iS;
			iS.image = allIntroImages[i];
			iS.text = allIntroTexts[i];
			
			introList.Add(iS);
		}
		
	}
}
