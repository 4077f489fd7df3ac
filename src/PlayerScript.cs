/*
 * Drives the player character. Update reads input each frame (shooting, melee, room exits, item
 * pickup and use, bee healing, cheats) and turns the body toward the mouse, while FixedUpdate
 * ticks every timer and moves the rigidbody. Trigger callbacks set the near-exit, near-item and
 * near-bee flags that the input code and the OnGUI prompt read. Shared room state lives on the
 * scrBeehive component of the GameLogic object; this script reads and changes its activeHex,
 * activeExits and completedRooms during room transitions. Cooldowns, invincibility, shield and
 * animation timers all count FixedUpdate steps rather than seconds.
 */
using UnityEngine;
using System.Collections;

public class PlayerScript : MonoBehaviour {

	/// <summary>
	/// //////////////////////////////////////////////////////////////////////////Main Playerfunctions
	/// </summary>

	private bool canLeave = false;
	/// <summary>
	/// Set by CheckDoors each frame from the near flags and from whether the active room has no
	/// enemies left; pressing E acts on them.
	/// </summary>
	private bool canLeaveLevel = false;
	/// <summary>
	/// nearExit and nearLevelExit come from trigger contact with objects whose names contain
	/// exitHex or LevelExit.
	/// </summary>
	private bool nearExit = false;
	private bool nearLevelExit = false;
	bool nearItem = false;

	bool nearBee = false;
	/// <summary>
	/// Last bee entered; the reference is kept after leaving, so OnTriggerExit and a Q release can
	/// still interrupt its heal.
	/// </summary>
	GameObject nearestBee;

	/// <summary>
	/// Movement in world units per second on the XZ plane, scaled by speedFactor; at speedFactor 1,
	/// holding W and D moves 0.8 on each axis per second.
	/// </summary>
	private Vector3 speedRight = new Vector3(.8f,0,0);
	private Vector3 speedLeft = new Vector3(-.8f,0,0);
	private Vector3 speedUp = new Vector3(0,0,.8f);
	private Vector3 speedDown = new Vector3(0,0,-.8f);
	/// <summary>
	/// Set in Update on any WASD key-up and cleared at the end of each MovePlayer call.
	/// </summary>
	private bool movementKeyReleased = false;
	/// <summary>
	/// Counts FixedUpdate steps. It starts at 18 and is refilled to cdTime * cdFactor each time it
	/// reaches zero, so a changed cdFactor only applies from the next refill.
	/// </summary>
	private float attackCooldown = 18;
	private float cdTime = 18;
	private float meleeAttCooldown = 25;
	private float meleeCdTime = 25;
	/// <summary>
	/// Hit distances for ordinary enemies and for enemies tagged EnemyBoss; both are multiplied by
	/// meleeRangeFactor.
	/// </summary>
	private float meleeRange = 0.4f;
	private float bossMeleeRange = 0.7f;
	private float meleeDMG = 35;
	private bool canAttack = true;
	private bool canMeleeAttack = true;

	public float bleedDMG =1;
	public bool isInvincible = false;
	/// <summary>
	/// Steps of invincibility or shield remaining, decremented in ManageCooldowns.
	/// </summary>
	private int invincibilityTimer = 0;
	public bool shieldIsActive = false;
	private int shieldTimer = 0;
	public int bleedDuration =1;
	public float bleedGap = 1;
	public float basicStunChance;
	public float basicStunDuration = 3;

	private float bombDMG = 50;
	private float bombRange = 0.7f;

	public bool isAlive = true;
	/// <summary>
	/// Invincibility steps granted on entering a room, scaled by roomStartInvincibilityFactor and
	/// floored.
	/// </summary>
	private int roomStartInvincibility = 50;

	private bool itemPickupAni = false;
	/// <summary>
	/// Animation timers of one step, so the pickup, use or hit animation index reverts to idle on
	/// the next FixedUpdate.
	/// </summary>
	private int itemPickupAniTimer = 1;
	private bool itemUseAni = false;
	private int itemUseAniTimer = 1;
	private bool getDamageAni = false;
	private int getDamageAniTimer = 1;

