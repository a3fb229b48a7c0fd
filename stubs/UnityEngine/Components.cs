// Stand-in for the Unity engine: the components the scripts use, keeping their state, plus textures,
// GUI and plain physics. GUI.Drawn and the settable TextAsset.text are the stand-in's host side.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class AudioClip : Object { }

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public Vector2 pixelOffset;
		public Color color = Color.white;
		/// <summary>
		/// In this stub the rect is a fixed 10 pixels per character and 20 high, taken from
		/// pixelOffset, whereas Unity measures the rendered font.
		/// </summary>
		public Rect GetScreenRect() => new Rect(pixelOffset.x, pixelOffset.y, text.Length * 10, 20);
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1, pitch = 1;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void Pause() => isPlaying = false;
	}

	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public struct AnimatorStateInfo
	{
		internal string name;
		public bool IsName(string name) => this.name == name;
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		readonly Dictionary<int, string> states = new Dictionary<int, string>();

		public void SetBool(string name, bool value) => parameters[name] = value;
		public void SetFloat(string name, float value) => parameters[name] = value;
		public void SetInteger(string name, int value) => parameters[name] = value;
		public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
		public float GetFloat(string name) => parameters.TryGetValue(name, out object v) ? (float)v : 0;
		public int GetInteger(string name) => parameters.TryGetValue(name, out object v) ? (int)v : 0;
		/// <summary>Layer weights change nothing that the stand-in plays.</summary>
		public void SetLayerWeight(int layer, float weight) { }
		public void Play(string stateName, int layer) => states[layer] = stateName;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) =>
			new AnimatorStateInfo { name = states.GetValueOrDefault(layer) };
	}

	public class Camera : Behaviour
	{
		public float depth;
		public static Camera mainCamera =>
			Engine.Objects.Where(o => o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1;
	}

	public class Material
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class MeshRenderer : Renderer { }

	public class Collider : Component { }

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public bool useGravity = true;
		public Vector3 position { get => transform.position; set => transform.position = value; }
		public void AddForce(Vector3 force) => velocity += force / mass * Time.deltaTime;

		internal void Step(float deltaTime)
		{
			if (useGravity)
				velocity += Physics.gravity * deltaTime;
			// In this stub Step only integrates gravity and velocity: bodies pass through
			// colliders and no OnCollisionEnter is ever sent, unlike Unity's physics.
			position += velocity * deltaTime;
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		/// <summary>The nearest box (axis-aligned, unscaled) that the ray enters.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit { distance = float.MaxValue };
			foreach (BoxCollider box in Object.FindObjectsOfType(typeof(BoxCollider)))
			{
				Vector3 min = box.transform.position + box.center - box.size / 2, max = min + box.size;
				float near = 0, far = float.MaxValue;
				for (int i = 0; i < 3; i++)
				{
					float o = Axis(ray.origin, i), d = Axis(ray.direction, i), lo = Axis(min, i), hi = Axis(max, i);
					if (Math.Abs(d) < 1e-6f)
					{
						if (o < lo || o > hi)
							far = -1;
						continue;
					}
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far && near < hit.distance)
					hit = new RaycastHit { distance = near, collider = box };
			}
			if (hit.collider == null)
				hit = new RaycastHit();
			return hit.collider != null;
		}

		static float Axis(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
	}

	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyle
	{
		public int fontSize = 20;
		public float fixedWidth;
		public Vector2 CalcSize(GUIContent content) =>
			new Vector2(content.text.Split('\n').Max(l => l.TrimEnd('\r').Length) * fontSize / 2f, fontSize);
	}

	/// <summary>One thing that OnGUI drew (host side).</summary>
	public record Drawing(Rect rect, Texture texture, string text, Color color);

	public static class GUI
	{
		public static Color color = Color.white;

		/// <summary>What OnGUI drew in the last frame (host side).</summary>
		public static readonly List<Drawing> Drawn = new List<Drawing>();

		public static void DrawTexture(Rect position, Texture image) => Drawn.Add(new Drawing(position, image, null, color));
		/// <summary>
		/// The style is ignored here, and the label is only recorded in Drawn.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) => Drawn.Add(new Drawing(position, null, text, color));

		/// <summary>True in the frame where mouse button 0 goes up inside the rect (y from the top).</summary>
		public static bool Button(Rect position, string text, GUIStyle style = null)
		{
			Drawn.Add(new Drawing(position, null, text, color));
			// This stub needs only the release inside the rect, whereas Unity's button also
			// requires the press to have begun on it.
			return Input.GetMouseButtonUp(0) && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		}
	}
}
