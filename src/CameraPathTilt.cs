using UnityEngine;

/// <summary>
/// Adds a tilt value to a path point, defaulting to 60.
/// </summary>
public class CameraPathTilt : CameraPathPoint {
	// extension to CameraPathPoint, allowing it to tilt
	public float tilt = 60.0f;
}
