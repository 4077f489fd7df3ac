/*
 * Counts down four seconds and then explodes, destroying itself. Every enemy in the active room
 * within bombRange takes dmg through its melee-hit method. The player takes half of dmg if within
 * the same range. The active room comes from the beehive component on GameLogic, which is looked
 * up once in Start.
 */
using UnityEngine;

public class Bomb : MonoBehaviour {
	
	public float dmg;
	private float timeUntilExplode = 4.0f;
	public float bombRange;
	private float criticalTime = 2.0f;
	public GameObject room;
	
	
	private scrBeehive scrBeehive;
	
	// Use this for initialization
	void Start () {
		scrBeehive = GameObject.Find ("GameLogic").GetComponent<scrBeehive>();
	}
	
	// Update is called once per frame
	void Update () {
		ColorFlicker();
		Countdown();
	}
	
	void Countdown(){
		
		// The timer drops by the frame's duration in seconds, so the fuse lasts the same time at
		// any frame rate.
		timeUntilExplode -= Time.deltaTime;
		
		if(timeUntilExplode <= 0){
			Explode ();
		}
	}
	
	void Explode(){
		
		// If there is no active room, enemies are skipped, but the player can still be hurt.
		if(scrBeehive.activeHex != null){
			foreach(GameObject enemy in scrBeehive.activeHex.GetComponent<scrRoom>().enemiesInThisRoom){
				if(Vector3.Distance (this.transform.position, enemy.transform.position) <= bombRange){
					enemy.GetComponent<AEnemyTemplate>().GetHitByMelee (dmg);
				}
			}
		}
		
		
		PlayerScript player = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerScript>();
		if(Vector3.Distance (this.transform.position, player.transform.position) <= bombRange){
				// For example, dmg 20 costs the player 10.
				player.GetHit (dmg/2.0f);
		}
		
		Destroy (this.gameObject);
		
	}
	
	void ColorFlicker(){
		if(timeUntilExplode > criticalTime){
			if(Random.value > 0.5f){
			}
		}
	}
}
