using UnityEngine;

/// <summary>
/// The main camera looks straight down on the active room from a fixed height.
/// </summary>
public class scrMainCamera : MonoBehaviour {
	
	Vector3 startPosition = new Vector3(0, 2.41f, 0);
	
	public void ResetCamera () {
		transform.position = startPosition;
		transform.rotation = Quaternion.Euler(90, 0, 0);
	}
	
	public void PlaceCamera () {
		Vector3 roomPos = GameObject.Find("GameLogic").GetComponent<scrBeehive>().activeHex.transform.position;
		transform.position = new Vector3(roomPos.x, startPosition.y, roomPos.z);
	}
}
