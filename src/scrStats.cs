/*
 * Persists across scenes and adds up score from game events, showing each gain through the main
 * GUI. It keeps a highscore list of at most ten entries, best first, loaded from a local
 * "name:score" file or from a web server as "name:score;" entries. After loading, CompareHighscore
 * inserts the current score at its rank with an empty name and turns on name input. Update then
 * feeds typed keys into that entry until Return saves it online, when the host accepts a TCP
 * connection within 3 s, or to the file otherwise. The visual strings hold newline-separated
 * columns for display.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System;

public class scrStats : MonoBehaviour {
	
	/// <summary>
	/// Kept in descending score order; CompareHighscore treats the last element as the lowest.
	/// </summary>
	public List<highscoreEntry> highscore = new List<highscoreEntry>();
	
	public int score;
	public string playerInputName;
	public bool inputActive;
	public bool newScoreEntered;
	public bool nameEntered;
	public bool usedCheats;
	
	private int newRank;
	private int highscoreLength = 10;
	/// <summary>
	/// The per-kill value is overwritten in KilledAnEnemy on every kill.
	/// </summary>
	private int enemyKill = 5;
	private int beeHeal = 80;
	private int roomComplete = 30;
	private int scoreDropBase = 5;
	
	public string visualRanks;
	public string visualNames;
	public string visualScores;
	
	private string hsFromServer;
	private string urlbase = "http://highscores.example/files/beest/";
	
	private scrMainGUI guiScript;
	private scrEnd endScript;
	
	void Awake() {
		DontDestroyOnLoad(this);
	}
	
	// Use this for initialization
	void Start () {
		guiScript = GameObject.Find("GameLogic").GetComponent<scrMainGUI>();
		nameEntered = false;
	}
	
	void OnLevelWasLoaded(int level){
		// When the scene at build index 3 loads, the end script is fetched from the CameraEnd
		// object.
		if(level == 3){
			endScript = GameObject.Find("CameraEnd").GetComponent<scrEnd>();
		}
	}
	
	// Set player input name for highscore
	void Update () {
		if(inputActive == true){
			GetPlayerName();
		}
	}
	
	// These functions add points for each computed function.
	public void KilledAnEnemy(string enemyType){
		// Matched against the killed object's name, so spawned enemies carry the "(Clone)" suffix.
		// Unknown names still score 5 but show no GUI message.
		switch (enemyType)
		{
		case "EnemySmall(Clone)":
			enemyKill = 5;
			guiScript.ScoreAddition("Parasite killed", enemyKill);
			break;
		case "EnemyRanged(Clone)":
			enemyKill = 7;
			guiScript.ScoreAddition("Parasite killed", enemyKill);
			break;
		case "EnemyBoss":
			enemyKill = 700;
			guiScript.ScoreAddition("Evil Queen killed", enemyKill);
			break;
		default: 
			enemyKill = 5;
			break;
		}
		
		score += enemyKill;
	}
	
	public void HealedABee(){
		score += beeHeal;
		guiScript.ScoreAddition("Bee Healed", beeHeal);
	}
	
	public void CompletedRoom(){
		score += roomComplete;
		guiScript.ScoreAddition("Room Complete", roomComplete);
	}
	
	//this function calculates the bonus that comes from items revealing things on the map
	public void ScoreDrop(int scoreDropModifier){
		// For example, modifier 3 adds 5 × 3 = 15 points.
		score += scoreDropBase * scoreDropModifier;
		guiScript.ScoreAddition("Bonus", scoreDropBase * scoreDropModifier);
	}
	
	
	// Put in score and name for our highscore
	public void ReadHighscore(){
		//if file exists read data
		if(File.Exists (Application.dataPath + "/highscore.txt")){
			// Each line is read as "name:score" in rank order. Empty lines and lines starting with
			// # are skipped, and entries whose score does not parse as an integer are dropped.
			using(StreamReader sr = new StreamReader(Application.dataPath + "/highscore.txt")){
				
				highscore.Clear ();			//clear highscore if already existant 
				
				string line;
				while((line = sr.ReadLine()) != null){
					if(line.Length > 0 && line.Substring(0, 1) != "#"){

						string[] nameScorePair = line.Split (':');

						int parsedScore;
						if(int.TryParse (nameScorePair [1], out parsedScore)) {
							highscoreEntry hse;
							hse.playerName = nameScorePair [0];
							hse.scoreInStruct = parsedScore;
							highscore.Add (hse);	
						}
					}
				}
			}
		}else{
			Debug.Log ("no highscore file yet");
		}
		// With cheats on, the stored list is still shown, but the current score is never inserted.
		if(usedCheats == false){
			CompareHighscore();
		}
		UpdateVisualHighscore();
	}
	
	void UpdateVisualHighscore(){
		// Ranks are numbered from 1 in list order, so the three strings line up row by row.
		int rank = 1;

		visualNames = string.Empty;				//clear visual highscore if already existant 
		visualRanks = string.Empty;
		visualScores = string.Empty;
		
		foreach(highscoreEntry hse in highscore){
			visualNames += hse.playerName + "\n";
			visualRanks += rank.ToString () + ".\n";
			visualScores += hse.scoreInStruct.ToString () + "\n";
			rank ++;
		}
	}
	
	public void WriteHighscore(){
		//write new highscore file
		using(StreamWriter sw = new StreamWriter(Application.dataPath + "/highscore.txt")){
			foreach(highscoreEntry hse in highscore){
				sw.WriteLine (hse.playerName + ":" + hse.scoreInStruct);
			}
		}
		Debug.Log ("wrote highscore");
	}
	
	

	
	
	//server highscore
	public IEnumerator ReadDataFromServer(){
		
		// A plain GET; the coroutine resumes once the request finishes or fails.
		WWW www = new WWW(urlbase + "readHighscore.php");
		
		yield return www;
		
		hsFromServer = www.text;
		if (www.error !=null){
			Debug.Log("Network Error: " + www.error);
		}
		else {
			Debug.Log("server return: " + www.text);
			
			string hs = www.text;
			// An empty reply leaves the list untouched and inserts no new score.
			if(hs == string.Empty){
				Debug.Log("hs empty (on server)");
			}
			else{
				
				highscore.Clear ();
			
				Debug.Log ("hs: " + hs);
				
				// The trailing ';' yields an empty last element, which the check below skips.
				string[] highscoreElements = hs.Split (';');
				
				foreach (string hsElement in highscoreElements){
					if(hsElement != string.Empty){
						Debug.Log ("hsE: " + hsElement);
						
						string[] nameScorePair = hsElement.Split (':');
						
						Debug.Log ("nsp 0: " + nameScorePair[0]);
						Debug.Log ("nsp 1: " + nameScorePair[1]);
						
						int parsedScore;
						if(int.TryParse(nameScorePair[1], out parsedScore)){
							highscoreEntry thisEntry;
							thisEntry.playerName = nameScorePair[0];
							thisEntry.scoreInStruct = parsedScore;
							
							highscore.Add (thisEntry);
						}
					}
				}
				
				UpdateVisualHighscore();
				
				if(usedCheats == false){
					CompareHighscore();
				}
				
			}
		}
		
		// Runs on every path after the request ends, releasing the request.
		www.Dispose();
		
	}
  
	public void WriteHighscoreOnline(){
		//send variables to WriteHighscore
		string highscoreString = string.Empty;
		
		WWWForm wwwForm = new WWWForm ();
				
		foreach(highscoreEntry hsentry in highscore){
			// For example, two entries become "Ann:120;Bob:90;", the format ReadDataFromServer
			// splits.
			highscoreString += hsentry.playerName + ":" + hsentry.scoreInStruct.ToString () + ";";
		}
		
		wwwForm.AddField("highscore", highscoreString);
		
		// Passing a form makes this a POST, and the request starts at once; the coroutine only
		// waits for it and logs the result.
		WWW www = new WWW(urlbase + "writeHighscore.php", wwwForm);
		
		StartCoroutine(SendDataToServer(www));
	}

	IEnumerator SendDataToServer(WWW www){
		
		yield return www;
		
		if (www.error !=null){
			Debug.Log("Network Error: " + www.error);
		}
		else {
			Debug.Log("server return: " + www.text);
		}
		
		www.Dispose();
	}
	
	
	//local vs online/filesystem
	public void CompareHighscore(){			//cycle through highscore and compare score with stored ones
		
		
		// Trace for scores [100, 80, 50] and a score of 90: it beats 50 at i=2 and 80 at i=1,
		// fails against 100 at i=0 and stops. The entry goes in at rank 1, giving [100, 90, 80,
		// 50].
		if(highscore.Count > 0){
			int lowestVal = highscore[highscore.Count -1].scoreInStruct;
			Debug.Log ("lowest score = " + lowestVal);
			
			if(score > lowestVal){
				for (int i = highscore.Count-1; i >= 0; i--) {		//cycle through highscore
					if(score > highscore[i].scoreInStruct){
						// newRank is a field because UpdateEntryWithName later rewrites the entry
						// at this index.
						newRank = i;
					}else{
						break;
					}
				
				}
			
				SaveNewEntry(newRank);
			
				// Only one entry is removed, which is enough because at most one was added.
				if(highscore.Count > highscoreLength){
					highscore.RemoveAt(highscore.Count -1);
				}
			}else if(highscore.Count < highscoreLength){
				newRank = highscore.Count;
				SaveNewEntry (newRank);
			}else{
				// The list is full and the score too low, so no entry is made and name input stays
				// off.
				newScoreEntered = false;
			}
		}else{
			SaveNewEntry (0);
		}
	
		playerInputName = string.Empty;
		
		// hasConnection blocks for up to 3 s. When offline, the file is written now with the
		// still-empty name, and written again when Return is pressed.
		if(!hasConnection()){
			WriteHighscore ();
		}
		UpdateVisualHighscore ();
	}
	
	void SaveNewEntry (int rank) {										//saves the score/name in the highscore struct
		highscoreEntry hse;
		hse.playerName = string.Empty;
		hse.scoreInStruct = score;
		highscore.Insert(rank, hse);
		
		// Makes Update poll the keyboard through GetPlayerName on every frame.
		inputActive = true;
		
		newScoreEntered = true;
	}
	
	public void GetPlayerName(){
		char thisKey;
		// Holds the characters typed during this frame, handled in order.
		string currentInput = Input.inputString;
		for(int i = 0; i < currentInput.Length; i++){
			thisKey = currentInput[i];
			
			// A backspace removes the last character and refreshes the stored entry.
			if(thisKey == "\b"[0]){									//the letter is a delete key
				if(playerInputName.Length != 0){
					playerInputName = playerInputName.Substring	(0, playerInputName.Length-1);
					UpdateEntryWithName();
				}
			}else if(thisKey == "\n"[0] || thisKey == "\r"[0]){		//the letter is the return key
				if(playerInputName == string.Empty){
					playerInputName = "noname";
				}
				if(hasConnection()){
					WriteHighscoreOnline();
				}else{
					WriteHighscore();
				}
				inputActive = false;
				newScoreEntered = false;
				nameEntered = true;
			}else if(thisKey > 63 && thisKey < 123 && playerInputName.Length < 15){	
				//the letter is a letter and string is not longer then 15 character
				
				playerInputName += thisKey;
				UpdateEntryWithName();
			}
		}
	}
	
	/// <summary>
	/// Replaces the new entry at newRank with the current name and score, so the display updates as
	/// each key is typed.
	/// </summary>
	void UpdateEntryWithName () {
		highscoreEntry hse;
		hse.playerName = playerInputName;
		hse.scoreInStruct = score;
		// The guard avoids removing from an empty list; otherwise the old entry is removed before
		// the updated one is inserted at the same index.
		if(highscore.Count != 0){
			highscore.RemoveAt(newRank);
		}
		
		highscore.Insert(newRank, hse);
		
		UpdateVisualHighscore();
	}

	/// <summary>
	/// Tries a TCP connection to the highscore host on port 80 and waits up to 3000 ms. It returns
	/// true only when the connection completes; a timeout or any exception gives false. The socket
	/// is closed in every case, and the caller is blocked while it waits.
	/// </summary>
	public bool hasConnection(){
		Debug.Log("start bool");
		bool returnBool = false;
		Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		try {
			Debug.Log("trying");
			IAsyncResult result = socket.BeginConnect("highscores.example", 80, null, null);

			returnBool = result.AsyncWaitHandle.WaitOne(3000, true);
			if (!returnBool) {
				Debug.Log("failing");
				throw new ApplicationException("Failed to connect server.");
			}
			socket.EndConnect(result);

		}
		catch {
			Debug.Log("failed");
			returnBool = false;
		}
		finally {
			socket.Close();
		}
		
		Debug.Log("still here");
		return returnBool;
	}
	
}
