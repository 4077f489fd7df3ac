/*
 * Always reports previews as supported, with empty explanatory text.
 */
using UnityEngine;

public class CameraPathPreviewSupport {
	// determine preview support
	public static bool previewSupported {
		get {
			return true;
		}
	}
	
	public static string previewSupportedText {
		get {
			return string.Empty;
		}
	}
}
