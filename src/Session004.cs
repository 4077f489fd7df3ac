/*
 * Creates one Enemy1 and one Enemy2 at start; each Space press attacks both, taking hitpoints from
 * 100 to 99 and from 150 to 149.
 */
using UnityEngine;
using System.Collections.Generic;

public class Session004 : MonoBehaviour{
	
	private List<AEnemy> allEnemies = new List<AEnemy>();
	private void Start(){

		Enemy1 myEnemy = new Enemy1();
		allEnemies.Add(myEnemy);
		
		Enemy2 myEnemy2 = new Enemy2();
		allEnemies.Add(myEnemy2);
	}

	private void Update() {
		
		if(Input.GetKeyDown(KeyCode.Space)){
			for(int i = 0; i < allEnemies.Count; i++){
				allEnemies[i].attack();
			}
		}
	}
}
