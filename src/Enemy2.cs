/*
 * Enemy that overrides SetHP, which the base constructor calls, to start at 150.
 */
using UnityEngine;

public class Enemy2 : AEnemy {
	public Enemy2(){
	
	}
	
	public override void SetHP(){
		hitpoints = 150;
	}
}