	public TrailRenderer trailL;
	public TrailRenderer trailR;

	public Animator playerAnimator;
	
	//Statmodifiers/////////////////////////////////////////////////////
	public GUISkin skin;
	/// <summary>
	/// Public stat modifiers: where used here, the Added fields add to a base value and the Factor
	/// fields multiply it.
	/// </summary>
	public float stunChanceAdded;
	public float bleedDMGAdded;
	public float bleedGapAdded;
	public float addedMaxPlayerHealth;
	
	public float cdFactor = 1;
	public float cdFactorMelee = 1;
	public float meleeDMGFactor = 1;
	public float shotScaleFactor = 1;
	public float meleeRangeFactor = 1;
	public float healFactor = 1;
	public float reInfectionFactor = 1;
	public int bleedDurationFactor = 1;
	public float bombDMGFactor = 1;
	public float bombRangeFactor = 1;
	public float speedFactor = 1;
	public float regenFactor = 1;
	public float roomStartInvincibilityFactor = 1;
	public int scoreDropMod = 1;
	public int healthDropMod = 1;
	public float scoreDropChance = 1;
	public float healthDropChance = 1;
	
	/// <summary>
	/// The effective maximum is maxPlayerHealth + addedMaxPlayerHealth, which is the cap used by
	/// room regeneration and HealSelf.
	/// </summary>
	public float playerHealth = 100;
	public float maxPlayerHealth = 100;
	/// <summary>
	/// basicRegen is restored for each newly completed room; healPower goes to a bee on every frame
	/// Q is held.
	/// </summary>
	float basicRegen = 5;
	float healPower = 0.1f;

	public Texture defaultTexture;
	public Texture invincibleTexture;

	public GameObject damageParticles;
	public GameObject chestBone;
	
	public Object bullet;
	GameObject bulletClone;
	public GameObject turret;
	public GameObject bomb;
	public GameObject clone;
	
	public Texture2D healthbar;
	public Texture2D textLines;
	
	scrBeehive scrBeehive;
	scrInventory scrInventory;
	scrStats statScript;
	AudioController audioscript;

	private GameObject newActiveHex;

	public GameObject itemToCollect;
	public int completeRoomsSinceItemUse = 0;
	public int activeItemCD = 0;
	private Vector3 newPlayerPos;

	private RigidbodyConstraints originalConstraints;
	
	//Sorting CanvasProperties/////////////////////
	float native_width = 1280;
	float native_height = 720;
	
	
	////////////////////////////////////////////////////////////////
	//////////OnStart, Update, FixedUpdate
	////////////////////////////////////////////////////////////////
		
	void Start () {
		// Saved so movement can restore the constraints after MovePlayer freezes the body. The
		// lookups below need objects named GameLogic, DontDestroyOnLoad and SoundObject, a
		// PlayerMesh child, and the tagged trails and chest bone.
		originalConstraints = rigidbody.constraints;
		scrBeehive = GameObject.Find("GameLogic").GetComponent<scrBeehive>();
		scrInventory =GameObject.Find("GameLogic").GetComponent<scrInventory>();
		statScript = GameObject.Find ("DontDestroyOnLoad").GetComponent<scrStats>();
		audioscript = GameObject.Find("SoundObject").GetComponent<AudioController>();
		playerAnimator = transform.FindChild("PlayerMesh").GetComponent<Animator>();
		trailL = GameObject.FindGameObjectWithTag("TrailL").GetComponent<TrailRenderer>();
		trailR = GameObject.FindGameObjectWithTag("TrailR").GetComponent<TrailRenderer>();
		chestBone = GameObject.FindGameObjectWithTag("PlayerChest");
		
	}
	void Update() {
		// Input, aiming and exit checks stop while dead or paused, but FixedUpdate keeps running
		// the timers and health checks.
		if (isAlive && !GameObject.Find("GameLogic").GetComponent<scrMainGUI>().paused) {
			GetKeys();
			GetCheatKeys();
			lookAtMouse();
			CheckDoors();
		}
	}
	
	void FixedUpdate () {
		ManageCooldowns();
		CheckHealth();
		if (isAlive) {
			MovePlayer();
		}
	}
	
