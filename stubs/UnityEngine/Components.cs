// Stand-in for the Unity engine: placeholders for what can't be seen or heard here (renderers,
// materials, textures, cameras, sound, animation, particles) that keep what they are told, and the
// bodies and colliders that the stand-in physics reads.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Texture : Object {
		public int width, height;
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class RenderTexture : Texture {
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public class Shader : Object { }

	public class Material : Object {
		public Color color = Color.white;
		public int renderQueue = 2000;
		public Shader shader = new Shader();
		public int passCount;
		public int pass = -1;
		public readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Material() { }
		// The pass count is read from the Pass blocks of the shader text.
		public Material(string shaderText) {
			for (int i = shaderText.IndexOf("Pass"); i >= 0; i = shaderText.IndexOf("Pass", i + 4)) passCount++;
		}
		public void SetTexture(string property, Texture texture) { textures[property] = texture; }
		/// <summary>
		/// This stub only records the index and always returns true, whereas Unity returns false
		/// when the pass can't be used.
		/// </summary>
		public bool SetPass(int index) { pass = index; return true; }
	}

	public class Renderer : Component {
		public bool enabled = true;
		Material mat;
		public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
		internal override Component CopyTo(GameObject owner) {
			var r = (Renderer)base.CopyTo(owner);
			r.mat = null;
			return r;
		}
	}

	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer { }
	public class TrailRenderer : Renderer { }

	public class Camera : Behaviour {
		public bool orthographic = true;
		public float orthographicSize = 1;
		public static Camera main {
			get {
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}
		/// <summary>
		/// This stub treats every camera as orthographic, whatever orthographic says, with
		/// orthographicSize as half the screen height in world units; Unity uses a perspective
		/// projection when orthographic is false.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			float unit = orthographicSize / (Screen.height / 2f);
			Quaternion r = transform.rotation;
			return transform.position + r * Vector3.right * ((p.x - Screen.width / 2f) * unit) + r * Vector3.up * ((p.y - Screen.height / 2f) * unit) + r * Vector3.forward * p.z;
		}
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(p), transform.forward); }
	}

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64 }

	public class Rigidbody : Component {
		public RigidbodyConstraints constraints;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		/// <summary>
		/// This stub sets the position at once, whereas Unity applies MovePosition in the next
		/// physics step.
		/// </summary>
		public void MovePosition(Vector3 p) { transform.position = p; }
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		internal virtual float Radius { get { return 0; } }
	}

	// The radius is in world units.
	public class SphereCollider : Collider {
		public float radius = 0.5f;
		internal override float Radius { get { return radius; } }
	}

	public class Collision {
		public Collider collider;
		public Collision(Collider other) { collider = other; }
	}

	public class Animator : Behaviour {
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }
		internal override Component CopyTo(GameObject owner) {
			var a = (Animator)base.CopyTo(owner);
			a.parameters = new Dictionary<string, object>(parameters);
			return a;
		}
	}

	public class ParticleSystem : Component { }

	public class AudioClip : Object { }

	// There is no sound device: the source keeps its settings and counts what it was told to play.
	public class AudioSource : Behaviour {
		public float volume = 1;
		public bool loop;
		public AudioClip clip;
		public bool isPlaying;
		public bool playOnAwake = true;
		public readonly List<AudioClip> played = new List<AudioClip>();
		public void Play() { isPlaying = true; }
		internal override void Awake() { if (playOnAwake) Play(); }
		public void PlayOneShot(AudioClip shot) { played.Add(shot); }
	}

	// Records the vertices it gets.
	public static class GL {
		public const int QUADS = 7;
		public static readonly List<Vector3> vertices = new List<Vector3>();
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadOrtho() { }
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Vertex3(float x, float y, float z) { vertices.Add(new Vector3(x, y, z)); }
	}
}
