/*
 * A score pickup whose size grows 10% per point of the player's score-drop modifier. Collecting it
 * passes the modifier to the persistent stats object, which adds the points, and then destroys the
 * pickup.
 */
using UnityEngine;

public class ScoreDrop : ADrop {
	
	scrStats statScript;
	float scaleMod;
	
	// Use this for initialization
	void Start () {
		statScript = GameObject.Find ("DontDestroyOnLoad").GetComponent<scrStats>();
		scaleMod = 1 + GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerScript>().scoreDropMod*0.1f;
		transform.localScale *= scaleMod;
	}
	
	public override void Collect (int scoreDropMod, int healthDropMod)
	{
		statScript.ScoreDrop (scoreDropMod);
		
		Destroy (this.gameObject);
	}
}