	void CheckDoors() {
		// Doors open only while the player touches an exit and the active room's enemy list is
		// empty.
		if (nearExit && scrBeehive.activeHex.GetComponent<scrRoom>().enemiesInThisRoom.Count <= 0)
		
		{
			canLeave = true;
		} else {
			canLeave = false;
		}
		if (scrBeehive.activeHex != null) {
			if (nearLevelExit && scrBeehive.activeHex.GetComponent<scrRoom>().enemiesInThisRoom.Count <= 0) {
				canLeaveLevel = true;
			} else {
				canLeaveLevel = false;
			}
		}
		
		
	}
	void CheckHealth() {
		// The isAlive guard makes the death sequence run once; health itself can keep falling
		// below zero.
		if (playerHealth <= 0 && isAlive) {
			playerAnimator.SetInteger("AnimationIndex", 0);
			isAlive = false;
			audioscript.playerFound = false;
			audioscript.AdjustSoundLayer("Health", 0);
			Destroy (GameObject.Find ("HealthLayer")); 
			audioscript.GameOver();
			audioscript.FadeAllLayersOut();
			StartCoroutine(Dying());
			
		}
		
	}
	
	/// <summary>
	/// Waits three seconds before scrBeehive ends the game.
	/// </summary>
	IEnumerator Dying() {
		yield return new WaitForSeconds(3.0f);
		scrBeehive.EndGame();
	}
	
	/// <summary>
	/// Time.deltaTime inside FixedUpdate is the fixed step, so speed is per second. Keys are tested
	/// separately, so a diagonal moves about 1.41 times faster than a straight line (1.13 against
	/// 0.8 per second).
	/// </summary>
	void MovePlayer() {
		if (Input.GetKey("w")) {
			// Restoring the saved constraints undoes the full freeze applied after a key release.
			rigidbody.constraints = originalConstraints;
			rigidbody.MovePosition(rigidbody.position + speedUp * speedFactor * Time.deltaTime);
		}
		
		if (Input.GetKey("a")) {
			rigidbody.constraints = originalConstraints;
			rigidbody.MovePosition(rigidbody.position + speedLeft * speedFactor * Time.deltaTime);
		}
		
		if (Input.GetKey("s")) {
			rigidbody.constraints = originalConstraints;
			rigidbody.MovePosition(rigidbody.position + speedDown * speedFactor * Time.deltaTime);
		}
		
		if (Input.GetKey("d")) {
			rigidbody.constraints = originalConstraints;
			rigidbody.MovePosition(rigidbody.position + speedRight * speedFactor * Time.deltaTime);
		}
		if (movementKeyReleased) {
			// After a release, every position and rotation axis is frozen so physics cannot keep
			// moving the body; the next held key restores the constraints.
			rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ| RigidbodyConstraints.FreezeRotationX;
		}
		
		if (Input.GetKey("w") || Input.GetKey("a") || Input.GetKey("s") || Input.GetKey("d") ) {
			playerAnimator.SetInteger("AnimationIndex", 2);
		}
		
		// The idle index 1 is set only on a release step with no movement key still held; index 2
		// plays while any key is down.
		if (movementKeyReleased) {
			if(!Input.GetKey("w") && !Input.GetKey("a") && !Input.GetKey("s") && !Input.GetKey("d")) {
				playerAnimator.SetInteger("AnimationIndex", 1);
			}
		}
		movementKeyReleased = false;
	
	}
	
