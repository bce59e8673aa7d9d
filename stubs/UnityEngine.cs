// Stand-in for the Unity engine, which these machines lack: the members this project's scripts
// call, plus Engine, Input.down/up, GameObject.Prefab and AddComponent for the host that builds
// the levels and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = ((GameObject)original).Copy();
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.Awake();
			return copy;
		}

		// Removed at the end of the frame.
		public static void Destroy (Object obj) {
			// Unlike Unity, where destroying a component removes just that component, here only a
			// destroyed GameObject leaves the level; any other object passed in stays.
			Engine.destroyed.Add(obj);
		}

		public static T[] FindObjectsOfType<T> () where T : Component {
			return Engine.objects.SelectMany(o => o.components.OfType<T>()).ToArray();
		}
	}

	public class GameObject : Object {
		public string name;
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject (string name) : this(name, true) {}

		private GameObject (string name, bool inLevel) {
			this.name = name;
			transform = AddComponent<Transform>();
			if (inLevel)
				Engine.objects.Add(this);
		}

		// For the host: an object kept outside the level (no Awake, no Update) until instantiated.
		public static GameObject Prefab (string name) {
			return new GameObject(name, false);
		}

		public T AddComponent<T> () where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public Rigidbody rigidbody {
			get { return GetComponent<Rigidbody>(); }
		}

		public T GetComponent<T> () where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		public Component GetComponent (string type) {
			return components.FirstOrDefault(c => c.GetType().Name == type);
		}

		public static GameObject Find (string name) {
			return Engine.objects.FirstOrDefault(o => o.name == name);
		}

		public static GameObject FindWithTag (string tag) {
			// Any string works as a tag here, and a tag no object carries gives null, while Unity
			// throws for a tag not defined in the project.
			return Engine.objects.FirstOrDefault(o => o.tag == tag);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Engine.objects.Where(o => o.tag == tag).ToArray();
		}

		// A copy in the level, with copies of the components and their field values.
		internal GameObject Copy () {
			// The copy keeps the original's name, while Unity adds "(Clone)" to an instantiated
			// object's name.
			GameObject copy = new GameObject(name, true);
			copy.tag = tag;
			copy.components = components.Select(c => c.Copy(copy)).ToList();
			copy.transform = copy.GetComponent<Transform>();
			return copy;
		}

		internal void Awake () {
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
				Engine.Call(behaviour, "Awake");
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public Rigidbody rigidbody {
			get { return gameObject.rigidbody; }
		}

		public GUITexture guiTexture {
			get { return GetComponent<GUITexture>(); }
		}

		public string tag {
			get { return gameObject.tag; }
		}

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T>();
		}

		public Component GetComponent (string type) {
			return gameObject.GetComponent(type);
		}

		internal Component Copy (GameObject owner) {
			// A shallow copy: a field that points at another component of the original still
			// points there, whereas Unity's Instantiate redirects such references to the matching
			// parts of the clone.
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class Halo : Behaviour {}

	public class Camera : Behaviour {}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		// Runs the routine to its first yield now, and on from each yield in later frames.
		public void StartCoroutine (IEnumerator routine) {
			Engine.Resume(new Engine.Coroutine { owner = this, routine = routine });
		}

		// Reaches private methods by name; one that returns no IEnumerator is just called.
		public void StartCoroutine (string methodName) {
			IEnumerator routine = Engine.Call(this, methodName) as IEnumerator;
			if (routine != null)
				StartCoroutine(routine);
		}

		/// <summary>
		/// A method name that no component has is skipped silently; Unity's SendMessage by default
		/// logs an error when nothing receives the message.
		/// </summary>
		public void SendMessage (string methodName) {
			foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
				Engine.Call(behaviour, methodName);
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	// For the host: the levels in build order, the running level and its frames.
	public static class Engine {
		public const float frameTime = 0.02f;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyed = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static (string name, Action build)[] levels = {};
		internal static int pendingLevel = -1;

		internal class Coroutine {
			public MonoBehaviour owner;
			public IEnumerator routine;
			public float resumeAt;
		}

		public static void SetLevels (params (string name, Action build)[] buildOrder) {
			levels = buildOrder;
		}

		// Start, physics, Update, coroutines, OnGUI, then removals and the level load.
		public static void Frame () {
			// Each frame advances time by exactly 0.02 s, so 50 frames are one second, unlike
			// Unity, where frame time follows the real clock.
			Time.timeSinceLevelLoad += frameTime;
			foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>()) {
				if (behaviour.enabled && !behaviour.started) {
					behaviour.started = true;
					Call(behaviour, "Start");
				}
			}
			Physics.Step();
			foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>()) {
				if (behaviour.enabled)
					Call(behaviour, "Update");
			}
			foreach (Coroutine coroutine in coroutines.ToList()) {
				if (!objects.Contains(coroutine.owner.gameObject)) {
					coroutines.Remove(coroutine);
				} else if (Time.timeSinceLevelLoad >= coroutine.resumeAt) {
					coroutines.Remove(coroutine);
					Resume(coroutine);
				}
			}
			GUI.drawn.Clear();
			foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>()) {
				if (behaviour.enabled) {
					GUI.matrix = Matrix4x4.identity;
					GUI.color = new Color(1, 1, 1, 1);
					Call(behaviour, "OnGUI");
				}
			}
			foreach (Object obj in destroyed)
				objects.Remove(obj as GameObject);
			destroyed.Clear();
			Input.down.Clear();
			Input.up.Clear();
			Input.inputString = "";
			if (pendingLevel >= 0)
				Load();
		}

		private static void Load () {
			Application.loadedLevel = pendingLevel;
			pendingLevel = -1;
			objects.Clear();
			coroutines.Clear();
			Physics.contacts.Clear();
			Time.timeSinceLevelLoad = 0;
			levels[Application.loadedLevel].build();
			foreach (GameObject obj in objects.ToList())
				obj.Awake();
		}

		internal static void Resume (Coroutine coroutine) {
			if (!coroutine.routine.MoveNext())
				return;
			WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
			coroutine.resumeAt = Time.timeSinceLevelLoad + (wait != null ? wait.seconds : 0);
			coroutines.Add(coroutine);
		}

		internal static object Call (object target, string methodName, params object[] args) {
			MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return method == null ? null : method.Invoke(target, args);
		}
	}

	public static class Application {
		public static int loadedLevel { get; internal set; }

		public static string loadedLevelName {
			get { return Engine.levels[loadedLevel].name; }
		}

		// Takes effect at the end of the frame.
		public static void LoadLevel (int index) {
			Engine.pendingLevel = index;
		}

		public static void LoadLevel (string name) {
			LoadLevel(Array.FindIndex(Engine.levels, level => level.name == name));
		}
	}

	public static class Time {
		public static float timeSinceLevelLoad { get; internal set; }
	}

	// The host fills down, up and inputString before a frame; the frame clears them at its end.
	public static class Input {
		public static readonly HashSet<string> down = new HashSet<string>();
		public static readonly HashSet<string> up = new HashSet<string>();
		public static string inputString = "";

		public static bool GetKeyDown (string key) {
			return down.Contains(key);
		}

		public static bool GetKeyUp (string key) {
			return up.Contains(key);
		}
	}

	// Kept in memory.
	public static class PlayerPrefs {
		private static Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt (string key, int defaultValue = 0) {
			object value;
			return prefs.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static void SetInt (string key, int value) {
			prefs[key] = value;
		}

		public static string GetString (string key, string defaultValue = "") {
			object value;
			return prefs.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}

		public static void SetString (string key, string value) {
			prefs[key] = value;
		}

		public static void DeleteAll () {
			prefs.Clear();
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine(message);
		}
	}

	public static class Random {
		private static System.Random generator = new System.Random();

		public static void InitState (int seed) {
			generator = new System.Random(seed);
		}

		// The maximum is left out, also when min > max: then the result lies in (max, min].
		public static int Range (int min, int max) {
			return min <= max ? min + generator.Next(max - min) : min - generator.Next(min - max);
		}
	}

	public static class Mathf {
		public static float Max (float a, float b) {
			return Math.Max(a, b);
		}

		public static int FloorToInt (float f) {
			return (int)Math.Floor(f);
		}
	}

	// Mass 1: a force changes the velocity over one frame's time; the velocity moves the transform.
	public class Rigidbody : Component {
		/// <summary>
		/// Unlike a Unity Rigidbody, no gravity, drag or collision response changes this velocity;
		/// only AddForce and direct assignment do.
		/// </summary>
		public Vector3 velocity;

		public void AddForce (Vector3 force) {
			velocity = velocity + force * Engine.frameTime;
		}

		public void AddRelativeForce (Vector3 force) {
			AddForce(transform.rotation * force);
		}
	}

	// A box of the given size round its transform.
	public class Collider : Component {
		public Vector3 size = new Vector3(1, 1, 1);

		internal bool Overlaps (Collider other) {
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(transform.position[i] - other.transform.position[i]) * 2 >= size[i] + other.size[i])
					return false;
			}
			return true;
		}

		internal bool Contains (Vector3 point) {
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(point[i] - transform.position[i]) * 2 > size[i])
					return false;
			}
			return true;
		}

		// How many lengths of direction the ray goes before it enters the box; infinity if never.
		internal float Entry (Vector3 origin, Vector3 direction) {
			float near = 0, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				float low = transform.position[i] - size[i] / 2 - origin[i], high = low + size[i];
				if (direction[i] == 0) {
					if (low > 0 || high < 0)
						return float.PositiveInfinity;
					continue;
				}
				near = Math.Max(near, Math.Min(low / direction[i], high / direction[i]));
				far = Math.Min(far, Math.Max(low / direction[i], high / direction[i]));
			}
			return near <= far ? near : float.PositiveInfinity;
		}
	}

	public class Collision {
		public Rigidbody rigidbody;
		public Collider collider;
	}

	public struct RaycastHit {
		public Transform transform;
	}

	public static class Physics {
		internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		// Moves the rigidbodies, then sends OnCollisionEnter to both objects of each new contact.
		internal static void Step () {
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
				body.transform.position = body.transform.position + body.velocity * Engine.frameTime;
			Collider[] colliders = Object.FindObjectsOfType<Collider>();
			HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Length; i++) {
				for (int j = i + 1; j < colliders.Length; j++) {
					Collider a = colliders[i], b = colliders[j];
					if ((a.rigidbody == null && b.rigidbody == null) || !a.Overlaps(b))
						continue;
					// Overlapping bodies only get the message and pass through each other; Unity's
					// physics would also push them apart.
					touching.Add((a, b));
					if (!contacts.Contains((a, b))) {
						Hit(a, b);
						Hit(b, a);
					}
				}
			}
			contacts = touching;
		}

		private static void Hit (Collider self, Collider other) {
			Collision collision = new Collision { rigidbody = other.rigidbody, collider = other };
			foreach (MonoBehaviour behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToList())
				Engine.Call(behaviour, "OnCollisionEnter", collision);
		}

		// The nearest collider along the ray, leaving out any the origin is inside.
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo) {
			hitInfo = new RaycastHit();
			float nearest = float.PositiveInfinity;
			foreach (Collider collider in Object.FindObjectsOfType<Collider>()) {
				float entry = collider.Contains(origin) ? float.PositiveInfinity : collider.Entry(origin, direction);
				if (entry < nearest) {
					nearest = entry;
					hitInfo.transform = collider.transform;
				}
			}
			return hitInfo.transform != null;
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public static readonly Vector3 zero = new Vector3(0, 0, 0);

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float this[int index] {
			// Any index other than 0 or 1 reads z, where Unity throws for an index outside 0 to 2;
			// there is also no setter.
			get { return index == 0 ? x : index == 1 ? y : z; }
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator * (Vector3 v, float f) {
			return new Vector3(v.x * f, v.y * f, v.z * f);
		}

		public static Vector3 Cross (Vector3 a, Vector3 b) {
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public override string ToString () {
			return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public struct Quaternion {
		public float x, y, z, w;

		public static readonly Quaternion identity = new Quaternion(0, 0, 0, 1);

		public Quaternion (float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		// Degrees, turned about z, then x, then y.
		public static Quaternion Euler (float x, float y, float z) {
			return Turn(new Vector3(0, 1, 0), y) * Turn(new Vector3(1, 0, 0), x) * Turn(new Vector3(0, 0, 1), z);
		}

		private static Quaternion Turn (Vector3 axis, float degrees) {
			float half = degrees * (float)Math.PI / 360;
			Vector3 v = axis * (float)Math.Sin(half);
			return new Quaternion(v.x, v.y, v.z, (float)Math.Cos(half));
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Vector3 axis = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(axis, v) * 2;
			return v + t * q.w + Vector3.Cross(axis, t);
		}
	}

	public struct Color {
		public float r, g, b, a;

		public static readonly Color black = new Color(0, 0, 0, 1);

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		// t is clamped to 0..1.
		public static Color Lerp (Color from, Color to, float t) {
			t = Math.Clamp(t, 0, 1);
			return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
		}

		public override bool Equals (object other) {
			return other is Color && ((Color)other).r == r && ((Color)other).g == g && ((Color)other).b == b && ((Color)other).a == a;
		}

		public override int GetHashCode () {
			return HashCode.Combine(r, g, b, a);
		}

		public override string ToString () {
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public static class RenderSettings {
		public static Color ambientLight;
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public override string ToString () {
			return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", x, y, width, height);
		}
	}

	// Translation and scale only; no caller turns the GUI.
	public struct Matrix4x4 {
		private Vector3 translation, scale;

		public static readonly Matrix4x4 identity = TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, 1));

		public static Matrix4x4 TRS (Vector3 position, Quaternion rotation, Vector3 scale) {
			return new Matrix4x4 { translation = position, scale = scale };
		}

		internal Rect Apply (Rect rect) {
			return new Rect(rect.x * scale.x + translation.x, rect.y * scale.y + translation.y, rect.width * scale.x, rect.height * scale.y);
		}
	}

	public class Texture {}

	public class GUIText : Component {
		public string text = "";
	}

	public class GUITexture : Component {
		public Rect pixelInset;
		public Texture texture;
	}

	public static class Screen {
		/// <summary>
		/// Plain fields that a caller can set, unlike Unity's read-only Screen size; they stay 1280
		/// by 800 unless changed.
		/// </summary>
		public static int width = 1280;
		public static int height = 800;
	}

	// Keeps what was drawn in the frame, scaled by matrix, for the host to print.
	public static class GUI {
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static Color color = new Color(1, 1, 1, 1);
		public static readonly List<string> drawn = new List<string>();

		public static void DrawTexture (Rect position, Texture image) {
			drawn.Add("texture " + matrix.Apply(position) + " " + color);
		}

		public static void Label (Rect position, string text) {
			drawn.Add("label " + matrix.Apply(position) + " " + text);
		}
	}
}
