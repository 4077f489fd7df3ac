using UnityEngine;

/// <summary>
/// A point of a camera path; CameraPathTilt extends it.
/// </summary>
public class CameraPathPoint : MonoBehaviour {
}
