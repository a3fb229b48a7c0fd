// Stand-in for the Unity engine: objects, components, transforms and the frame loop that calls the
// scripts. Engine is the stand-in's own host side, not Unity's.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		// As in Unity, a destroyed object compares equal to null.
		static bool Dead(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || Dead(a) && Dead(b);
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static void Destroy(Object obj) => Engine.pendingDestroy.Add(obj);
		public static void DontDestroyOnLoad(Object obj) => ((obj as Component)?.gameObject ?? (GameObject)obj).kept = true;

		public static Object[] FindObjectsOfType(Type type) =>
			Engine.Objects.SelectMany(o => o.components).Where(type.IsInstanceOfType).ToArray();

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = (original as Component)?.gameObject ?? (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
			foreach (Component c in source.components.Where(c => !(c is Transform)))
			{
				// This stub makes a shallow copy: lists and materials in the clone are shared with
				// the original, children are not copied and Awake is not called, whereas Unity
				// copies the whole hierarchy and calls Awake.
				Component clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				if (clone is MonoBehaviour behaviour)
					behaviour.started = false;
				copy.components.Add(clone);
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			// For any component other than a Transform this stub returns the GameObject, whereas
			// Unity returns the clone's matching component.
			return original is Transform ? copy.transform : copy;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		public string tag = "Untagged";

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			components.Add(new Transform { gameObject = this });
			Engine.Objects.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public AudioSource audio => GetComponent<AudioSource>();
		public GUITexture guiTexture => GetComponent<GUITexture>();
		public GUIText guiText => GetComponent<GUIText>();

		public T GetComponent<T>() where T : Component => (T)components.FirstOrDefault(c => c is T && !c.destroyed);

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			Engine.Call(component, "Awake");
			return component;
		}

		/// <summary>
		/// Here a method no component has is silently skipped and any component type may receive
		/// it, whereas Unity only calls MonoBehaviours and by default logs an error when there is
		/// no receiver.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray())
				Engine.Call(c, methodName, value);
		}

		public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Objects.Where(o => o.tag == tag).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Transform transform => gameObject.transform;
		public AudioSource audio => gameObject.audio;
		public GUITexture guiTexture => gameObject.guiTexture;
		public GUIText guiText => gameObject.guiText;
		public Camera camera => GetComponent<Camera>();
		public Light light => GetComponent<Light>();
		public Animation animation => GetComponent<Animation>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public static void print(object message) => Console.WriteLine(message);
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				// Positions are plain world values in this stub, so moving or rotating a parent
				// never carries its children, unlike Unity.
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public int childCount => children.Count(c => !c.destroyed);
		public IEnumerator GetEnumerator() => children.Where(c => !c.destroyed).ToList().GetEnumerator();
		public Transform Find(string name) => children.FirstOrDefault(c => c.name == name && !c.destroyed);

		public Vector3 eulerAngles => rotation.eulerAngles;
		/// <summary>
		/// In this stub this is the world rotation even under a parent, unlike Unity, where it is
		/// relative to the parent.
		/// </summary>
		public Vector3 localEulerAngles => eulerAngles;
		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value, Vector3.up); }

		public void LookAt(Transform target) => LookAt(target.position);
		public void LookAt(Vector3 worldPosition) => forward = worldPosition - position;
		public void Rotate(Vector3 axis, float angle) => rotation = rotation * Quaternion.AngleAxis(angle, axis);
		public void Rotate(float x, float y, float z) => rotation = rotation * Quaternion.Euler(x, y, z);
	}

	/// <summary>The stand-in's host side (not Unity's): runs frames and empties the scene.</summary>
	public static class Engine
	{
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static void Call(Component target, string name, object value = null)
		{
			Type type = target.GetType();
			if (!methods.TryGetValue((type, name), out MethodInfo method))
				methods[(type, name)] = method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method?.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
		}

		/// <summary>One frame: Start, FixedUpdate, the physics step, Update, OnGUI, then destroys and a level load.</summary>
		public static void Frame(float deltaTime = 0.02f)
		{
			Time.Advance(deltaTime);
			GUI.Drawn.Clear();
			List<MonoBehaviour> behaviours = Object.FindObjectsOfType(typeof(MonoBehaviour)).Cast<MonoBehaviour>().ToList();
			foreach (MonoBehaviour b in behaviours.Where(b => b.enabled && !b.started))
			{
				b.started = true;
				Call(b, "Start");
			}
			Each(behaviours, "FixedUpdate");
			foreach (Rigidbody body in Object.FindObjectsOfType(typeof(Rigidbody)))
				body.Step(deltaTime);
			Each(behaviours, "Update");
			foreach (MonoBehaviour b in behaviours.Where(b => b.enabled && b.started && !b.destroyed))
			{
				GUI.color = Color.white;
				Call(b, "OnGUI");
			}
			Input.EndFrame();
			foreach (Object o in pendingDestroy.ToList())
				Remove(o);
			pendingDestroy.Clear();
			if (Application.levelToLoad)
			{
				Application.levelToLoad = false;
				foreach (GameObject o in Objects.Where(o => !o.kept).ToList())
					Remove(o);
			}
		}

		static void Each(List<MonoBehaviour> behaviours, string method)
		{
			foreach (MonoBehaviour b in behaviours.Where(b => b.enabled && b.started && !b.destroyed))
				Call(b, method);
		}

		static void Remove(Object o)
		{
			o.destroyed = true;
			if (o is GameObject go)
			{
				Objects.Remove(go);
				go.components.ForEach(c => c.destroyed = true);
				go.components.OfType<MonoBehaviour>().ToList().ForEach(b => Call(b, "OnDestroy"));
				foreach (Transform child in go.transform)
					Remove(child.gameObject);
			}
			else if (o is Component c)
			{
				c.gameObject.components.Remove(c);
				if (c is MonoBehaviour)
					Call(c, "OnDestroy");
			}
		}

		/// <summary>Frames until that much time has passed.</summary>
		public static void Run(float seconds, float deltaTime = 0.02f)
		{
			double end = Time.now + seconds - deltaTime / 2;
			while (Time.now < end)
				Frame(deltaTime);
		}

		/// <summary>Empties the scene, time, input, screen size, loaded levels, drawn list and notifications.</summary>
		public static void Reset()
		{
			Objects.ForEach(o => { o.destroyed = true; o.components.ForEach(c => c.destroyed = true); });
			Objects.Clear();
			pendingDestroy.Clear();
			Time.now = 0;
			Time.deltaTime = 0;
			Input.Reset();
			Screen.width = 1280;
			Screen.height = 720;
			Application.Reset();
			GUI.Drawn.Clear();
			NotificationServices.scheduled.Clear();
			Physics.gravity = new Vector3(0, -9.81f, 0);
		}
	}
}
