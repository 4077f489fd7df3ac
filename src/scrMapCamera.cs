using UnityEngine;

/// <summary>
/// The minimap camera: after each hive is built it is centred over all rooms and sized so that
/// every room fits.
/// </summary>
public class scrMapCamera : MonoBehaviour {
	
	public float margin = 1.0f;
	float height = 2.41f;
	
	public void ResetValues () {
		transform.position = new Vector3(0, height, 0);
		GetComponent<Camera>().orthographicSize = margin;
	}
	
	public void AdjustMapCam () {
		GameObject[] rooms = GameObject.FindGameObjectsWithTag("HexRoom");
		if (rooms.Length == 0) {
			return;
		}
		Vector3 min = rooms[0].transform.position;
		Vector3 max = min;
		foreach (GameObject room in rooms) {
			Vector3 pos = room.transform.position;
			min = new Vector3(Mathf.Min(min.x, pos.x), 0, Mathf.Min(min.z, pos.z));
			max = new Vector3(Mathf.Max(max.x, pos.x), 0, Mathf.Max(max.z, pos.z));
		}
		transform.position = new Vector3((min.x + max.x) / 2, height, (min.z + max.z) / 2);
		// The half extent of the room centres plus one room's radius as margin.
		GetComponent<Camera>().orthographicSize = Mathf.Max(max.x - min.x, max.z - min.z) / 2 + margin;
	}
}
