/*
 * Draws a gauge every GUI pass: the background texture, then the foreground clipped to a
 * right-aligned strip that is level times the background width.
 */
using System;
using UnityEngine;
 
[Serializable]
public partial class GUILevelGauge : MonoBehaviour {
	public float rectLeft;
	public float rectTop;
	public Texture2D bgImage;
	public Texture2D fgImage;
	public float level;

	public void OnGUI() {
		GUI.DrawTexture(new Rect(rectLeft, rectTop, bgImage.width, bgImage.height), bgImage);
		
		var wipeWidth = bgImage.width * level;
		var wipeLeft = bgImage.width - wipeWidth;
		
		GUI.BeginGroup(new Rect(rectLeft + wipeLeft, rectTop, wipeWidth, bgImage.height));
		
		// Offsetting by -wipeLeft aligns the foreground with the background, so only its right
		// part shows: width 200 and level 0.25 show the rightmost 50 pixels.
		GUI.DrawTexture(new Rect(-wipeLeft, 0, bgImage.width, bgImage.height), fgImage);
		
		GUI.EndGroup();
	}
 
	public void Main() {}
}
