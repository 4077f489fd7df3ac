/*
 * Takes the turret's current target in Start and faces it. On each physics step it moves toward
 * that enemy at 0.5 units per second; inside FixedUpdate, Time.deltaTime equals the fixed step. It
 * is destroyed on any collision, on touching an EnemySmall trigger, after 15 s, or once its turret
 * is gone. Without a target it stays in place until one of these happens.
 */
using UnityEngine;

public class TurretBullet : MonoBehaviour {
	
	private bool destroyBullet;
	private float speed = 0.5f;
	private float lifeTime = 15f;
	public GameObject turret;
	public GameObject nearestEnemy;
	
	// Use this for initialization
	void Start () {
		// Requires turret to be set by Turret.Shoot before Start runs.
		nearestEnemy = turret.GetComponent<Turret>().nearestEnemy;
		if (nearestEnemy != null){
			this.transform.LookAt(turret.GetComponent<Turret>().nearestEnemy.transform.position);
		}
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		if (nearestEnemy != null){
			this.transform.position = Vector3.MoveTowards(this.transform.position, nearestEnemy.transform.position, speed*Time.deltaTime);
		}
		checkLifetime();
	}
	
	void OnCollisionEnter(Collision other){
			destroyBullet = true;
	}
	
	void OnTriggerEnter(Collider other){
		if(other.gameObject.tag == "EnemySmall"){
			destroyBullet = true;
		}
	}
	
	void checkLifetime(){
		lifeTime -= Time.fixedDeltaTime;
		if(lifeTime <= 0){
			destroyBullet = true;
		}
		if(destroyBullet){
			Destroy (this.gameObject);
		}
		// Unity reports a destroyed turret as null here.
		if(turret == null){
			Destroy (this.gameObject);
		}
	}
}
