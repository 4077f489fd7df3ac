/*
 * After the camera renders, draws a full-screen quad whose lazily built hidden shader writes alpha
 * 1 everywhere, ignoring depth and culling.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Image Effects/Blendings/De alpha")]
public class CameraDeAlpha : MonoBehaviour {
	// removes alpha blending effect from opaque objects
	private Material mat;
	
	void OnPostRender() {
		if (!mat) {
			mat = new Material("Shader \"Hidden/Alpha\" {" +
				"SubShader {" +
					"    Pass {" +
					"        ZTest Always Cull Off ZWrite Off" +
					"        ColorMask A" +
					"        Color (1,1,1,1)" +
					"    }" +
				"}" +
			"}");
			mat.shader.hideFlags = HideFlags.HideAndDontSave;
			mat.hideFlags = HideFlags.HideAndDontSave;
		}
		GL.PushMatrix();
		GL.LoadOrtho();
		for (int i=0; i < mat.passCount; ++i) {
			mat.SetPass (i);
			GL.Begin (GL.QUADS);
				// Orthographic coordinates run from 0 to 1, so this quad covers the viewport.
				GL.Vertex3 (0, 0, 0.1f);
				GL.Vertex3 (1, 0, 0.1f);
				GL.Vertex3 (1, 1, 0.1f);
				GL.Vertex3 (0, 1, 0.1f);
			GL.End ();
		}
		GL.PopMatrix ();
	}
}
