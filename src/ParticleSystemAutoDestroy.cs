/*
 * Destroys short-lived effect objects after a delay chosen in Start. Objects tagged PlayerChest
 * last 0.75 s, EnemyHead 1 s, and copies named "EnemySpit(Clone)" 0.2 s. Other objects are never
 * removed by this script.
 */
using UnityEngine;
using System.Collections;

public class ParticleSystemAutoDestroy : MonoBehaviour
{
    private ParticleSystem ps;
    public void Start()
    {
        ps = GetComponent<ParticleSystem>();
		if(tag == "PlayerChest"){
			StartCoroutine(DestroyPlayerDamage());
		}
		if(tag == "EnemyHead"){
			StartCoroutine (DestroyEnemyDamage());
		}
		// Unity names instantiated copies with the "(Clone)" suffix, so this matches spawned spit
		// only.
		if(this.gameObject.name == "EnemySpit(Clone)"){
			StartCoroutine (DestroyEnemySpit());
		}
    }
	
	IEnumerator DestroyPlayerDamage() {
	    yield return new WaitForSeconds(0.75f);
		Destroy (this.gameObject);
	}
	IEnumerator DestroyEnemyDamage() {
	    yield return new WaitForSeconds(1f);
		Destroy (this.gameObject);
	}
	
	IEnumerator DestroyEnemySpit() {
	    yield return new WaitForSeconds(0.2f);
		Destroy (this.gameObject);
	}
}
