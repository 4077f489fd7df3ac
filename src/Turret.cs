/*
 * On each physics step it aims its head at the nearest enemy in its room, fires a bullet when the
 * cooldown allows, and ages by the step time. It destroys itself when its lifetime in seconds runs
 * out or the room has no enemies. Each bullet gets a reference to this turret so it can read
 * nearestEnemy.
 */
using UnityEngine;

public class Turret : MonoBehaviour {
	
	public GameObject nearestEnemy;
	public GameObject turretBullet;
	public GameObject room;
	public Transform turretHead;
	public float lifetime;
	
	private float shotCooldown;
	/// <summary>
	/// Counted in physics steps, not seconds; at a 0.02 s fixed step, 50 steps is one second.
	/// </summary>
	private float fullShotCooldown = 50f;
	private bool canShoot = true;
	
	private bool destroyTurret;
	
	
	// Use this for initialization
	void Start () {
		
	}
	void FixedUpdate () {
		
		FindNearestEnemy();
		Shoot ();
		checkLifetime ();

	}
	
	void FindNearestEnemy(){
		if(room.GetComponent<scrRoom>().enemiesInThisRoom.Count > 0){
			// Only enemies closer than 50 units can be picked. If none is closer, nearestEnemy
			// keeps its previous value.
			float min = 50;
			foreach (GameObject enemy in room.GetComponent<scrRoom>().enemiesInThisRoom){
				float distance = Vector3.Distance(this.transform.position, enemy.transform.position);
				if(distance < min){
					min = distance;
					nearestEnemy = enemy;
				}
			}
			if (nearestEnemy != null){
				transform.FindChild("Head").LookAt(nearestEnemy.transform.position);
			}
		}
	}
	
	void Shoot(){
		// The cooldown only runs down after a shot. canShoot starts true, so the first shot fires
		// on the first step that sees enemies.
		if (canShoot == false){	
			shotCooldown -= 1;
		}
		if (shotCooldown <= 0){
			canShoot = true;
		}
		
		if(canShoot == true && room.GetComponent<scrRoom>().enemiesInThisRoom.Count > 0){
			
			// The bullet spawns 1.1 units ahead of the head along the direction it faces.
			Vector3 shotSpawn = transform.FindChild("Head").transform.TransformPoint(Vector3.forward * 1.1f);
			GameObject shot = Instantiate(turretBullet, shotSpawn, Quaternion.identity) as GameObject;
			// This must be set right after Instantiate, because the bullet's Start reads the
			// turret's target before its first step.
			shot.GetComponent<TurretBullet>().turret = this.gameObject;
			shotCooldown = fullShotCooldown;
			canShoot = false;
		}
	}
	
	void checkLifetime(){
		lifetime -= Time.fixedDeltaTime;
		if(lifetime <= 0){
			destroyTurret = true;
		}
		if(destroyTurret){
			Destroy (this.gameObject);
		}
		// An empty room removes the turret even if lifetime remains.
		if(room.GetComponent<scrRoom>().enemiesInThisRoom.Count <=0){
			Destroy (this.gameObject);
		}
	}
}
