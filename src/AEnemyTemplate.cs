using UnityEngine;
using System.Collections;

/// <summary>
/// The parasites. Idle until their room is entered and InitialWait has run out, then they go for
/// their target (the player, or a clone) and attack it in reach on a cooldown. A ranged enemy is the
/// same script with a longer reach and spit particles.
/// </summary>
public class AEnemyTemplate : MonoBehaviour {
	
	public GameObject room;
	public GameObject player;
	
	public float eFullHealth = 100;
	public float eCurrentHealth;
	public float eDamage = 5;
	public float eSpeed = 0.25f;
	public float eAttackRange = 0.12f;
	public float eAttackCooldown = 1.5f;
	public float initialWaitTime = 1.0f;
	public float turretShotDamage = 10;
	
	public GameObject damageParticles;
	public GameObject spitParticles;
	public GameObject scoreDrop;
	
	public Enemystate state = Enemystate.IDLE;
	Enemystate stateBeforeStun;
	float stunTimer;
	float attackTimer;
	
	void Awake () {
		// Set here, before scrBeehive may raise it right after Instantiate.
		eCurrentHealth = eFullHealth;
	}
	
	void Update () {
		// Death waits for the enemy's own Update, so that it leaves its room's list outside the loops
		// of melee and bombs over that list.
		if (eCurrentHealth <= 0 && state != Enemystate.DEAD) {
			Die();
		}
	}
	
	public IEnumerator InitialWait () {
		yield return new WaitForSeconds(initialWaitTime);
		if (state == Enemystate.STUNNED) {
			stateBeforeStun = Enemystate.GETINRANGE;
		} else if (state == Enemystate.IDLE) {
			state = Enemystate.GETINRANGE;
		}
	}
	
	void FixedUpdate () {
		if (state == Enemystate.STUNNED) {
			stunTimer -= Time.deltaTime;
			if (stunTimer <= 0) {
				state = stateBeforeStun;
			}
			return;
		}
		if (state != Enemystate.GETINRANGE && state != Enemystate.ATTACK) {
			return;
		}
		if (player == null) {
			player = GameObject.FindGameObjectWithTag("Player");
		}
		
		Vector3 target = new Vector3(player.transform.position.x, transform.position.y, player.transform.position.z);
		attackTimer -= Time.deltaTime;
		if (Vector3.Distance(transform.position, target) > eAttackRange) {
			state = Enemystate.GETINRANGE;
			transform.LookAt(target);
			transform.position = Vector3.MoveTowards(transform.position, target, eSpeed * Time.deltaTime);
		} else {
			state = Enemystate.ATTACK;
			if (attackTimer <= 0) {
				Attack();
			}
		}
	}
	
	void Attack () {
		attackTimer = eAttackCooldown;
		if (spitParticles != null) {
			Instantiate(spitParticles, transform.position, transform.rotation);
		}
		// A clone takes no harm, and the shield keeps attacks from the player.
		PlayerScript target = player.GetComponent<PlayerScript>();
		if (target != null && !target.shieldIsActive) {
			target.GetHit(eDamage);
		}
	}
	
	void OnTriggerEnter (Collider other) {
		if (other.GetComponent<BulletScript>() != null) {
			// Shotsize passives scale the bullet, and a larger shot does more damage.
			eCurrentHealth -= other.GetComponent<BulletScript>().damage * other.transform.localScale.x;
		} else if (other.GetComponent<TurretBullet>() != null) {
			eCurrentHealth -= turretShotDamage;
		}
	}
	
	public void GetHitByMelee (float dmg) {
		Instantiate(damageParticles, transform.position, transform.rotation);
		PlayerScript playerScript = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
		if (Random.value < playerScript.basicStunChance + playerScript.stunChanceAdded) {
			GetStunned(playerScript.basicStunDuration);
		}
		eCurrentHealth -= dmg;
	}
	
	public IEnumerator TakeBleedDMG (float dmg, int duration, float gap) {
		for (int i = 0; i < duration; i++) {
			yield return new WaitForSeconds(gap);
			eCurrentHealth -= dmg;
		}
	}
	
	public void GetStunned (float duration) {
		if (state != Enemystate.STUNNED) {
			stateBeforeStun = state;
		}
		state = Enemystate.STUNNED;
		stunTimer = duration;
	}
	
	public void Drain (float amount) {
		eCurrentHealth -= amount;
	}
	
	void Die () {
		state = Enemystate.DEAD;
		PlayerScript playerScript = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
		GameObject.Find("DontDestroyOnLoad").GetComponent<scrStats>().KilledAnEnemy(name);
		room.GetComponent<scrRoom>().enemiesInThisRoom.Remove(this.gameObject);
		GameObject.Find("SoundObject").GetComponent<AudioController>().AdjustEnemyLayer();
		
		// Counted as Bee counts its health drops.
		int dropsToSpawn = Mathf.CeilToInt(0.5f * playerScript.scoreDropChance) + Random.Range(0, 2);
		for (int i = 0; i < dropsToSpawn; i++) {
			Vector3 pos = new Vector3(transform.position.x, transform.position.y, transform.position.z + 0.05f * i);
			GameObject newScoreDrop = Instantiate(scoreDrop, pos, Quaternion.identity) as GameObject;
			newScoreDrop.transform.Rotate(90, 0, 0);
		}
		Remove();
	}
	
	protected virtual void Remove () {
		Destroy(this.gameObject);
	}
}
