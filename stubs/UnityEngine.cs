// Stand-in for the Unity 4 engine: only the members the scripts call, doing frames, messages, input, GUI hit-tests, contacts, scene loads and saved prefs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;
		static bool Gone(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		/// <summary>
		/// This stub marks the object, its components and its children destroyed and drops them
		/// from the scene list at once, whereas Unity delays destruction until after the current
		/// Update loop.
		/// </summary>
		public static void Destroy(GameObject g) {
			Kill(g);
			Engine.all.RemoveAll(o => o.destroyed);
		}
		static void Kill(GameObject g) {
			g.destroyed = true;
			g.components.ForEach(c => c.destroyed = true);
			g.transform.children.ForEach(t => Kill(t.gameObject));
		}
		public static void DontDestroyOnLoad(GameObject g) { g.kept = true; }
		public static Object Instantiate(Object o, Vector3 position, Quaternion rotation) {
			var g = Clone(o as GameObject ?? ((Component)o).gameObject);
			g.transform.position = position;
			g.transform.rotation = rotation;
			return o is Transform ? g.transform : g;
		}
		static GameObject Clone(GameObject o) {
			var g = new GameObject(o.name) { tag = o.tag, active = o.active };
			g.transform.localPosition = o.transform.localPosition;
			foreach (var c in o.components.Skip(1)) g.components.Add(c.Copy(g));
			foreach (var t in o.transform.children) Clone(t.gameObject).transform.parent = g.transform;
			return g;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool active = true;
		internal bool kept;
		internal List<Component> components = new List<Component>();
		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			Engine.all.Add(this);
		}
		public Transform transform => (Transform)components[0];
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}
		public Component GetComponent(Type t) => components.Find(t.IsInstanceOfType);
		public Component GetComponent(string t) => components.Find(c => c.GetType().Name == t);
		public bool CompareTag(string t) => tag == t;
		public static GameObject Find(string n) => Engine.all.Find(o => o.name == n && o.activeInHierarchy);
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool awoken, started;
		public Transform transform => gameObject.transform;
		public bool active { get => gameObject.active; set => gameObject.active = value; }
		public GUIText guiText => GetComponent<GUIText>();
		public GUITexture guiTexture => GetComponent<GUITexture>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Component GetComponent(Type t) => gameObject.GetComponent(t);
		public Component GetComponent(string t) => gameObject.GetComponent(t);
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public bool CompareTag(string t) => gameObject.CompareTag(t);
		internal Component Copy(GameObject g) {
			var c = (Component)MemberwiseClone();
			c.gameObject = g;
			c.awoken = c.started = false;
			return c;
		}
	}

	public class MonoBehaviour : Component {
		public static void print(object message) { Console.WriteLine(message); }
	}

	public class Transform : Component {
		Transform p;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion rotation;
		/// <summary>
		/// Setting a parent here keeps localPosition, so the world position moves, whereas Unity's
		/// parent setter keeps the world position.
		/// </summary>
		public Transform parent { get => p; set { p = value; value.children.Add(this); } }
		public Vector3 position {
			// World position is only the sum of local offsets up the chain; unlike Unity, parent
			// rotation and scale are ignored.
			get => p == null ? localPosition : p.position + localPosition;
			set => localPosition = p == null ? value : value - p.position;
		}
		public Transform Find(string n) => children.Find(c => c.gameObject.name == n);
		/// <summary>
		/// Adds straight to localPosition with no rotation, whereas Unity's Translate moves along
		/// the object's own axes by default.
		/// </summary>
		public void Translate(Vector3 v) { localPosition += v; }
		public void Rotate(Vector3 v) { rotation.eulerAngles += v; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	public struct Quaternion { public Vector3 eulerAngles; }

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector3 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
		public override string ToString() => $"({x:0.#}, {y:0.#}, {width:0.#}, {height:0.#})";
	}

	public class Texture : Object { public int width, height; }
	public class GUIStyle { }
	public enum ScaleMode { StretchToFill }
	public class GUIText : Component { public string text; public int fontSize; }
	public class GUITexture : Component { public Texture texture; public Rect pixelInset; }

	public class AudioSource : Component {
		public float pitch = 1;
		public bool mute, isPlaying;
		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
	}
	public static class AudioListener { public static bool pause; }

	public class Collider : Component {
		public bool isTrigger;
		public Vector3 size = new Vector3(1, 1, 1);
	}
	public class Collision { public GameObject gameObject; }
	public enum RigidbodyConstraints { None }
	public class Rigidbody : Component {
		public bool freezeRotation;
		public RigidbodyConstraints constraints;
		public Vector3 velocity, angularVelocity;
		public void AddForce(Vector3 f) { velocity += f * Time.deltaTime; }
		public void AddTorque(Vector3 t) { angularVelocity += t * Time.deltaTime; }
	}

	public static class GUI {
		public static List<string> drawn = new List<string>();
		public static bool Button(Rect r, string text, GUIStyle style) {
			drawn.Add("button " + r);
			if (!(Engine.click is Vector3 c && r.Contains(c))) return false;
			Engine.click = null;
			return true;
		}
		public static void Label(Rect r, string text, GUIStyle style) { drawn.Add("label " + r + " " + text); }
		public static void DrawTexture(Rect r, Texture t, ScaleMode m, bool alphaBlend, float aspect) { drawn.Add("texture " + r + " " + t.name); }
	}

	public struct Touch { }
	public static class Input {
		public static HashSet<string> keys = new HashSet<string>();
		public static Touch[] touches = new Touch[0];
		public static bool GetKey(string k) => keys.Contains(k);
		static int Key(string k) => GetKey(k) ? 1 : 0;
		/// <summary>
		/// Axes jump straight to −1, 0 or 1 from the d/a or w/s keys, while Unity's keyboard axes
		/// ramp up and down.
		/// </summary>
		public static float GetAxis(string axis) => axis == "Horizontal" ? Key("d") - Key("a") : Key("w") - Key("s");
	}
	public static class iPhoneInput { public static Vector3 acceleration; }

	public static class Screen { public static int width = 960, height = 640; }
	public static class Time {
		public static float timeScale = 1, time;
		/// <summary>
		/// Each frame counts as 1/64 second times timeScale, while Unity measures real frame time.
		/// </summary>
		public static float deltaTime => timeScale / 64;
	}
	public static class Application {
		public static int targetFrameRate;
		public static string loadedLevelName, next;
		public static void LoadLevel(string n) { next = n; }
	}
	public static class Random {
		static System.Random r = new System.Random();
		public static int Range(int min, int max) => r.Next(min, max);
		public static float Range(float min, float max) => min + (float)r.NextDouble() * (max - min);
	}
	public static class Mathf {
		public static float Abs(float f) => Math.Abs(f);
		public static int Min(int a, int b) => Math.Min(a, b);
	}
	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class PlayerPrefs {
		const string file = "prefs.txt";
		static Dictionary<string, int> prefs = new Dictionary<string, int>();
		public static void SetInt(string k, int v) { prefs[k] = v; }
		public static int GetInt(string k) => prefs.TryGetValue(k, out var v) ? v : 0;
		public static bool HasKey(string k) => prefs.ContainsKey(k);
		public static void Save() { File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value)); }
		internal static void Load() {
			prefs = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(a => a[0], a => int.Parse(a[1])) : new Dictionary<string, int>();
		}
	}

	public static class Engine {
		public static List<GameObject> all = new List<GameObject>();
		public static Vector3? click;
		static List<(MonoBehaviour b, IEnumerator e, float t)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static void Start(string scene) {
			PlayerPrefs.Load();
			all.ToList().ForEach(Object.Destroy);
			Time.timeScale = 1;
			AudioListener.pause = false;
			Load(scene);
		}

		static void Load(string scene) {
			all.Where(o => !o.kept && o.transform.parent == null).ToList().ForEach(Object.Destroy);
			Application.loadedLevelName = scene;
			Application.next = null;
			Console.WriteLine("scene: " + scene);
			Host.Build(scene);
			Wake();
		}

		static void Wake() {
			foreach (var b in Live().OfType<MonoBehaviour>()) if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
		}

		static List<Component> Live() => all.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();

		static void Call(MonoBehaviour b, string m, params object[] a) {
			if (b.destroyed || !b.gameObject.activeInHierarchy) return;
			var f = b.GetType().GetMethod(m, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (f != null && f.Invoke(b, a) is IEnumerator e) Resume(b, e);
		}

		static void Resume(MonoBehaviour b, IEnumerator e) {
			if (e.MoveNext()) routines.Add((b, e, Time.time + ((e.Current as WaitForSeconds)?.seconds ?? 0)));
		}

		static void Send(Component to, string m, object a) {
			foreach (var b in to.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(b, m, a);
		}

		public static void Frame() {
			Time.time += Time.deltaTime;
			Wake();
			foreach (var b in Live().OfType<MonoBehaviour>()) if (!b.started) { b.started = true; Call(b, "Start"); }
			foreach (var b in Live().OfType<MonoBehaviour>()) Call(b, "Update");
			foreach (var r in routines.ToList()) if (Time.time >= r.t) {
				routines.Remove(r);
				if (!r.b.destroyed) Resume(r.b, r.e);
			}
			Contacts();
			GUI.drawn.Clear();
			foreach (var b in Live().OfType<MonoBehaviour>()) Call(b, "OnGUI");
			click = null;
			if (Application.next != null) Load(Application.next);
		}

		/// <summary>
		/// Bodies move by velocity with no gravity, and only enter messages are sent, once per new
		/// overlap of axis-aligned boxes; Unity applies gravity by default and also sends stay and
		/// exit messages.
		/// </summary>
		static void Contacts() {
			var live = Live();
			foreach (var r in live.OfType<Rigidbody>()) {
				r.transform.position += r.velocity * Time.deltaTime;
				if (!r.freezeRotation) r.transform.Rotate(r.angularVelocity * Time.deltaTime);
			}
			var col = live.OfType<Collider>().ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < col.Count; i++) for (int j = i + 1; j < col.Count; j++) {
				Collider a = col[i], b = col[j];
				Vector3 d = a.transform.position - b.transform.position;
				if ((a.rigidbody ?? b.rigidbody) == null || Math.Abs(d.x) * 2 >= a.size.x + b.size.x || Math.Abs(d.y) * 2 >= a.size.y + b.size.y || Math.Abs(d.z) * 2 >= a.size.z + b.size.z) continue;
				now.Add((a, b));
				if (touching.Contains((a, b))) continue;
				if (a.isTrigger || b.isTrigger) {
					Send(a, "OnTriggerEnter", b);
					Send(b, "OnTriggerEnter", a);
				}
				else {
					Send(a, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
					Send(b, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
				}
			}
			touching = now;
		}
	}
}