	void GetKeys() {
		// A key-up lasts one frame, and a frame may have no FixedUpdate step, so MovePlayer reads it
		// from here.
		if (Input.GetKeyUp("w") || Input.GetKeyUp("a") || Input.GetKeyUp("s") || Input.GetKeyUp("d") ) {
			movementKeyReleased = true;
		}
		// Holding the left mouse button fires whenever the cooldown allows; with LeftShift held,
		// the click is a melee attack instead.
		if (Input.GetMouseButton(0) && canAttack && !Input.GetKey(KeyCode.LeftShift)) {
			canAttack = false;
			// The bullet spawns 1.1 units ahead, is scaled by shotScaleFactor, and gets as its
			// direction a world point one unit in front of the player.
			Vector3 pos = transform.TransformPoint(Vector3.forward * 1.1f);
			bulletClone = Instantiate(bullet, pos, Quaternion.identity) as GameObject;
			audioscript.PlayerShoot();
			bulletClone.transform.localScale *= shotScaleFactor;
			bulletClone.GetComponent<BulletScript>().direction = transform.TransformPoint(Vector3.forward);
		}
		// HexTransition uses the newActiveHex and newPlayerPos last stored by OnTriggerStay.
		if (Input.GetKeyDown(KeyCode.E) && canLeave) {
			HexTransition();
		}
		if (Input.GetKeyDown(KeyCode.E) && canLeaveLevel) {
			LeaveLevel();
			canLeaveLevel = false;
			nearLevelExit = false;
		}
		if (Input.GetMouseButtonDown(1) || (Input.GetKey(KeyCode.LeftShift) && Input.GetMouseButtonDown(0))) {
			// canMeleeAttack is cleared even when MeleeAttack finds no active room, so the
			// cooldown still runs.
			if (canMeleeAttack) {
				MeleeAttack();
				canMeleeAttack = false;
			}
		
		}
		// Active items go to slot 0. Passive items wait for a slot key while slotSelectionActive
		// is set, which OnTriggerEnter does for the PassiveItem tag.
		if (Input.GetKeyDown(KeyCode.R) && nearItem == true && itemToCollect != null && itemToCollect.tag == "ActiveItem") {
			itemToCollect.GetComponent<scrItem>().CollectItem(0, itemToCollect.transform.position);
			nearItem = false;
			playerAnimator.SetInteger("AnimationIndex", 4);
			itemPickupAni = true;
		}	
		
		
		// Slot keys 1 to 3 pass that slot number to CollectItem and close slot selection.
		if (scrInventory.slotSelectionActive) {
			
			if (Input.GetKeyDown(KeyCode.Alpha1)) {
				scrInventory.slotSelectionActive = false;
				itemToCollect.GetComponent<scrItem>().CollectItem(1, itemToCollect.transform.position);
				playerAnimator.SetInteger("AnimationIndex", 4);
				itemPickupAni = true;
			}
			
			if (Input.GetKeyDown(KeyCode.Alpha2)) {
				scrInventory.slotSelectionActive = false;
				itemToCollect.GetComponent<scrItem>().CollectItem(2, itemToCollect.transform.position);
			
				playerAnimator.SetInteger("AnimationIndex", 4);
				itemPickupAni = true;
			}
			
			if (Input.GetKeyDown(KeyCode.Alpha3)) {
				scrInventory.slotSelectionActive = false;
				itemToCollect.GetComponent<scrItem>().CollectItem(3, itemToCollect.transform.position);
				
				playerAnimator.SetInteger("AnimationIndex", 4);
				itemPickupAni = true;
			}
			
		}
		
		
		if (Input.GetKeyDown(KeyCode.Space)) {
			// The active item is ready once at least activeItemCD rooms have been completed since
			// its last use; with activeItemCD 3 that means three rooms, after which the counter
			// restarts at 0.
			if (completeRoomsSinceItemUse >= activeItemCD) {
				playerAnimator.SetInteger("AnimationIndex", 5);
				itemUseAni = true;
				scrInventory.UseActiveItem();
				completeRoomsSinceItemUse = 0;
			}
		}
		// Healing is applied per rendered frame, so at healFactor 1 a bee gets 0.1 for each frame
		// Q is held.
		if (Input.GetKey(KeyCode.Q) && nearBee == true) {
			nearestBee.GetComponent<Bee>().Heal (healPower * healFactor);
		}
		if (Input.GetKeyUp(KeyCode.Q) && nearestBee != null ) {
			nearestBee.GetComponent<Bee>().InterruptHeal();
		}
	}
	
