// Stand-in for the Unity 4 engine API: objects, game objects, components, transforms, the
// script messages (Awake, Start, Update, FixedUpdate, OnTriggerEnter2D) and the frame loop that a
// console host drives through the Engine class.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {

	/// <summary>
	/// The host side of the engine (not part of the engine's script API): scenes, frames, prefabs.
	/// </summary>
	public static class Engine {
		private const BindingFlags MessageFlags =
			BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly List<GameObject> prefabs = new List<GameObject>();
		private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		private static readonly List<Object> pendingDestroy = new List<Object>();
		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		private static HashSet<(long, long)> overlapping = new HashSet<(long, long)>();
		private static string pendingLevel;
		private static long nextSerial;

		public static bool HasQuit { get; internal set; }

		/// <summary>Live, not destroyed objects, in creation order.</summary>
		public static IEnumerable<GameObject> LiveObjects {
			get { return objects.ToArray(); }
		}

		public static void Reset() {
			foreach (GameObject go in objects) {
				go.MarkDestroyed();
			}
			foreach (GameObject go in prefabs) {
				go.MarkDestroyed();
			}
			objects.Clear();
			prefabs.Clear();
			behaviours.Clear();
			pendingDestroy.Clear();
			scenes.Clear();
			overlapping.Clear();
			pendingLevel = null;
			HasQuit = false;

			Time.Reset();
			Input.Set(null, false, KeyCode.None);
			PlayerPrefs.DeleteAll();
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Social.Active = null;
			global::NerdGPG.ResetState();
			GPGSocial.ResetState();
			global::MoPubAdQuitOnExit.ResetState();
		}

		public static void RegisterScene(string name, Action builder) {
			scenes[name] = builder;
		}

		/// <summary>A GameObject that is not live: no messages, no triggers, no raycasts.</summary>
		public static GameObject CreatePrefab(string name) {
			GameObject prefab = new GameObject(name, false);
			prefabs.Add(prefab);
			return prefab;
		}

		public static void Frame(Touch[] touches = null, bool mouseHeld = false, KeyCode key = KeyCode.None) {
			Input.Set(touches, mouseHeld, key);

			// Components created during this pass are appended and started in the same pass.
			for (int i = 0; i < behaviours.Count; i++) {
				MonoBehaviour b = behaviours[i];
				if (b.startPending && !b.IsDying) {
					b.startPending = false;
					Send(b, "Start");
				}
			}

			if (Time.timeScale > 0) {
				// Here FixedUpdate runs exactly once per frame while timeScale is above zero.
				// Unity instead runs it as many times as the fixed timestep fits into the elapsed
				// time.
				foreach (MonoBehaviour b in Started()) {
					if (!b.IsDying) {
						Send(b, "FixedUpdate");
					}
				}
				DetectTriggers();
			}

			foreach (MonoBehaviour b in Started()) {
				if (!b.IsDying) {
					Send(b, "Update");
				}
			}

			Time.Advance();
			DestroyPending();
			Input.Set(null, false, KeyCode.None);

			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				LoadScene(level);
			}
		}

		internal static long NextSerial() {
			return ++nextSerial;
		}

		internal static List<GameObject> Objects {
			get { return objects; }
		}

		internal static void AddLive(GameObject go) {
			objects.Add(go);
		}

		internal static void AddBehaviour(MonoBehaviour b) {
			b.startPending = true;
			behaviours.Add(b);
		}

		internal static void Awake(MonoBehaviour b) {
			Send(b, "Awake");
		}

		internal static void Destroy(Object obj) {
			if (obj.destroyed || obj.destroyPending) {
				return;
			}
			obj.destroyPending = true;
			pendingDestroy.Add(obj);
		}

		internal static void LoadLevel(string name) {
			pendingLevel = name;
		}

		private static List<MonoBehaviour> Started() {
			List<MonoBehaviour> started = new List<MonoBehaviour>();
			foreach (MonoBehaviour b in behaviours) {
				if (!b.startPending && !b.IsDying) {
					started.Add(b);
				}
			}
			return started;
		}

		private static void DestroyPending() {
			foreach (Object obj in pendingDestroy) {
				GameObject go = obj as GameObject;
				if (go != null) {
					go.MarkDestroyed();
					objects.Remove(go);
					prefabs.Remove(go);
				} else if (obj is Component) {
					Component c = (Component)obj;
					c.destroyed = true;
					c.gameObject.components.Remove(c);
				} else {
					obj.destroyed = true;
				}
			}
			pendingDestroy.Clear();
			behaviours.RemoveAll(b => b.destroyed);
		}

		private static void LoadScene(string name) {
			Action builder;
			if (!scenes.TryGetValue(name, out builder)) {
				throw new InvalidOperationException("no scene registered as '" + name + "'");
			}
			foreach (GameObject go in objects.ToArray()) {
				if (!go.keepOnLoad) {
					go.MarkDestroyed();
					objects.Remove(go);
				}
			}
			behaviours.RemoveAll(b => b.destroyed);
			builder();
		}

		/// <summary>
		/// Boxes are compared as axis-aligned rectangles that ignore rotation, with no Rigidbody2D
		/// or isTrigger needed, and only OnTriggerEnter2D is sent. Unity's physics needs a
		/// Rigidbody2D and also sends stay and exit messages.
		/// </summary>
		private static void DetectTriggers() {
			List<BoxCollider2D> boxes = new List<BoxCollider2D>();
			foreach (GameObject go in objects) {
				BoxCollider2D box = go.GetComponent<BoxCollider2D>();
				if (box != null && !box.IsDying) {
					boxes.Add(box);
				}
			}

			HashSet<(long, long)> now = new HashSet<(long, long)>();
			List<(BoxCollider2D, BoxCollider2D)> entered = new List<(BoxCollider2D, BoxCollider2D)>();
			for (int i = 0; i < boxes.Count; i++) {
				for (int j = i + 1; j < boxes.Count; j++) {
					if (!Overlap(boxes[i], boxes[j])) {
						continue;
					}
					(long, long) pair = (boxes[i].gameObject.serial, boxes[j].gameObject.serial);
					now.Add(pair);
					if (!overlapping.Contains(pair)) {
						entered.Add((boxes[i], boxes[j]));
					}
				}
			}
			overlapping = now;

			foreach ((BoxCollider2D a, BoxCollider2D b) in entered) {
				SendTrigger(a.gameObject, b);
				SendTrigger(b.gameObject, a);
			}
		}

		private static bool Overlap(BoxCollider2D a, BoxCollider2D b) {
			Vector2 sa = a.WorldSize();
			Vector2 sb = b.WorldSize();
			Vector3 pa = a.transform.position;
			Vector3 pb = b.transform.position;
			return Math.Abs(pa.x - pb.x) * 2 < sa.x + sb.x && Math.Abs(pa.y - pb.y) * 2 < sa.y + sb.y;
		}

		private static void SendTrigger(GameObject go, Collider2D other) {
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour b = c as MonoBehaviour;
				// An object destroyed by an earlier handler gets no more triggers.
				if (b != null && !b.IsDying && !other.IsDying) {
					Send(b, "OnTriggerEnter2D", other);
				}
			}
		}

		private static void Send(MonoBehaviour target, string message, Collider2D other = null) {
			MethodInfo method = FindMessage(target.GetType(), message, other != null);
			if (method == null) {
				return;
			}
			try {
				method.Invoke(target, other != null ? new object[] { other } : null);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		/// <summary>The most-derived declaration of a message; invoking it dispatches virtually.</summary>
		private static MethodInfo FindMessage(Type type, string message, bool withCollider) {
			MethodInfo method;
			if (messages.TryGetValue((type, message), out method)) {
				return method;
			}
			Type[] parameters = withCollider ? new Type[] { typeof(Collider2D) } : Type.EmptyTypes;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				method = t.GetMethod(message, MessageFlags, null, parameters, null);
				if (method != null) {
					break;
				}
			}
			messages[(type, message)] = method;
			return method;
		}
	}

	public class Object {
		private string objectName;
		internal bool destroyed;
		internal bool destroyPending;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			// The argument is cast to GameObject, so only a GameObject can be copied here. Unity's
			// Instantiate also copies a component along with its object.
			return ((GameObject)original).Clone(position, rotation);
		}

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj) {
			if (!ReferenceEquals(obj, null)) {
				Engine.Destroy(obj);
			}
		}

		public static void DontDestroyOnLoad(Object obj) {
			GameObject go = obj as GameObject;
			if (go == null && obj is Component) {
				go = ((Component)obj).gameObject;
			}
			if (!ReferenceEquals(go, null)) {
				go.keepOnLoad = true;
			}
		}

		/// <summary>A destroyed object compares equal to null.</summary>
		public static bool operator ==(Object a, Object b) {
			if (ReferenceEquals(a, b)) {
				return true;
			}
			if (ReferenceEquals(a, null)) {
				return b.destroyed;
			}
			if (ReferenceEquals(b, null)) {
				return a.destroyed;
			}
			return false;
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object other) {
			return other == null ? destroyed : ReferenceEquals(this, other);
		}

		public override int GetHashCode() {
			return RuntimeHelpers.GetHashCode(this);
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal readonly long serial;
		internal bool keepOnLoad;
		private readonly bool live;

		public Transform transform { get; private set; }

		public GameObject(string name) : this(name, true) {
		}

		internal GameObject(string name, bool live) : this(name, live, new Transform()) {
		}

		private GameObject(string name, bool live, Transform transform) {
			this.name = name;
			this.live = live;
			serial = Engine.NextSerial();
			this.transform = transform;
			Attach(transform);
			if (live) {
				Engine.AddLive(this);
			}
		}

		public Renderer renderer {
			get { return GetComponent<Renderer>(); }
		}

		internal bool IsDying {
			get { return destroyed || destroyPending; }
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component c in components) {
				if (c is T) {
					return (T)c;
				}
			}
			return null;
		}

		/// <summary>On a live object Awake runs at once.</summary>
		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			Attach(component);
			MonoBehaviour b = component as MonoBehaviour;
			if (live && b != null) {
				Engine.AddBehaviour(b);
				Engine.Awake(b);
			}
			return component;
		}

		private void Attach(Component component) {
			component.gameObject = this;
			component.serial = Engine.NextSerial();
			components.Add(component);
		}

		/// <summary>A live copy: each component shallow-copied, then Awake on each.</summary>
		internal GameObject Clone(Vector3 position, Quaternion rotation) {
			Transform t = (Transform)transform.CopyFor(null);
			t.position = position;
			t.rotation = rotation;
			GameObject clone = new GameObject(name + "(Clone)", true, t);
			foreach (Component c in components) {
				if (c != transform) {
					// Components are copied shallowly and there are no child objects, so a field
					// that referred to another object still refers to that same object. Unity
					// remaps references inside the copied hierarchy.
					clone.Attach(c.CopyFor(clone));
				}
			}
			List<MonoBehaviour> woken = new List<MonoBehaviour>();
			foreach (Component c in clone.components) {
				if (c is MonoBehaviour) {
					Engine.AddBehaviour((MonoBehaviour)c);
					woken.Add((MonoBehaviour)c);
				}
			}
			foreach (MonoBehaviour b in woken) {
				Engine.Awake(b);
			}
			return clone;
		}

		internal void MarkDestroyed() {
			destroyed = true;
			foreach (Component c in components) {
				c.destroyed = true;
			}
		}
	}

	public class Component : Object {
		internal long serial;

		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public Renderer renderer {
			get { return gameObject.GetComponent<Renderer>(); }
		}

		/// <summary>The name of the GameObject.</summary>
		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		internal bool IsDying {
			get { return destroyed || destroyPending || gameObject.IsDying; }
		}

		internal Component CopyFor(GameObject owner) {
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			copy.destroyed = false;
			copy.destroyPending = false;
			return copy;
		}
	}

	public class Behaviour : Component {
	}

	public class MonoBehaviour : Behaviour {
		internal bool startPending;
	}

	public class Transform : Component {
		public Vector3 position { get; set; }
		public Quaternion rotation { get; set; }
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

		internal Transform() {
		}

		/// <summary>Read back with each angle in [0, 360).</summary>
		public Vector3 eulerAngles {
			get {
				Vector3 e = rotation.euler;
				return new Vector3(Normalise(e.x), Normalise(e.y), Normalise(e.z));
			}
			set { rotation = new Quaternion(value); }
		}

		private static float Normalise(float angle) {
			angle %= 360f;
			if (angle < 0) {
				angle += 360f;
			}
			return angle >= 360f ? 0f : angle;
		}
	}

	public class Renderer : Component {
		/// <summary>The BoxCollider2D size (or 1x1) times |localScale|.</summary>
		public Bounds bounds {
			get {
				BoxCollider2D box = GetComponent<BoxCollider2D>();
				Vector3 scale = transform.localScale;
				// Bounds hold only a size, taken from the box collider or the scale. Unity's come
				// from the rendered mesh.
				Vector2 size = box != null ? box.WorldSize() : new Vector2(Math.Abs(scale.x), Math.Abs(scale.y));
				return new Bounds { size = size };
			}
		}
	}

	public class Camera : Behaviour {
		/// <summary>The first live Camera.</summary>
		public static Camera main {
			get {
				// This returns the first live object with a Camera, with no MainCamera tag check
				// or enabled check as in Unity.
				foreach (GameObject go in Engine.Objects) {
					Camera cam = go.GetComponent<Camera>();
					if (cam != null) {
						return cam;
					}
				}
				return null;
			}
		}

		/// <summary>The 1280x720 screen at one unit a pixel, centred on the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 screen) {
			Vector3 pos = transform.position;
			// The screen here is a fixed 1280x720 at one unit a pixel, ignoring projection and
			// real screen size. Unity's version uses the camera's projection.
			return new Vector3(pos.x + screen.x - 640f, pos.y + screen.y - 360f, pos.z + screen.z);
		}
	}
}
