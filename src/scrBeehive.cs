/*
 * Builds and runs each randomly generated beehive stage, and keeps the run's state between scene
 * loads because its object survives them. When build index 1 loads, it walks a random path on a
 * hex grid to place rooms. It then pairs facing exits of neighbouring rooms, picks one level exit,
 * and fills the remaining spots with items, enemies, rocks and sick bees. When build index 2
 * loads, it hands the boss its room. StageComplete copies the player's health and room counter
 * into fields and reloads the beehive, where InitializePlayer gives them to the new player.
 * DeleteCluster resets the per-stage counters and lists before each build.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class scrBeehive : MonoBehaviour {
	/// <summary>
	/// Set in InitializeBeehive to clusterSizeBase + stage*3, so stage 1 gives 6 rooms and stage 2
	/// gives 9.
	/// </summary>
	int maxClusterSize;
	
	//prefabs
	public GameObject hex;
	public GameObject enemyRanged;
	public GameObject enemySmall;
	public GameObject rock;
	public GameObject bee;
	public GameObject guiBee;
	
	
	public GameObject levelExit;
	
	public GameObject[] allItems;

	//game objects used during runtime
	public GameObject centralHex;
	public GameObject activeHex;
	public GameObject mainCamPrefab;
	public GameObject mapCamPrefab;
	public GameObject playerPrefab;
	GameObject mapCam;
	GameObject mainCam;
	GameObject player;
	
	/// <summary>
	/// Current position of the room-placing walk, in grid units: g1 runs along world x and g3 along
	/// world z, and both are multiplied by hexDistance when a room is placed.
	/// </summary>
	gridVector newHexVector; //creates basic grid for tiling
	int clusterSize;
	/// <summary>
	/// Converts grid units to world distance between room centres, so a step of (1, 0) puts the
	/// next room 1.73 units along x.
	/// </summary>
	float hexDistance = 1.73f;
	
	/// <summary>
	/// Maps each exit hex to the nearest exit hex of a different room that lies within 1.5 units.
	/// Both ends are retagged UsedExitHex, so unpaired exits keep the ExitHex tag and later become
	/// spawn spots.
	/// </summary>
	public Dictionary<GameObject, GameObject> activeExits = new Dictionary<GameObject, GameObject>();
	public List<GameObject> completedRooms = new List<GameObject>();
	
	int clusterSizeBase = 3;
	public int stage = 1;
	
	//cheats active if true
	public bool cheatsActive = false;
	
	public int completedRoomsSinceItem = 0;
	
	/// <summary>
	/// The three chances below, plus the per-room rock chance, split one random roll into
	/// consecutive bands: item in [0, 0.01], enemy in (0.01, 0.21], rock next, then bee.
	/// </summary>
	float enemySpawnChance = 0.2f;
	float itemSpawnChance = 0.01f;
	float beeSpawnChance = 0.01f;

	float rangedSpawnChance = 0.25f;
	
	public Material exitMat;
	
	float spawnY = 0.37f;
	float rockSpawnY = 0.375f;
	Vector3 playerSpawnPos = new Vector3(0, 0.41f, 0);
	
	int enemiesInLevel;
	int itemsInLevel;
	int beesInLevel;

	/// <summary>
	/// Written by StageComplete from the live player and applied by InitializePlayer to the next
	/// player, so health carries across stages.
	/// </summary>
	public float playerHealthOnLevelLoad = 100;
	
	float guiBeePosY;
	Vector3 guiBeePos;
	/// <summary>
	/// GUI bees are laid out in rows of five, 0.375 apart from x = 500. Rows sit at y 0, -0.3 and
	/// -0.6, so the eighth bee (beesInLevel 7) lands at (500.75, -0.3).
	/// </summary>
	float guiBeePosX = 500f;
	
	int minItemsPerLevel = 1;
	int maxItemsPerLevel = 4;
	int minBeesPerLevel = 1;
	
	int maxEnemiesPerRoom = 4;
	int maxRocksPerRoom = 7;
	

	void Awake(){
		// Keeping this object alive across Application.LoadLevel preserves stage, health and the
		// cheat flag, and lets OnLevelWasLoaded run on it after each load.
		DontDestroyOnLoad(this.gameObject);
		GameObject.Find ("SoundObject").GetComponent<AudioController>().AdjustSoundLayer("Atmo", 1);
	}
	

	public void InitializeBossLevel(){	
		activeHex = GameObject.Find("BossHex");
		GameObject.Find ("EnemyBoss").GetComponent<EnemyBossScript>().room = activeHex;
		// The coroutine is started on the boss's own component, so it runs as part of that object
		// rather than this persistent one.
		GameObject.Find ("EnemyBoss").GetComponent<AEnemyTemplate>().StartCoroutine(GameObject.Find ("EnemyBoss").GetComponent<AEnemyTemplate>().InitialWait());
		InitializePlayer();
	}
	

	public void LoadScene(){
		Application.LoadLevel("Beehive");
	}
	

//=========================================================================================
	void InitializeBeehive(){
		// Example: stage 3 gives 3 + 9 = 12 rooms.
		maxClusterSize = clusterSizeBase + stage*3;

		mainCam = GameObject.Find ("Main Camera");
		mapCam = GameObject.Find ("Map Camera");
		
		// The coroutine runs right away up to its first yield, so all rooms exist when
		// InitializePlayer runs next. Exits and spawns follow only after the coroutine resumes in
		// a later frame.
		StartCoroutine(GenerateCluster());
		
		InitializePlayer();
	}
	
	/// <summary>
	/// Needs the persistent fields and the scrInventory on this object. The audio lookup, inventory
	/// enabling and passives come after Instantiate because they need the new player.
	/// </summary>
	void InitializePlayer(){
		player = Instantiate (playerPrefab, playerSpawnPos, Quaternion.identity) as GameObject;
		player.GetComponent<PlayerScript>().playerHealth = playerHealthOnLevelLoad;
		player.GetComponent<PlayerScript>().completeRoomsSinceItemUse = completedRoomsSinceItem;
		
		// The cooldown is copied only when an active item is held; otherwise the prefab's value
		// stays.
		if (GetComponent<scrInventory>().activeItem != null){
			player.GetComponent<PlayerScript>().activeItemCD = GetComponent<scrInventory>().activeItem.activeCooldown;
		}
		
		GameObject.Find ("SoundObject").GetComponent<AudioController>().FindPlayer();
		GetComponent<scrInventory>().enabled = true;
		GetComponent<scrInventory>().ApplyPassives();
	}
	
	
	/// <summary>
	/// Scenes are told apart by build index: 1 builds a beehive stage, 2 sets up the boss, and any
	/// other index does nothing here.
	/// </summary>
	void OnLevelWasLoaded (int level) {
		if (level == 1){
			InitializeBeehive();
		} 
		if (level == 2){
			InitializeBossLevel();
		}
	}
	
	void Update(){
	
		//kill all enemies in the current room, or complete the stage in the boss level
		if (Input.GetKeyDown(KeyCode.X) && cheatsActive){
			if (Application.loadedLevelName == "Boss"){
				StageComplete();
			}
			else {
				foreach (GameObject enemy in activeHex.GetComponent<scrRoom>().enemiesInThisRoom){
					Destroy (enemy);
				}
				// Clears the room's list after destroying its enemies, so it no longer refers to
				// removed objects before the enemy sound layer is updated.
				activeHex.GetComponent<scrRoom>().enemiesInThisRoom.Clear();
			}
			
			
			GameObject.Find ("SoundObject").GetComponent<AudioController>().AdjustEnemyLayer();

		}
		
		//enable cheats
		if (Input.GetKey (KeyCode.LeftControl) && Input.GetKey (KeyCode.C) && Input.GetKey (KeyCode.H)){
			cheatsActive = true;
			Debug.Log ("cheats enabled");
		}
		
	}
//============================================================================================
	

//========================================================================
	//these two methods combine to spawn the level in its initialization
	IEnumerator GenerateCluster () {
		// DeleteCluster runs first so objects and counters from a previous stage do not leak into
		// this one.
		DeleteCluster();
		
		newHexVector.g1 = 0;
		newHexVector.g3 = 0;

		List<gridVector> usedCoordinates = new List<gridVector>();

		centralHex = Instantiate(hex, new Vector3(newHexVector.g1, 0, newHexVector.g3), Quaternion.identity) as GameObject;
		usedCoordinates.Add(newHexVector);
		centralHex.transform.Rotate(-90, 0, 0);
		// Retagging the start room's level-exit spot as MiniHex keeps it out of the LevelExit
		// search below, so the level exit never appears in the starting room.
		centralHex.transform.FindChild("levelExitHex").tag = "MiniHex";
		clusterSize++;
		activeHex = centralHex;
		
		//here we set the modifiers that are added to the coordinates for each step depending on the random outcome, so that the next step is on the current hexes edge and a new hexes center
		while (clusterSize < maxClusterSize) {
			int direction = Random.Range(0, 6); ///// the upper bound is not inclusive, so we have 0 to 5 = 6 different outcomes, each corresponding to a 60° rotation

			


			switch (direction) {// each diagonal step adds 0.5 to g1 and sin(pi/3) to g3
			case 0:		
				newHexVector.g1 += 0.5f;
				newHexVector.g3 += Mathf.Sin (Mathf.PI / 3);

				break;
			
			case 1: 
				newHexVector.g1 += 1;
				newHexVector.g3 += 0;
				break;
			
			case 2: 
				newHexVector.g1 += 0.5f;
				newHexVector.g3 += -Mathf.Sin (Mathf.PI / 3);
				break;
			
			case 3: 
				newHexVector.g1 += -0.5f;
				newHexVector.g3 += -Mathf.Sin (Mathf.PI / 3);
				break;
			
			case 4: 
				newHexVector.g1 += -1;
				newHexVector.g3 += 0;
				break;
			
			case 5: 
				newHexVector.g1 += -0.5f;
				newHexVector.g3 += Mathf.Sin (Mathf.PI / 3);
				break;
			
			
				
			}

			// Contains compares float coordinates exactly, so g3 is snapped to its row; else a spot
			// reached by other sums could differ in the last bit and get a second room.
			newHexVector.g3 = Mathf.Round(newHexVector.g3 / Mathf.Sin (Mathf.PI / 3)) * Mathf.Sin (Mathf.PI / 3);
			if (!usedCoordinates.Contains(newHexVector) && clusterSize < maxClusterSize){
				// Example: grid (0.5, sin 60° ≈ 0.866) becomes world (0.865, 0, ≈1.498).
				GameObject newHex = Instantiate(hex, new Vector3(newHexVector.g1*hexDistance, 0, newHexVector.g3*hexDistance), Quaternion.identity) as GameObject;
				newHex.transform.Rotate(-90, 0, 0);
				clusterSize++;
				usedCoordinates.Add(newHexVector);
			}
		}
		
		// After this yield, objects destroyed by DeleteCluster have left the scene, and the tag
		// searches below see only the new cluster.
		yield return new WaitForSeconds(0f);
		
		GameObject[] exitHexes = GameObject.FindGameObjectsWithTag("ExitHex");
			foreach (GameObject key in exitHexes){
				GameObject nearestHex = null;
				// Starting at 5 caps the search radius. The check dist > 0.2 skips the exit hex
				// itself, found in its own list at distance 0.
				float minDist = 5f;
				
				Vector3 hex1pos = key.transform.position;
				
				foreach (GameObject other in exitHexes){
					float dist = Vector3.Distance (other.transform.position, hex1pos);
					if(dist < minDist && dist > 0.2f){
						nearestHex = other;
						minDist = dist;
					}
				}
				
				// When no other exit lies within 5, minDist stays 5 and this test fails before
				// nearestHex, still null, is used. The parent check stops two exits of the same
				// room from pairing.
				if (minDist < 1.5f && minDist > 0.2 && key.transform.parent != nearestHex.transform.parent){
					activeExits.Add (key, nearestHex);
					key.tag = "UsedExitHex";
					nearestHex.tag = "UsedExitHex";
				}
			}
		
		// Each paired key has its collider, door and mesh shown and adds one to its own room's
		// connectedExits, which later lowers that room's rock chance.
		foreach (KeyValuePair<GameObject, GameObject> pair in activeExits){
					pair.Key.collider.enabled = true;
					pair.Key.transform.FindChild("Door").gameObject.GetComponent<MeshRenderer>().enabled = true;
					pair.Key.gameObject.GetComponent<MeshRenderer>().enabled = true;
					pair.Key.transform.parent.GetComponent<scrRoom>().connectedExits++;
				}

		GameObject[] levelExits = GameObject.FindGameObjectsWithTag("LevelExit");
		
		int exitIndex = Random.Range (0, levelExits.Length);
		
		GameObject actualLevelExit = Instantiate(levelExit, levelExits[exitIndex].transform.position, Quaternion.identity) as GameObject;
		actualLevelExit.transform.Rotate(-90, 90, 0);
		actualLevelExit.tag = "UsedLevelExit";
		levelExits[exitIndex].tag = "UsedLevelExit";
		
		// Spawn candidates are the plain mini-hexes plus the exits and level-exit spots that
		// stayed unused.
		List<GameObject> allMiniHexes =  new List<GameObject>();
		GameObject[] miniHexes = GameObject.FindGameObjectsWithTag("MiniHex");
		GameObject[] unusedExits = GameObject.FindGameObjectsWithTag("ExitHex");
		GameObject[] unusedLevelExits = GameObject.FindGameObjectsWithTag("LevelExit");
		
		foreach (GameObject miniHex in miniHexes){ 
			allMiniHexes.Add (miniHex);
		}
		foreach (GameObject unusedExit in unusedExits){ 
			allMiniHexes.Add (unusedExit);
		}
		foreach (GameObject unusedLevelExit in unusedLevelExits){ 
			allMiniHexes.Add (unusedLevelExit);
		}
		
		// Bee cap grows with the stage: 5 at stage 1, 7 at stage 3.
		int maxBeesPerLevel = 5 + (stage-1);
	
		List<GameObject> occupiedMiniHexes = new List<GameObject>();
		List<GameObject> roomsWithItems = new List<GameObject>();
		
		foreach (GameObject miniHex in allMiniHexes){ 
			var randomVal = Random.value;
			var itemInt = Random.Range (0, allItems.Length);
			Vector3 spawnPos = new Vector3(miniHex.transform.position.x, spawnY, miniHex.transform.position.z);
			Vector3 rockSpawnPos = new Vector3(miniHex.transform.position.x, rockSpawnY, miniHex.transform.position.z);
			GameObject room = miniHex.transform.parent.gameObject;
			float rockSpawnChance = 0.3f;
			
			// Each connected exit lowers the rock chance by 0.05. With two connected exits the
			// chance is 0.2, so the rock band is (0.21, 0.41] and the bee band is (0.41, 0.42].
			rockSpawnChance -= 0.05f*room.GetComponent<scrRoom>().connectedExits;
			// Rooms at the world origin, the starting room, receive no spawns.
			if (miniHex.transform.parent.position != new Vector3(0, 0, 0)){
				
				// This pass puts at most one item in each room and no more than maxItemsPerLevel
				// in the level.
				if (randomVal <= itemSpawnChance && itemsInLevel < maxItemsPerLevel && !roomsWithItems.Contains (room)){
					GameObject newItem = Instantiate(allItems[itemInt], spawnPos, Quaternion.identity) as GameObject;
					occupiedMiniHexes.Add(miniHex);
					itemsInLevel++;
					roomsWithItems.Add (room);
				}
				else if (randomVal > itemSpawnChance && randomVal <= itemSpawnChance + enemySpawnChance && (room.GetComponent<scrRoom>().enemiesInThisRoom.Count < (maxEnemiesPerRoom + (stage-1)))){
					
					GameObject enemyToSpawn;
					// Example: stage 1 gives a 0.275 ranged chance, and stage 4 gives 0.35.
					if(Random.value < rangedSpawnChance + stage*0.025){
						enemyToSpawn = enemyRanged;
					}
					else{
						enemyToSpawn = enemySmall;
					}
					
					GameObject newEnemy = Instantiate(enemyToSpawn, spawnPos, Quaternion.identity) as GameObject;
					enemiesInLevel++;
					occupiedMiniHexes.Add (miniHex);
					room.GetComponent<scrRoom>().enemiesInThisRoom.Add(newEnemy);
					var yRot = Random.Range(0, 359);
					newEnemy.transform.Rotate(0, yRot, 0);
					newEnemy.GetComponent<AEnemyTemplate>().room = room;
					// Health is raised by half when Random.value*stage exceeds 0.95: about 5% of
					// enemies at stage 1, about 52% at stage 2, about 68% at stage 3.
					if (Random.value*stage > 0.95f){
						newEnemy.GetComponent<AEnemyTemplate>().eCurrentHealth *= 1.5f;
					}
					
				}
				else if (randomVal > itemSpawnChance + enemySpawnChance && 
						 randomVal <= itemSpawnChance + enemySpawnChance + rockSpawnChance && 
						 room.GetComponent<scrRoom>().rocksInThisRoom < maxRocksPerRoom){
					GameObject newRock = Instantiate(rock, rockSpawnPos, Quaternion.identity) as GameObject;
					occupiedMiniHexes.Add (miniHex);
					room.GetComponent<scrRoom>().rocksInThisRoom++;
					var yRot = Random.Range (0, 359);
					newRock.transform.Rotate(0, yRot, 0);
				}
				else if (randomVal > itemSpawnChance + enemySpawnChance + rockSpawnChance && randomVal <= itemSpawnChance + enemySpawnChance + rockSpawnChance + beeSpawnChance && beesInLevel < maxBeesPerLevel){
					GameObject newBee = Instantiate(bee, spawnPos, Quaternion.identity) as GameObject;
					//object placement for gui, static positions for 15 bees
					if (beesInLevel < 5){
						guiBeePosY = 0;
						guiBeePosX = 500 + 0.375f*beesInLevel; //default
					}
					else if (beesInLevel >= 5 && beesInLevel <10){
						guiBeePosX = 500 + 0.375f*(beesInLevel-5); //default
						guiBeePosY = -0.3f;
					}
					else if (beesInLevel >= 10){
						guiBeePosX = 500 + 0.375f*(beesInLevel-10); //default
						guiBeePosY = -0.6f;
					}
					
					guiBeePos = new Vector3(guiBeePosX, guiBeePosY, 0);
					
					GameObject newGuiBee = Instantiate(guiBee, guiBeePos, Quaternion.identity) as GameObject;
					newGuiBee.layer = 11;
					occupiedMiniHexes.Add (miniHex);
					var yRot = Random.Range(0, 359);
					newBee.transform.Rotate(80, yRot, 0);
					newBee.GetComponent<Bee>().room = room;
					newBee.GetComponent<Bee>().guiBee = newGuiBee;
					beesInLevel++;
					// Each bee counts toward its room's sick-bee total.
					room.GetComponent<scrRoom>().sickBeesInThisRoom++;
					newBee.GetComponent<Bee>().InitGuiBee();
				}
				
			}
		}
		
		List<GameObject> unusedMiniHexes = new List<GameObject>();
		foreach (GameObject miniHex in allMiniHexes){
			if (!occupiedMiniHexes.Contains(miniHex)){
				unusedMiniHexes.Add (miniHex);
			}
			
		}
		
		// Tops up to minItemsPerLevel. A pick in the starting room is skipped and the loop rolls
		// again, and a used spot is removed so it cannot be picked twice.
		while (itemsInLevel < minItemsPerLevel){
			
			var n = Random.Range(1, unusedMiniHexes.Count-1);
			var itemInt = Random.Range (0, allItems.Length);
			
			if (unusedMiniHexes[n].transform.parent.position != new Vector3(0, 0, 0)){
			
				Vector3 spawnPos = new Vector3(unusedMiniHexes[n].transform.position.x, spawnY, unusedMiniHexes[n].transform.position.z);
			
				GameObject newItem = Instantiate(allItems[itemInt], spawnPos, Quaternion.identity) as GameObject;
				itemsInLevel++;
				unusedMiniHexes.RemoveAt(n);
			}
				
			
		}

		// Tops up to minBeesPerLevel the same way, without the per-room checks of the main pass.
		// The GUI bee row layout matches the one above.
		while (beesInLevel < minBeesPerLevel){
			
			var n = Random.Range(1, unusedMiniHexes.Count-2);
			
			
			if (unusedMiniHexes[n].transform.parent.position != new Vector3(0, 0, 0)){
			
				Vector3 spawnPos = new Vector3(unusedMiniHexes[n].transform.position.x, spawnY, unusedMiniHexes[n].transform.position.z);
			
				GameObject newBee = Instantiate(bee, spawnPos, Quaternion.identity) as GameObject;
				var yRot = Random.Range(0, 359);
				newBee.transform.Rotate(80, yRot, 0);
				newBee.GetComponent<Bee>().room = unusedMiniHexes[n].transform.parent.gameObject;
				unusedMiniHexes.RemoveAt(n);
				
				//objekt platzierung///
				if (beesInLevel < 5){
					guiBeePosY = 0;
					guiBeePosX = 500 + 0.375f*beesInLevel; //default
				}
				else if (beesInLevel >= 5 && beesInLevel <10){
					guiBeePosX = 500 + 0.375f*(beesInLevel-5); //default
					guiBeePosY = -0.3f;
				}
				else if (beesInLevel >= 10){
					guiBeePosX = 500 + 0.375f*(beesInLevel-10); //default
					guiBeePosY = -0.6f;
				}
				
				guiBeePos = new Vector3(guiBeePosX, guiBeePosY, 0);
				GameObject newGuiBee = Instantiate(guiBee, guiBeePos, Quaternion.identity) as GameObject;
				
				newBee.GetComponent<Bee>().guiBee = newGuiBee;
				
				
				newGuiBee.layer = 11;
				beesInLevel++;
				newBee.GetComponent<Bee>().room.GetComponent<scrRoom>().sickBeesInThisRoom++;
				newBee.GetComponent<Bee>().InitGuiBee();
			}
				
			
		}		
		
		// These run only after population, so the map camera and sound layers reflect the finished
		// stage.
		GameObject.Find ("Map Camera").GetComponent<scrMapCamera>().AdjustMapCam();
		GameObject.Find ("SoundObject").GetComponent<AudioController>().UpdateRoom();
		GameObject.Find ("SoundObject").GetComponent<AudioController>().AdjustSoundLayer("Enemy", 0);
		GameObject.Find ("SoundObject").GetComponent<AudioController>().AdjustSoundLayer("Bee", 0);
		GameObject.Find ("SoundObject").GetComponent<AudioController>().AdjustSoundLayer("Health", 0.4f);
		
		GameObject[] floors = GameObject.FindGameObjectsWithTag("TransparentFloor");
		foreach (GameObject floor in floors){
			// Raises each transparent floor's render queue to 100000, which orders it after
			// materials with lower queues.
			floor.renderer.material.renderQueue = 100000;
		}
		
	}
	
//=========================================================================================	
	void DeleteCluster(){
		GameObject[] hexRooms = GameObject.FindGameObjectsWithTag("HexRoom");
		if (hexRooms.Length > 0){
			foreach (GameObject hexRoom in hexRooms){ 
				Destroy (hexRoom);
			}
		}
		GameObject[] levelContents = GameObject.FindGameObjectsWithTag("Levelcontent");
		if (levelContents.Length > 0){
			foreach (GameObject levelContent in levelContents){ 
				Destroy (levelContent);
			}
		}
		
		GameObject[] exitHexes = GameObject.FindGameObjectsWithTag("ExitHex");
		if (exitHexes.Length > 0){
			foreach (GameObject exitHex in exitHexes){ 
				Destroy (exitHex);
			}
		}
		
		GameObject[] miniHexes = GameObject.FindGameObjectsWithTag("MiniHex");
		if (miniHexes.Length > 0){
			foreach (GameObject miniHex in miniHexes){ 
				Destroy (miniHex);
			}
		}
		
		GameObject[] bees = GameObject.FindGameObjectsWithTag("Bee");
		if (bees.Length > 0){
			foreach (GameObject beeObject in bees){ 
				Destroy (beeObject);
			}
		}
		
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		if (enemies.Length > 0){
			foreach (GameObject enemy in enemies){ 
				Destroy (enemy);
			}
		}
		
		GameObject[] levelExits = GameObject.FindGameObjectsWithTag("LevelExit");
		if (levelExits.Length > 0){
			foreach (GameObject exit in levelExits){ 
				Destroy (exit);
			}
		}
		
		GameObject[] usedLevelExits = GameObject.FindGameObjectsWithTag("UsedLevelExit");
		if (usedLevelExits.Length > 0){
			foreach (GameObject usedExit in usedLevelExits){ 
				Destroy (usedExit);
			}
		}
		
		
		clusterSize = 0;
		enemiesInLevel = 0;
		itemsInLevel = 0;
		beesInLevel = 0;
		activeExits.Clear();
		completedRooms.Clear();
		
		// mainCam comes from the Find in InitializeBeehive. When no Main Camera was found, a
		// camera is created at height 2.41, turned to look straight down.
		if (mainCam != null){
			mainCam.GetComponent<scrMainCamera>().ResetCamera();
		}
		else if (mainCam == null){
			mainCam = Instantiate (mainCamPrefab, new Vector3(0, 2.41f, 0), Quaternion.identity) as GameObject;
			mainCam.transform.Rotate (new Vector3(90, 0, 0));
			Debug.Log ("instantiated new maincam");
		}
		
		
		
		if (mapCam != null){
			mapCam.GetComponent<scrMapCamera>().ResetValues();
		}
		else if (mapCam == null){
			mapCam = (GameObject) Instantiate (mapCamPrefab, new Vector3(0, 2.41f, 0), Quaternion.identity);
			mapCam.transform.Rotate (new Vector3(90, 0, 0));
		}
	}
	
	/// <summary>
	/// Called with a bee's script. Under the item cap it places a random item at pos; at the cap it
	/// hands control back to the bee.
	/// </summary>
	public void SpawnItem(Vector3 pos, Bee beeScript){
		if (itemsInLevel < maxItemsPerLevel){
			var itemInt = Random.Range (0, allItems.Length);
			
			GameObject newItem = Instantiate(allItems[itemInt], pos, Quaternion.identity) as GameObject;
			itemsInLevel++;
		}
		else{
			beeScript.DropBatteriesOrItem(true); //force batteries
		}
	}
	
	
	/// <summary>
	/// The player lives in the scene and is lost on reload, so its health and room counter are
	/// saved first. The higher stage then enlarges the next cluster through maxClusterSize.
	/// </summary>
	public void StageComplete(){
		Debug.Log ("stage " + stage + " complete");
		stage++;
		playerHealthOnLevelLoad = player.GetComponent<PlayerScript>().playerHealth;
		completedRoomsSinceItem = player.GetComponent<PlayerScript>().completeRoomsSinceItemUse;
		
		Application.LoadLevel("Beehive");
	}
	
	public void EndGame(){
		Application.LoadLevel("End");
	}
	
	void OnGUI () {
		if (cheatsActive){
			GUI.Label(new Rect(50, 150, 200, 50), "cheats enabled. highscore will not be saved. return to menu to disable");
		}
	}
	
}