	void GetCheatKeys() {
		// Cheat keys act on every frame they are held: health changes by one per frame, and
		// Keypad0 makes the active item ready.
		if (scrBeehive.cheatsActive) {
			if (Input.GetKey(KeyCode.KeypadMinus)) {
				playerHealth --;
			}
			if (Input.GetKey (KeyCode.KeypadPlus)) {
			playerHealth ++;
			}
			if (Input.GetKey (KeyCode.Keypad0)) {
			activeItemCD = 0;
			}
			
		}
	}
	
	void lookAtMouse () {
		
		Vector3 lookAt;
		
		// A perspective camera projects the mouse onto the horizontal plane at height 0.35. The
		// rotation is then flattened to yaw only, so the player never tilts.
		if (Camera.main.orthographic) {
			lookAt = (Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0)));
		} else {
			lookAt = GetWorldPositionOnPlane(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0),0.35f);
		}
		
		transform.LookAt(lookAt);
		transform.rotation = Quaternion.Euler(new Vector3(0,transform.rotation.eulerAngles.y,0));
	}
	
	
	/// <summary>
	/// Casts the screen ray onto the horizontal plane at height y and returns the point at the
	/// distance Raycast reports.
	/// </summary>
	public Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float y) {
        Ray ray = Camera.main.ScreenPointToRay(screenPosition);
        Plane xz = new Plane(Vector3.up, new Vector3(0,y,0));
        float distance;
        xz.Raycast(ray, out distance);
		return ray.GetPoint(distance);
    }
	
	void MeleeAttack () {
		if (scrBeehive.activeHex != null) {
			playerAnimator.SetBool("AniAttack", true);
			// The trails and the attack flag stay on until ManageCooldowns ends the melee
			// cooldown.
			trailL.enabled = true;
			trailR.enabled = true;
			
			audioscript.PlayerMelee();
			// Damage is 35 at meleeDMGFactor 1. Each enemy in range is hit and also bleeds;
			// TakeBleedDMG is started on the enemy's own component, so the coroutine runs on that
			// enemy's object.
			float dmg = meleeDMG * meleeDMGFactor;
			foreach (GameObject enemy in scrBeehive.activeHex.GetComponent<scrRoom>().enemiesInThisRoom) {
				// Non-boss enemies must be within 0.4 * meleeRangeFactor and bosses within 0.7 *
				// meleeRangeFactor.
				if (enemy.tag != "EnemyBoss") {
					if (Vector3.Distance(transform.position, enemy.transform.position) <= meleeRange * meleeRangeFactor) {
						enemy.GetComponent<AEnemyTemplate>().GetHitByMelee(dmg);
						enemy.GetComponent<AEnemyTemplate>().StartCoroutine(enemy.GetComponent<AEnemyTemplate>().TakeBleedDMG(bleedDMG + bleedDMGAdded, bleedDuration * bleedDurationFactor, bleedGap + bleedGapAdded));
					}
				} else if (enemy.tag == "EnemyBoss" && Vector3.Distance(transform.position, enemy.transform.position) <= bossMeleeRange * meleeRangeFactor) {
						enemy.GetComponent<AEnemyTemplate>().GetHitByMelee(dmg);
						enemy.GetComponent<AEnemyTemplate>().StartCoroutine(enemy.GetComponent<AEnemyTemplate>().TakeBleedDMG(bleedDMG + bleedDMGAdded, bleedDuration* bleedDurationFactor, bleedGap + bleedGapAdded));
				}
			}
		}
	}
	
	void ManageCooldowns () {
		
		// A cooldown counts down only while its attack is locked. At or below zero the attack is
		// freed and the counter refilled; for example, cdFactor 0.5 gives 9 steps.
		if (canAttack == false) {
			attackCooldown--;
		}
		if (attackCooldown <= 0) {
			canAttack = true;
			attackCooldown = cdTime * cdFactor;
		}
		if (canMeleeAttack == false) {
			meleeAttCooldown --;
		}
		if (meleeAttCooldown <= 0) {
			trailL.enabled = false;
			trailR.enabled = false;
			playerAnimator.SetBool("AniAttack", false);
			canMeleeAttack = true;
			meleeAttCooldown = meleeCdTime * cdFactorMelee;
		}
		if (isInvincible) {
			invincibilityTimer --;
			transform.FindChild("PlayerMesh").transform.FindChild("bee").GetComponent<Renderer>().material.SetTexture("_MainTex", invincibleTexture);
		}
		// This runs on every step the timer is at or below zero, so the default texture is
		// reapplied continually, not only when invincibility ends.
		if (invincibilityTimer <= 0) {
			isInvincible = false;
			transform.FindChild("PlayerMesh").transform.FindChild("bee").GetComponent<Renderer>().material.SetTexture("_MainTex", defaultTexture);
		}
		
		// The shield renderer and collider are switched on while the shield is active and off once
		// its timer runs out.
		if (shieldIsActive) {
			shieldTimer--;
			
			if (!transform.FindChild("Shield").renderer.enabled) {
				transform.FindChild("Shield").renderer.enabled = true;
				transform.FindChild("Shield").collider.enabled = true;
			}
		}
		
		if (shieldTimer <= 0) {
			if (shieldIsActive) {
				shieldIsActive = false;
			}
			if (transform.FindChild("Shield").renderer.enabled) {
				transform.FindChild("Shield").renderer.enabled = false;
				transform.FindChild("Shield").collider.enabled = false;
			}
		}
		
		if (itemPickupAni) {
			itemPickupAniTimer--;
			if (itemPickupAniTimer <= 0) {
				playerAnimator.SetInteger("AnimationIndex", 1);
				itemPickupAni = false;
				itemPickupAniTimer = 1;
			}
		}
		
		if (itemUseAni) {
			itemUseAniTimer--;
			if (itemUseAniTimer <= 0) {
				playerAnimator.SetInteger("AnimationIndex", 1);
				itemUseAni = false;
				itemUseAniTimer = 1;
			}
		}
		
		
		if (getDamageAni) {
			getDamageAniTimer--;
			if (getDamageAniTimer <= 0) {
				playerAnimator.SetInteger("AnimationIndex", 1);
				getDamageAni = false;
				getDamageAniTimer = 1;
			}
		}
		
		
		
		
	}
		
	void OnTriggerStay (Collider hit) {
		
		// Exit triggers are matched by object name. An exit that is a key in activeExits maps to a
		// target object: its X and Z, with the player's current height, become newPlayerPos, and
		// its parent becomes the candidate room.
		if (hit.name.Contains ("exitHex")) {
			GameObject currentExit = hit.gameObject;
			nearExit = true;
			if (scrBeehive.activeExits.ContainsKey(currentExit)) {
				scrBeehive.activeExits.TryGetValue(currentExit, out newActiveHex);
				newPlayerPos = new Vector3(newActiveHex.transform.position.x, transform.position.y, newActiveHex.transform.position.z);
				newActiveHex = newActiveHex.transform.parent.gameObject;
				
				if (newActiveHex == scrBeehive.activeHex) {
					Debug.Log ("Error: entering same Hex!");
				}
				
			} else if (scrBeehive.activeExits.ContainsValue(currentExit)) {
				Debug.Log ("this is a value exit");
			}
		} else if (hit.name.Contains ("LevelExit")) {
			
			nearLevelExit = true;
		}
		
		
		
	}
	
	/// <summary>
	/// Damage is ignored while invincible. Health is not clamped here; CheckHealth handles zero or
	/// less on the next FixedUpdate.
	/// </summary>
	public void GetHit (float damage) {
		if (!isInvincible) {
			playerHealth -= damage;
			getDamageAni = true;
	
			Vector3 parPos = chestBone.transform.position;
			GameObject parClone = Instantiate(damageParticles, parPos, Quaternion.identity) as GameObject;
			parClone.transform.rotation = transform.rotation;
			playerAnimator.SetInteger("AnimationIndex", 3);
			
		}
		
		
	}
	
	void OnTriggerEnter(Collider hit) {
		

		// Tags containing Item cover both ActiveItem and PassiveItem; the item is tinted cyan on
		// contact.
		if (hit.tag.Contains("Item")) {
			itemToCollect = hit.gameObject;
			nearItem = true;
			itemToCollect.renderer.material.color = Color.cyan;
			
			if (hit.tag == "PassiveItem") {
				scrInventory.slotSelectionActive = true;
			}
		}
		if (hit.tag.Equals("Bee")) {
			nearBee = true;
			nearestBee = hit.gameObject;
		}
		// Drops are collected on contact, using the score and health drop modifiers.
		if (hit.tag.Contains("Drop")) {
			hit.gameObject.GetComponent<ADrop>().Collect(scoreDropMod, healthDropMod);
	
		}
	}
	void OnTriggerExit(Collider hit) {
		if (hit.name.Contains ("exitHex")) {
			nearExit = false;
		}
		if (hit.name.Contains ("LevelExit")) {
			
			nearLevelExit = false;
		}
		if (hit.tag.Contains("Item")) {
			nearItem = false;
			// Leaving any item also cancels slot selection, so keys 1 to 3 do nothing away from
			// it.
			scrInventory.slotSelectionActive = false;
		}
		if (hit.tag.Equals("Bee")) {
			nearBee = false;
			nearestBee.GetComponent<Bee>().InterruptHeal();
		}
		
	}
	
	
	void HexTransition() {

		// Only the first departure from a room counts: the room is added to completedRooms, the
		// item counter advances and regeneration is granted. Leaving the same room again does none
		// of this.
		if (!scrBeehive.completedRooms.Contains(scrBeehive.activeHex)) {
			scrBeehive.completedRooms.Add(scrBeehive.activeHex);
			// A room at the world origin is left out of the completed-room stat.
			if (scrBeehive.activeHex.transform.position != new Vector3(0,0,0)) {
			statScript.CompletedRoom();
			}
			completeRoomsSinceItemUse += 1;
			
			// Regeneration is capped at the effective maximum: with a maximum of 100 and regen 5,
			// health 90 becomes 95 and health 97 becomes 100.
			if (playerHealth < maxPlayerHealth + addedMaxPlayerHealth - (basicRegen * regenFactor)) {
				playerHealth += (basicRegen * regenFactor);
			} else {
				playerHealth = maxPlayerHealth + addedMaxPlayerHealth;
			}
			
		}
		
		// Entry invincibility lasts floor(50 * factor) steps; factor 1.5 gives 75.
		int roomDuration = Mathf.FloorToInt(roomStartInvincibility * roomStartInvincibilityFactor);
		
		BecomeInvincible(roomDuration);
		// The completed-room check above must run before activeHex is replaced, because it uses
		// the room being left.
		scrBeehive.activeHex = newActiveHex;
		scrBeehive.activeHex.GetComponent<scrRoom>().InitializeEnemies();
		audioscript.EnterRoom();
		
		transform.position = newPlayerPos;		// to hide despawning 
		
		GameObject.Find("Main Camera").GetComponent<scrMainCamera>().PlaceCamera();
		audioscript.UpdateRoom ();
		
	}
	
	
	void LeaveLevel()
	{
		// The room being left is counted here without regeneration or completedRooms. Health and
		// the counter are stored on scrBeehive before the Boss scene is loaded.
		completeRoomsSinceItemUse ++;
		scrBeehive.playerHealthOnLevelLoad = playerHealth;
		scrBeehive.completedRoomsSinceItem = completeRoomsSinceItemUse;
		
		Application.LoadLevel("Boss");
	
	}
	
	
	public void PlaceTurret (float turretLifetime) {
		Vector3 pos = transform.TransformPoint(Vector3.forward * 1.1f);
		GameObject turretClone = Instantiate(turret, pos, Quaternion.identity) as GameObject;
		turretClone.GetComponent<Turret>().lifetime = turretLifetime;
		
		turretClone.GetComponent<Turret>().room = scrBeehive.activeHex;
	}
	
	
	public void PlaceBomb () {
		Vector3 pos = transform.TransformPoint(Vector3.forward * 1.1f);
		GameObject bombClone = Instantiate(bomb, pos, Quaternion.identity) as GameObject;
		// The bomb gets damage 50 * bombDMGFactor, range 0.7 * bombRangeFactor, and the current
		// room.
		bombClone.GetComponent<Bomb>().dmg = bombDMG * bombDMGFactor;
		bombClone.GetComponent<Bomb>().room = scrBeehive.activeHex;
		bombClone.GetComponent<Bomb>().bombRange = bombRange * bombRangeFactor;
		
	}
	
	/// <summary>
	/// Duration is in FixedUpdate steps and replaces any time left instead of adding to it.
	/// </summary>
	public void BecomeInvincible(int duration) {
		isInvincible = true;
		invincibilityTimer = duration;
	}
	
	/// <summary>
	/// Like BecomeInvincible: the duration is in steps and replaces any remaining shield time.
	/// </summary>
	public void ActivateShield (int duration) {
		shieldIsActive = true;
		shieldTimer = duration;
	}
	
	public void PlaceClone (int lifetime) {
		Vector3 pos = transform.TransformPoint(Vector3.forward * 1.1f);
		GameObject cloneClone = Instantiate(clone, pos, Quaternion.identity) as GameObject;
		cloneClone.GetComponent<Clone>().lifetime = lifetime;
		
	}
	
	/// <summary>
	/// Heals by life but never above maxPlayerHealth + addedMaxPlayerHealth; with a cap of 100,
	/// health 80 plus 30 gives 100.
	/// </summary>
	public void HealSelf (int life) {
		if (playerHealth < maxPlayerHealth + addedMaxPlayerHealth - life) {
			playerHealth += life;
		} else {
			playerHealth = maxPlayerHealth + addedMaxPlayerHealth;
		}
	}
	
	public void StunEnemies (float duration, int enemies) {
		// Stuns the first enemies entries of the room's list; asking for 5 with 3 present stuns
		// those 3.
		for (int i = 0; i < enemies; i++) {
				if (i < scrBeehive.activeHex.GetComponent<scrRoom>().enemiesInThisRoom.Count) {
					scrBeehive.activeHex.GetComponent<scrRoom>().enemiesInThisRoom[i].GetComponent<AEnemyTemplate>().GetStunned(duration);
				}
		}
	}
	

	
	
	void OnGUI() {
		
		// Scale factors map the 1280x720 layout to the screen; at 1920x1080 both are 1.5.
		float rx = Screen.width / native_width;
		float ry = Screen.height / native_height;
		
		
		GUI.matrix = Matrix4x4.TRS(new Vector3(0,0,0), Quaternion.identity, new Vector3(rx, ry, 1));
		GUI.skin = skin;
		GUI.depth = -1;
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		string textToDraw = string.Empty;
		GUI.skin.label.fontSize = 22;

		// Later prompts overwrite earlier ones, so the bee prompt wins over item prompts, which
		// win over exit prompts.
		if (canLeave) {
			textToDraw = "Press E to pass through";
		}
		if (canLeaveLevel) {
			textToDraw = "Press E to leave this level";
		}
		
		if (nearItem && itemToCollect != null) {
			if (itemToCollect.tag == "ActiveItem") {
				if (scrInventory.activeItem == null) {
					textToDraw = "Press R to pick up";
				} else {
					textToDraw = "Press R to replace active Item";
				}
			} else if (itemToCollect.tag == "PassiveItem" && scrInventory.slotSelectionActive) {
					textToDraw = "Press 1, 2, or 3 to place in slot";
				}
		}
		
		// The bee prompt appears only for a bee that is not HEALTHY; when the room has no enemies
		// left, it says there is nothing to drain.
		if (nearestBee != null && nearBee && nearestBee.GetComponent<Bee>().currentBeeState != beeState.HEALTHY) {
			if (scrBeehive.activeHex.GetComponent<scrRoom>().enemiesInThisRoom.Count == 0) {
				textToDraw = "No enemies left to drain";
			} else {
				textToDraw = "Hold Q to heal infected Bee";
			}
		}
		
		// The backdrop texture is drawn only when there is a prompt; the label is always drawn,
		// and is empty otherwise.
		if (textToDraw != string.Empty) {
			GUI.DrawTexture (new Rect(0,0,native_width,native_height), textLines);
		}
		
		GUI.Label (new Rect (490,50,300,40), textToDraw);
		
		}
}
