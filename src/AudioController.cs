using UnityEngine;

/// <summary>
/// Lives on SoundObject. Holds one looping music layer per name, each a child named "<Layer>Layer"
/// with an AudioSource, and plays the effect clips through its own AudioSource.
/// </summary>
public class AudioController : MonoBehaviour {
	
	public AudioClip shootClip;
	public AudioClip meleeClip;
	public AudioClip activePickupClip;
	public AudioClip passivePickupClip;
	public AudioClip buttonClip;
	public AudioClip doorClip;
	public AudioClip gameOverClip;
	
	public bool playerFound = false;
	public float fadeSpeed = 1.0f;
	bool fading = false;
	
	PlayerScript playerScript;
	
	string[] layers = { "Atmo", "Enemy", "Bee", "Health" };
	
	void Awake () {
		// scrEnd and the pause menu destroy it before "Load" makes a new one.
		DontDestroyOnLoad(this.gameObject);
	}
	
	void Update () {
		// The Health layer starts at 0.4 and grows louder as the player's health falls.
		if (playerFound && playerScript != null) {
			AdjustSoundLayer("Health", 0.4f + 0.6f * (1 - playerScript.playerHealth / (playerScript.maxPlayerHealth + playerScript.addedMaxPlayerHealth)));
		}
		if (fading) {
			foreach (string layer in layers) {
				Transform layerObject = transform.FindChild(layer + "Layer");
				if (layerObject != null) {
					AudioSource source = layerObject.GetComponent<AudioSource>();
					source.volume = Mathf.MoveTowards(source.volume, 0, fadeSpeed * Time.deltaTime);
				}
			}
		}
	}
	
	/// <summary>
	/// Does nothing once the layer is gone (PlayerScript destroys HealthLayer on death).
	/// </summary>
	public void AdjustSoundLayer (string layer, float volume) {
		Transform layerObject = transform.FindChild(layer + "Layer");
		if (layerObject != null) {
			layerObject.GetComponent<AudioSource>().volume = Mathf.Clamp01(volume);
		}
	}
	
	scrRoom ActiveRoom () {
		GameObject gameLogic = GameObject.Find("GameLogic");
		if (gameLogic == null || gameLogic.GetComponent<scrBeehive>().activeHex == null) {
			return null;
		}
		return gameLogic.GetComponent<scrBeehive>().activeHex.GetComponent<scrRoom>();
	}
	
	public void AdjustEnemyLayer () {
		scrRoom room = ActiveRoom();
		AdjustSoundLayer("Enemy", (room != null && room.enemiesInThisRoom.Count > 0) ? 1 : 0);
	}
	
	public void AdjustBeeLayer () {
		scrRoom room = ActiveRoom();
		AdjustSoundLayer("Bee", (room != null && room.sickBeesInThisRoom > 0) ? 1 : 0);
	}
	
	public void UpdateRoom () {
		AdjustEnemyLayer();
		AdjustBeeLayer();
	}
	
	public void FindPlayer () {
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		playerFound = player != null;
		if (playerFound) {
			playerScript = player.GetComponent<PlayerScript>();
		}
	}
	
	public void FadeAllLayersOut () {
		fading = true;
	}
	
	void Play (AudioClip clip) {
		GetComponent<AudioSource>().PlayOneShot(clip);
	}
	
	public void GameOver () { Play(gameOverClip); }
	public void PlayerShoot () { Play(shootClip); }
	public void PlayerMelee () { Play(meleeClip); }
	public void Button () { Play(buttonClip); }
	public void EnterRoom () { Play(doorClip); }
	
	public void Pickup (string itemType) {
		if (itemType == "Active") {
			Play(activePickupClip);
		} else {
			Play(passivePickupClip);
		}
	}
}
