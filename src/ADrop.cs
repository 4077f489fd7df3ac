using UnityEngine;

public class ADrop : MonoBehaviour {
	
	float rotSpeed = 1.0f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Turns about the local z axis by rotSpeed degrees each frame.
		transform.Rotate(0.0f, 0.0f, rotSpeed);
	}
	
	/// <summary>
	/// Does nothing here; each drop type overrides it and destroys itself.
	/// </summary>
	public virtual void Collect(int scoreDropMod, int healthDropMod){}
}
