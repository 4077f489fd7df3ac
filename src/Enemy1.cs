/*
 * Enemy with no overrides, so it keeps the base 100 hitpoints.
 */
using UnityEngine;

public class Enemy1 : AEnemy {
	public Enemy1(){
		
	}
}
