/*
 * Tracks one room's enemies and hides the room's Ceiling mesh once the room is GameLogic's
 * activeHex. InitializeEnemies starts each listed enemy's InitialWait coroutine on that enemy.
 */
using UnityEngine;
using System.Collections.Generic;

public class scrRoom : MonoBehaviour {
	
	public float connectedExits;
	
	public int rocksInThisRoom;
	public int sickBeesInThisRoom;
	
	public List<GameObject> enemiesInThisRoom = new List<GameObject>();

	void Start () {
		if (Application.loadedLevelName == "Boss"){
			enemiesInThisRoom.Add(GameObject.Find ("EnemyBoss"));
		}
	}	
		
	void Update () { 
		if (gameObject == GameObject.Find("GameLogic").GetComponent<scrBeehive>().activeHex) {
			transform.FindChild("Ceiling").GetComponent<MeshRenderer>().enabled = false;
		}
	}
	
	/// <summary>
	/// An empty list does nothing. Every entry must carry AEnemyTemplate.
	/// </summary>
	public void InitializeEnemies () {
		if(enemiesInThisRoom.Count > 0){
			foreach(GameObject e in enemiesInThisRoom){
				e.GetComponent<AEnemyTemplate>().StartCoroutine(e.GetComponent<AEnemyTemplate>().InitialWait());
			}
		}
	}
}
