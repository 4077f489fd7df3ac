/*
 * Tracks one bee's infection level, shows it as a shrinking bar, and runs a per-frame state
 * machine over INFECTED, HEALING, HEALTHY and DEAD. Each Update resizes the bar, keeps drain
 * particles on the nearest enemy, then runs State. Heal lowers infection by draining the nearest
 * room enemy and spawns particles. Reaching zero infection triggers InterruptHeal, which scores
 * once, decrements the room's sick count and drops loot. InitGuiBee must run before State reaches
 * HEALTHY or DEAD, because those branches use the animators it assigns.
 */
using UnityEngine;

public class Bee : MonoBehaviour {
	// Script manages individual bee behavior, stats and interraction with player
	private float maxInfection = 100.0f;
	/// <summary>
	/// Added every frame while INFECTED, scaled by the player's reInfectionFactor, so regrowth
	/// depends on frame rate.
	/// </summary>
	public float reInfectionRate = 0.05f;
	public beeState currentBeeState = beeState.INFECTED;
	public GameObject room;
	public GameObject guiBee;
	private GameObject infectionBar; 
	private GameObject hpBase;
	private GameObject hpSprite;
	private scrStats statScript;
	private PlayerScript playerScript;
	private Animator anim;
	private Animator guiBeeAnim;
	public GameObject healthDrop;
	
	public float infection;
	
	/// <summary>
	/// Guards InterruptHeal so the score, the sick-bee decrement and the loot drop happen only
	/// once, even though InterruptHeal runs every frame while infection is zero.
	/// </summary>
	private bool scored = false;
	
	// particle stuff
	public bool canGenerateParticles = true;
	public bool canGenerateDrainParticles = true;
	
	public GameObject healParticles;
	public GameObject beeBone;
	public GameObject newHealParticles;
	
	public GameObject drainParticles;
	public GameObject newDrainParticles;
	
	public Vector3 nearestEnemyPos;
	private GameObject nearestEnemy;
	
	// Use this for initialization
	void Start () {
		infection = maxInfection;
		infectionBar = transform.FindChild("BeeInfection").gameObject;
		statScript =  GameObject.Find("DontDestroyOnLoad").GetComponent<scrStats>();
		playerScript = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
		hpBase = transform.FindChild("BeeInfectionBase").gameObject;
		hpSprite = transform.FindChild("BeeInfection").gameObject;
		beeBone = transform.FindChild("BeeMesh").gameObject;
	}
	
	/// <summary>
	/// Clears both animators' healed and dead flags, so the bee and its GUI twin start out in the
	/// infected pose.
	/// </summary>
	public void InitGuiBee (){
		guiBeeAnim = guiBee.transform.FindChild("GuiBeeMesh").GetComponent<Animator>();
		anim = transform.FindChild("BeeMesh").GetComponent<Animator>();
		
		guiBeeAnim.SetBool("beeHealed",false);
		guiBeeAnim.SetBool("beeDead",false);
		anim.SetBool("beeHealed",false);
		anim.SetBool("beeDead",false);
	}
	
	// Update is called once per frame
	void Update () {
		UpdateInfectionBar();
		UpdateParticles();
		
		State();
	}
	
	void State() {
		
		// Runs before the switch, so an empty room overrides every other state on each frame.
		if (room.GetComponent<scrRoom>().enemiesInThisRoom.Count <=0) {
			currentBeeState = beeState.DEAD;
		}
		
		
		switch (currentBeeState) {
			case beeState.INFECTED:
				if (infection <= 0.0f) {
					ResetParticles();
					currentBeeState = beeState.HEALTHY;
				} else if (infection <= maxInfection) {
					infection += reInfectionRate * playerScript.reInfectionFactor;
				}
			break;
			// Nothing happens here; InterruptHeal returns the bee to INFECTED while infection is
			// still above zero.
			case beeState.HEALING:
			break;
			case beeState.HEALTHY:
					(infectionBar.GetComponent("SpriteRenderer") as SpriteRenderer).enabled = false;
					(transform.FindChild("BeeInfectionBase").GetComponent("SpriteRenderer") as SpriteRenderer).enabled = false;
					guiBeeAnim.SetBool("beeHealed",true);
					anim.SetBool("beeHealed",true);
			break;
			case beeState.DEAD:
				ResetParticles();
				guiBeeAnim.SetBool("beeDead",true);
				anim.SetBool("beeDead",true);
				hpSprite.renderer.enabled = false;
				hpBase.renderer.enabled = false;
			break;
		}
		
		// Checked after the switch in every state, so InterruptHeal is called on each frame while
		// infection stays at zero.
		if (infection <= 0.0f) {
			currentBeeState = beeState.HEALTHY;
			InterruptHeal();
		}
	}
	
