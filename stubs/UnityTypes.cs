// Stand-in for the Unity 4 engine API: value types (vectors, rotation, colour, rectangles, bounds)
// and the static services the scripts use (Mathf, Random, Time, Input, Debug, Application,
// PlayerPrefs, StackTraceUtility).
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public struct Vector2 {
		public float x;
		public float y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero {
			get { return new Vector2(0, 0); }
		}

		public static implicit operator Vector3(Vector2 v) {
			return new Vector3(v.x, v.y, 0);
		}

		public static implicit operator Vector2(Vector3 v) {
			return new Vector2(v.x, v.y);
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3(float x, float y) : this(x, y, 0) {
		}
	}

	/// <summary>Keeps the euler angles it was made from; the default value is no rotation.</summary>
	public struct Quaternion {
		internal Vector3 euler;

		internal Quaternion(Vector3 euler) {
			this.euler = euler;
		}
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white {
			get { return new Color(1, 1, 1, 1); }
		}
	}

	public struct Rect {
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Bounds {
		public Vector3 size;
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;

		public static float Sin(float f) {
			return (float)Math.Sin(f);
		}

		public static float Cos(float f) {
			return (float)Math.Cos(f);
		}

		public static float Abs(float f) {
			return Math.Abs(f);
		}

		/// <summary>Halves round to the even number.</summary>
		public static float Round(float f) {
			return (float)Math.Round(f);
		}

		public static int Min(int a, int b) {
			return Math.Min(a, b);
		}
	}

	public static class Random {
		private static int currentSeed = Environment.TickCount;
		private static System.Random generator = new System.Random(currentSeed);

		public static int seed {
			get { return currentSeed; }
			set {
				currentSeed = value;
				generator = new System.Random(value);
			}
		}

		/// <summary>A number from 0 to 1.</summary>
		public static float value {
			// NextDouble never returns 1, so 1 never comes out here, unlike Unity, whose
			// Random.value can return 1.
			get { return (float)generator.NextDouble(); }
		}
	}

	public static class Time {
		private const float FrameSeconds = 1f / 60f;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; } = FrameSeconds;
		public static float timeScale { get; set; } = 1f;

		internal static void Advance() {
			// Each frame lasts a fixed sixtieth of a second times timeScale, unlike Unity, where
			// deltaTime is the measured length of the last frame.
			deltaTime = FrameSeconds * timeScale;
			time += deltaTime;
		}

		internal static void Reset() {
			time = 0;
			deltaTime = FrameSeconds;
			timeScale = 1f;
		}
	}

	public enum TouchPhase {
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public enum KeyCode {
		None,
		Escape
	}

	public struct Touch {
		public Touch(int fingerId, Vector2 position, TouchPhase phase) {
			this.fingerId = fingerId;
			this.position = position;
			this.phase = phase;
		}

		public int fingerId { get; }
		public Vector2 position { get; }
		public TouchPhase phase { get; }
	}

	/// <summary>Answers the input that the host gave for the current frame.</summary>
	public static class Input {
		private static Touch[] frameTouches = new Touch[0];
		private static bool mouseHeld;
		private static KeyCode keyDown;

		public static Touch[] touches {
			get { return (Touch[])frameTouches.Clone(); }
		}

		public static int touchCount {
			get { return frameTouches.Length; }
		}

		public static bool GetMouseButton(int button) {
			// Only button 0 can answer true here, unlike Unity, which also reports the other mouse
			// buttons.
			return button == 0 && mouseHeld;
		}

		public static bool GetKeyDown(KeyCode key) {
			return key != KeyCode.None && key == keyDown;
		}

		internal static void Set(Touch[] touches, bool mouse, KeyCode key) {
			frameTouches = touches ?? new Touch[0];
			mouseHeld = mouse;
			keyDown = key;
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.Error.WriteLine(message);
		}

		public static void LogError(object message) {
			Console.Error.WriteLine("error: " + message);
		}
	}

	public static class StackTraceUtility {
		public static string ExtractStackTrace() {
			return Environment.StackTrace;
		}
	}

	public enum NetworkReachability {
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application {
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static bool isEditor {
			// This stub always answers false, unlike Unity, which answers true when running inside
			// the Editor.
			get { return false; }
		}

		/// <summary>The level loads at the end of the frame.</summary>
		public static void LoadLevel(string name) {
			Engine.LoadLevel(name);
		}

		public static void OpenURL(string url) {
			// Only prints the URL, unlike Unity, which opens it in the system browser.
			Console.WriteLine("open url: " + url);
		}

		public static void Quit() {
			Engine.HasQuit = true;
		}
	}

	/// <summary>Kept in memory for the run of the program.</summary>
	public static class PlayerPrefs {
		private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static bool HasKey(string key) {
			return values.ContainsKey(key);
		}

		public static int GetInt(string key) {
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue) {
			object value;
			return values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static void SetInt(string key, int value) {
			values[key] = value;
		}

		public static string GetString(string key) {
			object value;
			return values.TryGetValue(key, out value) && value is string ? (string)value : "";
		}

		public static void SetString(string key, string value) {
			values[key] = value;
		}

		public static void DeleteKey(string key) {
			values.Remove(key);
		}

		public static void DeleteAll() {
			values.Clear();
		}
	}
}
