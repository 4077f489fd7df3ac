/*
 * On start, every enemy in the active room targets this decoy instead of the player. The decoy
 * then lives until its lifetime runs out or the room has no enemies left. When it dies, the
 * enemies are pointed back at the object tagged Player and the decoy is destroyed.
 */
using UnityEngine;

public class Clone : MonoBehaviour {
	
	public int lifetime;
	private scrBeehive scrBeehive;
	
	// Use this for initialization
	void Start () {
		scrBeehive = GameObject.Find ("GameLogic").GetComponent<scrBeehive>();
		
		// Start assumes the beehive already has an active room.
		foreach(GameObject enemy in scrBeehive.activeHex.GetComponent<scrRoom>().enemiesInThisRoom){
				enemy.GetComponent<AEnemyTemplate>().player = this.gameObject;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		Countdown();
		
		if(scrBeehive.activeHex.GetComponent<scrRoom>().enemiesInThisRoom.Count <= 0){
			Die ();
		}
	}
	
	
	
	void Countdown(){
		
		// Lifetime counts Update calls, not seconds; a lifetime of 300 lasts 300 frames.
		lifetime -= 1;
		
		if(lifetime <= 0){
			Die ();
		}
	}

	void Die(){
		foreach(GameObject enemy in scrBeehive.activeHex.GetComponent<scrRoom>().enemiesInThisRoom){
			enemy.GetComponent<AEnemyTemplate>().player = GameObject.FindGameObjectWithTag ("Player");
		}
		Destroy (this.gameObject);
	}
}
