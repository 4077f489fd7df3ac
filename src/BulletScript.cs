using UnityEngine;

/// <summary>
/// The player's shot. It flies from the point PlayerScript gives as direction through its own spawn
/// point and on, at a steady speed, until its lifetime ends or it hits something. The enemy it enters
/// takes the damage itself.
/// </summary>
public class BulletScript : MonoBehaviour {
	
	public Vector3 direction;
	public float speed = 1.5f;
	public float lifetime = 1.5f;
	public float damage = 10;
	Vector3 heading;
	
	void Start () {
		heading = (transform.position - direction).normalized;
	}
	
	void FixedUpdate () {
		transform.position += heading * speed * Time.deltaTime;
		lifetime -= Time.deltaTime;
		if (lifetime <= 0) {
			Destroy(this.gameObject);
		}
	}
	
	void OnTriggerEnter (Collider other) {
		if (other.tag == "EnemySmall" || other.tag == "EnemyBoss") {
			Destroy(this.gameObject);
		}
	}
	
	void OnCollisionEnter (Collision other) {
		Destroy(this.gameObject);
	}
}
