// Stand-in for the Unity engine: this class is the stand-in's own, not the engine's API. It does
// the host's part: runs one frame at a time, sets the screen and the input for the next frame,
// records what the scripts ask of the device, and clears everything between runs.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public static class Host {
		public const float deltaTime = 0.02f;
		public static string openedURL;
		public static bool quit;
		internal static string levelToLoad;

		internal static double time;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> fresh = new List<MonoBehaviour>();
		internal static List<Object> destroys = new List<Object>();
		internal static List<Pending> invokes = new List<Pending>();
		internal static List<Pending> routines = new List<Pending>();
		static List<Collider2D[]> contacts = new List<Collider2D[]>();
		static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

		/// <summary>
		/// An Invoke or a coroutine waiting for its time.
		/// </summary>
		internal class Pending {
			public MonoBehaviour owner;
			public string method;
			public IEnumerator routine;
			public double due;
		}

		public static void SetScreen(int width, int height) {
			Screen.width = width;
			Screen.height = height;
		}

		public static void MouseDown(Vector3 position) {
			Input.mousePosition = position;
			Input.mouseDown = true;
		}

		public static void MouseUp(Vector3 position) {
			Input.mousePosition = position;
			Input.mouseUp = true;
		}

		public static void KeyDown(KeyCode key) {
			Input.keyDown = key;
		}

		public static void Reset() {
			objects.Clear();
			fresh.Clear();
			destroys.Clear();
			invokes.Clear();
			routines.Clear();
			contacts.Clear();
			started.Clear();
			PlayerPrefs.values.Clear();
			time = 0;
			openedURL = null;
			quit = false;
			Application.loadedLevelName = levelToLoad = null;
			Input.mousePosition = Vector3.zero;
			Social.Reset();
			GooglePlayGames.PlayGamesPlatform.activated = false;
			AdvertisementHandler.adsAsked = 0;
		}

		/// <summary>
		/// One frame: new components' Awake and Start, FixedUpdate, triggers, due Invokes, Update,
		/// due coroutines, LateUpdate, destroys, a level load. The input set before it holds for this
		/// frame only.
		/// </summary>
		public static void Frame() {
			time += deltaTime;
			while(fresh.Count > 0) {
				MonoBehaviour[] batch = fresh.ToArray();
				fresh.Clear();
				foreach(MonoBehaviour b in batch) Send(b, "Awake", null);
				foreach(MonoBehaviour b in batch) Send(b, "Start", null);
				started.UnionWith(batch);
			}
			SendAll("FixedUpdate");
			Triggers();
			foreach(Pending p in Due(invokes)) Send(p.owner, p.method, null);
			SendAll("Update");
			foreach(Pending p in Due(routines)) Step(p);
			SendAll("LateUpdate");
			foreach(Object o in destroys.ToArray()) {
				if(o is GameObject) Remove((GameObject)o);
				else o.destroyed = true;
			}
			destroys.Clear();
			if(levelToLoad != null) {
				Application.loadedLevelName = levelToLoad;
				levelToLoad = null;
				foreach(GameObject o in objects.FindAll(o => !o.keep)) Remove(o);
			}
			Input.keyDown = null;
			Input.mouseDown = Input.mouseUp = false;
		}

		static void Remove(GameObject o) {
			o.destroyed = true;
			foreach(Component c in o.components) c.destroyed = true;
			objects.Remove(o);
		}

		internal static List<Collider2D> Colliders() {
			List<Collider2D> colliders = new List<Collider2D>();
			foreach(GameObject o in objects) {
				colliders.AddRange(o.components.FindAll(c => c is Collider2D && c).ConvertAll(c => (Collider2D)c));
			}
			return colliders;
		}

		/// <summary>
		/// Runs a coroutine on to its next yield; a WaitForSeconds sets when it goes on, anything
		/// else waits for the next frame.
		/// </summary>
		internal static void Step(Pending p) {
			if(p.owner && p.routine.MoveNext()) {
				WaitForSeconds wait = p.routine.Current as WaitForSeconds;
				p.due = time + (wait != null ? wait.seconds : deltaTime / 2);
				routines.Add(p);
			}
		}

		static List<Pending> Due(List<Pending> pending) {
			List<Pending> due = pending.FindAll(p => p.due <= time + 1e-6);
			pending.RemoveAll(due.Contains);
			due.Sort((a, b) => a.due.CompareTo(b.due));
			return due;
		}

		/// <summary>
		/// Enter on the first frame two enabled colliders overlap, Stay on each later one, Exit when
		/// they part or one is disabled or destroyed; to both objects, in the order they were made.
		/// </summary>
		static void Triggers() {
			List<Collider2D> colliders = Colliders();
			List<Collider2D[]> now = new List<Collider2D[]>();
			List<string> messages = new List<string>();
			for(int i = 0; i < colliders.Count; i++) {
				for(int j = i + 1; j < colliders.Count; j++) {
					if(colliders[i].Overlaps(colliders[j])) {
						Collider2D[] pair = contacts.Find(p => p[0] == colliders[i] && p[1] == colliders[j]);
						messages.Add(pair != null ? "OnTriggerStay2D" : "OnTriggerEnter2D");
						now.Add(pair ?? new Collider2D[] { colliders[i], colliders[j] });
					}
				}
			}
			List<Collider2D[]> events = new List<Collider2D[]>(now);
			foreach(Collider2D[] pair in contacts) {
				if(!now.Contains(pair)) {
					events.Add(pair);
					messages.Add("OnTriggerExit2D");
				}
			}
			contacts = now;
			for(int i = 0; i < events.Count; i++) {
				SendObject(events[i][0].gameObject, messages[i], events[i][1]);
				SendObject(events[i][1].gameObject, messages[i], events[i][0]);
			}
		}

		static void SendAll(string message) {
			foreach(GameObject o in objects.ToArray()) {
				foreach(Component c in o.components.ToArray()) {
					if(c is MonoBehaviour && started.Contains((MonoBehaviour)c)) Send((MonoBehaviour)c, message, null);
				}
			}
		}

		static void SendObject(GameObject o, string message, Collider2D other) {
			foreach(Component c in o.components.ToArray()) {
				if(c is MonoBehaviour) Send((MonoBehaviour)c, message, other);
			}
		}

		static void Send(MonoBehaviour b, string message, object argument) {
			MethodInfo method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(b && method != null) {
				method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, argument == null ? null : new object[] { argument }, null);
			}
		}
	}
}
