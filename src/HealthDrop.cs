/*
 * A health pickup whose size grows with the player's health-drop modifier. Collecting it restores
 * health, capped at the player's total maximum, and destroys the pickup.
 */
using UnityEngine;

public class HealthDrop : ADrop {
	
	float basicHeal = 10.0f;
	
	PlayerScript playerScript;
	float scaleMod;
	
	// Use this for initialization
	void Start () {
		playerScript = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerScript>();
		// Scale rises 10% per modifier point; for example, modifier 3 gives 1.3 times the size.
		scaleMod = 1 + GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerScript>().healthDropMod*0.1f;
		transform.localScale *= scaleMod;
	}
	
	public override void Collect (int scoreDropMod, int healthDropMod)
	{
		// The heal is basicHeal times the passed modifier. With health 95, modifier 1 and a cap of
		// 100, 105 is not below the cap, so health is set to 100.
		if(playerScript.playerHealth + (basicHeal * healthDropMod) < ( playerScript.maxPlayerHealth + playerScript.addedMaxPlayerHealth)){
			playerScript.playerHealth += basicHeal * healthDropMod;
		}
		else{
			playerScript.playerHealth = playerScript.maxPlayerHealth + playerScript.addedMaxPlayerHealth;
		}
				
		Destroy (this.gameObject);
	}
}
