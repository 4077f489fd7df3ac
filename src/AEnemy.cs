/*
 * Base enemy whose constructor sets hitpoints through the virtual SetHP; attack subtracts one
 * hitpoint and logs the result.
 */
using UnityEngine;

public abstract class AEnemy : ICharacter {
	
	public string alignment;
	public int hitpoints;
	public string enemyName;
	
	
	public AEnemy(){

		SetHP();
	}
	public void SetAlignment(){
		alignment = "evil";
	}
	
	public virtual void SetHP(){
		hitpoints = 100;
	}
	
	public void attack(){
		hitpoints--;
		Debug.Log(hitpoints);
	}
}