	/// <summary>
	/// Does nothing once infection is zero. The drain equals healPower × enemy count; the bee loses
	/// all of it and the nearest enemy loses a third. For example, healPower 2 with 3 enemies
	/// removes 6 infection and calls Drain(2).
	/// </summary>
	public void Heal(float healPower) {
		if (infection > 0.0f) {
	
		currentBeeState = beeState.HEALING;
		
		// Analyze the room and select the nearest enemy
		float distance = 50;
		foreach(GameObject enemy in room.GetComponent<scrRoom>().enemiesInThisRoom) {
			
			float thisDist = Vector3.Distance(transform.position, enemy.transform.position);
			
			if (thisDist < distance){
					distance = thisDist;
					nearestEnemy = enemy;
				}
		}
				
				float healthToDrain = healPower * room.GetComponent<scrRoom>().enemiesInThisRoom.Count;
				
				// Do the dirty work (drain enemy health to heal the bee
				if (room.GetComponent<scrRoom>().enemiesInThisRoom.Count > 0){
				
				 if (infection > 0.0f) {
					 infection -= healthToDrain;
					 nearestEnemy.GetComponent<AEnemyTemplate>().Drain(healthToDrain/3);
					 
					 // generate heal particles
					 if (canGenerateParticles) {
						 
						Vector3 particlePos = beeBone.transform.position;
						
						newHealParticles = Instantiate(healParticles,
							particlePos,
							Quaternion.identity) as GameObject;
						// Heal particles take the bee's rotation, not the enemy's direction.
						newHealParticles.transform.rotation = transform.rotation;
						
						canGenerateParticles = false;
					 }
					 
					 // generate drain particles
					 if (canGenerateDrainParticles) {
						 			 
						 nearestEnemyPos = nearestEnemy.transform.position;
						
						newDrainParticles = Instantiate(drainParticles,
							nearestEnemyPos,
							Quaternion.identity) as GameObject;
						
						canGenerateDrainParticles = false;
					 }
				 
				 
				 } else {
					ResetParticles();
				 }
				 
				 
							
				}
			}
	}
	
	public void InterruptHeal() {
		
		ResetParticles();
		if (infection <= 0.0f) {
		
		// final scoring and visual update, that the bee is healed (fly away)
			if (!scored) {
				 statScript.HealedABee();
				// bee is healed, so we decrease the room variable
				room.GetComponent<scrRoom>().sickBeesInThisRoom--;
				DropBatteriesOrItem(false);
				
				GameObject.Find("SoundObject").GetComponent<AudioController>().AdjustBeeLayer();
				
				scored = true;
				ResetParticles();
			}
	} else {
			ResetParticles();
			currentBeeState = beeState.INFECTED;
	}
	}
	
	void UpdateInfectionBar() {
		// Only the X scale follows infection, as a fraction of 100. For example, infection 50
		// gives an X scale of about 0.448.
		Vector3 infectionUpdate = new Vector3(0.8958929f * (infection/100), 0.8958929f, 0.8958924f);
		infectionBar.transform.localScale = infectionUpdate;
	}
	 
	/// <summary>
	/// Spawns an item with 15% chance unless itemsMaxed; otherwise it drops ceil(0.5 ×
	/// healthDropChance) plus 0 or 1 health pickups. For example, a chance of 3 drops 2 or 3.
	/// </summary>
	public void DropBatteriesOrItem (bool itemsMaxed) {
		float rand = Random.value;
			
			// get current drop chance
			// direct conversion from drop chance float (percentage) to integer causes all low (< 1.0f) values to be zero
			// thus we multiply the percentage float by the minumum amount of droppable items and convert it to an integer
			int itemsToDrop = Mathf.CeilToInt(0.5f*playerScript.healthDropChance)+Random.Range(0,2);
			
		if (!itemsMaxed && rand < 0.15) {
			
			GameObject.Find("GameLogic").GetComponent<scrBeehive>().SpawnItem(transform.position, this);
			
		} else {

			
			
			for (int i = 0; i <  itemsToDrop;i++) {
				// Each pickup is offset 0.05 further along Z, so stacked drops do not sit exactly
				// on top of each other.
				float shiftItemInFront = 0.05f * i;
				
				Vector3 pos = new Vector3(transform.position.x, transform.position.y,transform.position.z+shiftItemInFront);
				GameObject newHealthDrop = Instantiate(healthDrop, pos, Quaternion.identity) as GameObject;
				newHealthDrop.transform.Rotate(90,0,0);
				
				Debug.Log ("health dropped");
			}
		}
	 }
	 
	 /// <summary>
	 /// Keeps the drain particles on the nearest enemy's position each frame, facing the bee.
	 /// </summary>
	 public void UpdateParticles() {
		if (newDrainParticles != null) {
			
			newDrainParticles.transform.LookAt(transform.position);
			
			nearestEnemyPos = nearestEnemy.transform.position;
			
			// follow enemy
			newDrainParticles.transform.position = nearestEnemyPos;
		}
	 }
	 
	 /// <summary>
	 /// Destroys both particle instances and re-arms spawning only for bees that are still INFECTED
	 /// or HEALING.
	 /// </summary>
	 public void ResetParticles() {
		if (newHealParticles != null) {
			Destroy(newHealParticles.gameObject);
			if (currentBeeState != beeState.HEALTHY && currentBeeState != beeState.DEAD) {
				canGenerateParticles = true;
			}
		}
		if (newDrainParticles != null) {
			Destroy(newDrainParticles.gameObject);
			if (currentBeeState != beeState.HEALTHY && currentBeeState != beeState.DEAD) {
				canGenerateDrainParticles = true;
			}
		}
	 }
	
}
