// Stand-in for the Unity engine (namespace UnityEngine): a plain replacement with only the types
// and members that the game's scripts call. It runs no scenes and renders nothing; Host does the
// engine's part.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {
		internal bool destroyed;

		/// <summary>
		/// An object tests false once it is destroyed, or when it is null.
		/// </summary>
		public static implicit operator bool(Object o) {
			return o != null && !o.destroyed;
		}

		/// <summary>
		/// The object goes at the end of the frame; a GameObject takes its components with it.
		/// </summary>
		public static void Destroy(Object o) {
			Host.destroys.Add(o);
		}

		public static void DontDestroyOnLoad(Object o) {
			(o as GameObject ?? ((Component)o).gameObject).keep = true;
		}
	}

	public class GameObject : Object {
		public string name;
		public string tag = "Untagged";
		internal bool keep;
		internal List<Component> components = new List<Component>();
		public Transform transform;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			if(component is MonoBehaviour) {
				Host.fresh.Add((MonoBehaviour)(Component)component);
			}
			return component;
		}

		public T GetComponent<T>() where T : Component {
			foreach(Component component in components) {
				if(component is T && component) {
					return (T)component;
				}
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Host.objects.FindAll(o => o && o.tag == tag).ToArray();
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

		public static GameObject FindWithTag(string tag) {
			return FindGameObjectWithTag(tag);
		}

		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public string name { get { return gameObject.name; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Camera camera { get { return gameObject.camera; } }
		public Collider2D collider2D { get { return gameObject.collider2D; } }
		public AudioSource audio { get { return gameObject.audio; } }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	/// <summary>
	/// Messages (Awake, Start, FixedUpdate, Update, LateUpdate, OnTrigger*2D) are called by name by
	/// Host, private ones too.
	/// </summary>
	public class MonoBehaviour : Behaviour {
		public void Invoke(string methodName, float time) {
			Host.invokes.Add(new Host.Pending { owner = this, method = methodName, due = Host.time + time });
		}

		/// <summary>
		/// Runs the routine up to its first yield now; Host resumes it when its wait is over.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) {
			Host.Step(new Host.Pending { owner = this, routine = routine });
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// No hierarchy: the local position is the position, and the axes are never rotated.
	/// </summary>
	public class Transform : Component {
		public Vector3 position;
		public Vector3 localScale = Vector3.one;
		public Vector3 localPosition { get { return position; } set { position = value; } }
		public Vector3 right { get { return new Vector3(1, 0, 0); } }
		public Vector3 up { get { return new Vector3(0, 1, 0); } }
	}

	/// <summary>
	/// An orthographic camera looking along +z, centred on its object's position.
	/// </summary>
	public class Camera : Behaviour {
		public float orthographicSize = 5;
		public float nearClipPlane = 0.3f;

		public static Camera main {
			get {
				GameObject o = GameObject.FindGameObjectWithTag("MainCamera");
				return o ? o.camera : null;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 point) {
			float halfWidth = orthographicSize * Screen.width / Screen.height;
			Vector3 centre = transform.position;
			return new Vector3(centre.x + (point.x / Screen.width * 2 - 1) * halfWidth,
				centre.y + (point.y / Screen.height * 2 - 1) * orthographicSize, centre.z + point.z);
		}
	}

	/// <summary>
	/// A trigger box of the given size round its object's position.
	/// </summary>
	public class Collider2D : Behaviour {
		public Vector2 size = new Vector2(1, 1);

		internal bool Contains(Vector2 point, Vector2 margin) {
			Vector3 p = transform.position;
			return Math.Abs(point.x - p.x) < (size.x + margin.x) / 2 && Math.Abs(point.y - p.y) < (size.y + margin.y) / 2;
		}

		internal bool Overlaps(Collider2D other) {
			return enabled && other.enabled && Contains(other.transform.position, other.size);
		}
	}

	public static class Physics2D {
		/// <summary>
		/// The enabled collider at the point with the lowest z, or null.
		/// </summary>
		public static Collider2D OverlapPoint(Vector2 point) {
			Collider2D found = null;
			foreach(Collider2D c in Host.Colliders()) {
				if(c.enabled && c.Contains(point, new Vector2(0, 0)) && (!found || c.transform.position.z < found.transform.position.z)) {
					found = c;
				}
			}
			return found;
		}
	}

	public class AudioSource : Behaviour {
		public float volume = 1;
		public bool isPlaying;

		public void Play() {
			isPlaying = true;
		}
	}

	public class GUIText : Behaviour {
		public string text;
	}

	public class GUITexture : Behaviour {
	}

	public class Texture : Object {
	}

	public class Texture2D : Texture {
	}

	public struct Vector2 {
		public float x;
		public float y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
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

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		/// <summary>
		/// Equal when less than 1e-5 apart.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b) {
			Vector3 d = a - b;
			return d.x * d.x + d.y * d.y + d.z * d.z < 1e-10f;
		}

		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object other) { return other is Vector3 && this == (Vector3)other; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
		public override string ToString() { return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ", " + z.ToString("F2") + ")"; }

		/// <summary>
		/// t is clamped to 0..1.
		/// </summary>
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			return a + (b - a) * Math.Clamp(t, 0f, 1f);
		}
	}

	public static class Mathf {
		public static float Abs(float f) {
			return Math.Abs(f);
		}

		/// <summary>
		/// Runs from 0 up to length and back down as t grows.
		/// </summary>
		public static float PingPong(float t, float length) {
			float r = t - (float)Math.Floor(t / (length * 2)) * length * 2;
			return length - Math.Abs(r - length);
		}
	}

	public static class Time {
		public static float deltaTime { get { return Host.deltaTime; } }
	}

	public static class Screen {
		public static int width { get; internal set; }
		public static int height { get; internal set; }
	}

	/// <summary>
	/// In memory; a missing key reads 0.
	/// </summary>
	public static class PlayerPrefs {
		internal static Dictionary<string, object> values = new Dictionary<string, object>();

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static int GetInt(string key) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static float GetFloat(string key) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : 0; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
	}

	public static class Application {
		public static string loadedLevelName { get; internal set; }

		/// <summary>
		/// At the end of the frame, keeps the level's name and removes every object not kept by
		/// DontDestroyOnLoad. The scene's own objects are the host's to build.
		/// </summary>
		public static void LoadLevel(string name) {
			Host.levelToLoad = name;
		}

		public static void OpenURL(string url) {
			Host.openedURL = url;
		}

		public static void Quit() {
			Host.quit = true;
		}
	}

	public enum KeyCode {
		Escape
	}

	/// <summary>
	/// What Host set for this frame.
	/// </summary>
	public static class Input {
		internal static KeyCode? keyDown;
		internal static bool mouseDown;
		internal static bool mouseUp;
		public static Vector3 mousePosition { get; internal set; }

		public static bool GetKeyDown(KeyCode key) { return keyDown == key; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}
}
