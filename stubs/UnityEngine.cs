// Stand-in for the Unity engine (namespace UnityEngine), not the engine itself: a plain scene of
// GameObjects and components with the engine's messages, coroutines, frame loop and math, written
// from what src/ calls so that the game's scripts run here. The host builds a level's objects,
// runs frames with Engine.Step and hands on what physics would send with GameObject.SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine {

	/// <summary>The host's side of the engine: the loaded scene, running coroutines and the frame loop.</summary>
	public static class Engine {
		internal static List<GameObject> scene = new List<GameObject> ();
		internal static List<Routine> routines = new List<Routine> ();
		internal static double now;
		internal static int frame;

		/// <summary>
		/// Runs one frame: every pending Start, then FixedUpdate (not while time is frozen), Update and
		/// the coroutines that are due.
		/// </summary>
		public static void Step (float seconds) {
			frame++;
			Time.deltaTime = seconds * Time.timeScale;
			now += Time.deltaTime;
			foreach (MonoBehaviour b in Running ()) {
				if (!b.started && Runs (b)) {
					b.started = true;
					Call (b, "Start");
				}
			}
			if (Time.timeScale > 0) {
				foreach (MonoBehaviour b in Running ()) if (b.started && Runs (b)) Call (b, "FixedUpdate");
			}
			foreach (MonoBehaviour b in Running ()) if (b.started && Runs (b)) Call (b, "Update");
			foreach (Routine r in routines.ToList ()) r.Tick ();
		}

		static List<MonoBehaviour> Running () {
			return scene.SelectMany (g => g.components.OfType<MonoBehaviour> ()).Where (Runs).ToList ();
		}

		static bool Runs (MonoBehaviour b) {
			return b && b.enabled && b.gameObject.activeInHierarchy;
		}

		/// <summary>Calls a script's message by name, as the engine does, printing what it throws.</summary>
		internal static void Call (MonoBehaviour b, string name, params object[] args) {
			MethodInfo m = b.GetType ().GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return;
			try {
				m.Invoke (b, m.GetParameters ().Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				Console.WriteLine ("Exception in " + b.GetType ().Name + "." + name + ": " + e.InnerException);
			}
		}
	}

	class Routine {
		internal MonoBehaviour owner;
		internal IEnumerator it;
		internal bool stopped;
		double until;
		int frame;

		internal void Next () {
			bool more;
			try {
				more = it.MoveNext ();
			} catch (Exception e) {
				Console.WriteLine ("Exception in coroutine of " + owner.GetType ().Name + ": " + e);
				more = false;
			}
			if (!more) {
				Stop ();
				return;
			}
			frame = Engine.frame;
			until = Engine.now + (it.Current is WaitForSeconds w ? w.seconds : 0);
		}

		internal void Stop () {
			stopped = true;
			Engine.routines.Remove (this);
		}

		/// <summary>Resumes the routine when it is due, unless it was stopped earlier in this frame.</summary>
		internal void Tick () {
			if (!owner || !owner.gameObject.activeInHierarchy) Stop ();
			else if (!stopped && Engine.frame > frame && Engine.now + 1e-6 >= until) Next ();
		}
	}

	public class Object {
		public string name;
		internal bool destroyed;
		internal virtual bool alive { get { return !destroyed; } }

		public static implicit operator bool (Object o) {
			return o != null && o.alive;
		}

		public override string ToString () {
			return name;
		}

		/// <summary>Takes an object out of the scene at once, with its children and components.</summary>
		public static void Destroy (Object obj) {
			if (obj == null || obj.destroyed) return;
			obj.destroyed = true;
			if (obj is Component c) c.gameObject.components.Remove (c);
			if (obj is GameObject g) {
				Engine.scene.Remove (g);
				foreach (GameObject child in Engine.scene.Where (o => o.transform.parent == g.transform).ToList ()) Destroy (child);
			}
		}

		/// <summary>A copy of a GameObject's name, tag and active state at a position and rotation.</summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject from = (GameObject)original;
			GameObject copy = new GameObject (from.name + "(Clone)") { tag = from.tag };
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.SetActive (from.activeSelf);
			return copy;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public readonly Transform transform;
		internal List<Component> components = new List<Component> ();
		bool active = true;

		/// <summary>A new object joins the loaded scene.</summary>
		public GameObject (string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.scene.Add (this);
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>Sends Awake, OnEnable or OnDisable to the behaviours of every object that this switches.</summary>
		public void SetActive (bool value) {
			if (active == value) return;
			HashSet<GameObject> before = Engine.scene.Where (g => g.activeInHierarchy).ToHashSet ();
			active = value;
			foreach (GameObject g in Engine.scene.ToList ()) {
				if (g.activeInHierarchy != before.Contains (g)) {
					foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour> ().ToList ()) b.Wake (g.activeInHierarchy);
				}
			}
		}

		/// <summary>As in the engine, an object holds one Rigidbody: asking for a second gives null.</summary>
		public T AddComponent<T> () where T : Component, new() {
			if (typeof (T) == typeof (Rigidbody) && GetComponent<T> () != null) return null;
			T c = new T { gameObject = this };
			components.Add (c);
			if (c is MonoBehaviour b && activeInHierarchy) b.Wake (true);
			return c;
		}

		public T GetComponent<T> () {
			if (destroyed) throw new InvalidOperationException (name + " has been destroyed but is still used");
			return components.OfType<T> ().FirstOrDefault ();
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			return FindGameObjectsWithTag (tag).FirstOrDefault ();
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Engine.scene.Where (g => g.tag == tag && g.activeInHierarchy).ToArray ();
		}

		/// <summary>Calls the named method on every script of this object, enabled or not.</summary>
		public void SendMessage (string methodName, object value) {
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToList ()) Engine.Call (b, methodName, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		internal override bool alive { get { return base.alive && gameObject.alive; } }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component {
		bool on = true;

		public bool enabled {
			get { return on; }
			set {
				if (on == value) return;
				on = value;
				if (this is MonoBehaviour b && gameObject.activeInHierarchy) Engine.Call (b, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awake, started;

		internal void Wake (bool on) {
			if (on && !awake) {
				awake = true;
				Engine.Call (this, "Awake");
			}
			if (enabled) Engine.Call (this, on ? "OnEnable" : "OnDisable");
		}

		/// <summary>Runs the routine to its first yield at once; the frame loop resumes it.</summary>
		public void StartCoroutine (IEnumerator routine) {
			Routine r = new Routine { owner = this, it = routine };
			Engine.routines.Add (r);
			r.Next ();
		}

		public void StopCoroutine (IEnumerator routine) {
			foreach (Routine r in Engine.routines.Where (r => r.it == routine).ToList ()) r.Stop ();
		}
	}

	/// <summary>Local position and rotation under the parent; the parent's scale is not applied.</summary>
	public class Transform : Component {
		public Transform parent;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Quaternion localRotation = Quaternion.identity;

		public Transform root { get { return parent == null ? this : parent.root; } }

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : parent.rotation.Inverse () * (value - parent.position); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : parent.rotation.Inverse () * value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		/// <summary>Turns about the object's own axes.</summary>
		public void Rotate (float xAngle, float yAngle, float zAngle) {
			localRotation = localRotation * Quaternion.Euler (xAngle, yAngle, zAngle);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }
		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : new Vector3 (); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }

		public static Vector3 Cross (Vector3 a, Vector3 b) {
			return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static float Dot (Vector3 a, Vector3 b) {
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public static float Distance (Vector3 a, Vector3 b) {
			return (a - b).magnitude;
		}

		/// <summary>
		/// Turns current toward target by at most maxRadiansDelta and moves its length toward target's
		/// by at most maxMagnitudeDelta.
		/// </summary>
		public static Vector3 RotateTowards (Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta) {
			float from = current.magnitude, to = target.magnitude;
			Vector3 a = current.normalized, b = target.normalized;
			float angle = (float)Math.Acos (Mathf.Clamp (Dot (a, b), -1, 1));
			Vector3 dir = b;
			if (angle > maxRadiansDelta) {
				Vector3 side = (b - a * Dot (a, b)).normalized;
				if (side.magnitude == 0) side = Cross (a, up).magnitude > 0 ? Cross (a, up).normalized : new Vector3 (1, 0, 0);
				dir = a * (float)Math.Cos (maxRadiansDelta) + side * (float)Math.Sin (maxRadiansDelta);
			}
			return dir * (from + Mathf.Clamp (to - from, -maxMagnitudeDelta, maxMagnitudeDelta));
		}
	}

	public struct Quaternion {
		N.Quaternion q;

		public static Quaternion identity { get { return new Quaternion { q = N.Quaternion.Identity }; } }

		/// <summary>Degrees about z, then x, then y, as the engine orders them.</summary>
		public static Quaternion Euler (float x, float y, float z) {
			const float rad = (float)(Math.PI / 180);
			return new Quaternion { q = N.Quaternion.CreateFromYawPitchRoll (y * rad, x * rad, z * rad) };
		}

		/// <summary>The rotation whose forward is the given direction and whose up leans to the world's up.</summary>
		public static Quaternion LookRotation (Vector3 forward) {
			Vector3 z = forward.normalized;
			Vector3 x = Vector3.Cross (Vector3.up, z).normalized;
			if (x.magnitude == 0) x = new Vector3 (1, 0, 0);
			Vector3 y = Vector3.Cross (z, x);
			N.Matrix4x4 m = new N.Matrix4x4 (x.x, x.y, x.z, 0, y.x, y.y, y.z, 0, z.x, z.y, z.z, 0, 0, 0, 0, 1);
			return new Quaternion { q = N.Quaternion.CreateFromRotationMatrix (m) };
		}

		internal Quaternion Inverse () {
			return new Quaternion { q = N.Quaternion.Inverse (q) };
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion { q = a.q * b.q };
		}

		public static Vector3 operator * (Quaternion r, Vector3 v) {
			N.Vector3 t = N.Vector3.Transform (new N.Vector3 (v.x, v.y, v.z), r.q);
			return new Vector3 (t.X, t.Y, t.Z);
		}
	}

	public static class Mathf {
		public static float Clamp (float value, float min, float max) {
			return value < min ? min : value > max ? max : value;
		}
	}

	public static class Random {
		static System.Random rng = new System.Random ();

		/// <summary>min to max, max excluded.</summary>
		public static int Range (int min, int max) {
			return max > min ? rng.Next (min, max) : min;
		}

		public static void InitState (int seed) {
			rng = new System.Random (seed);
		}
	}

	public static class Time {
		public static float deltaTime, timeScale = 1;
	}

	public enum KeyCode { Escape, UpArrow, DownArrow }

	public static class Input {
		static HashSet<KeyCode> keys = new HashSet<KeyCode> ();
		static Dictionary<string, float> axes = new Dictionary<string, float> ();

		public static bool GetKey (KeyCode key) {
			return keys.Contains (key);
		}

		public static float GetAxis (string axisName) {
			return axes.TryGetValue (axisName, out float v) ? v : 0;
		}

		/// <summary>For the host: holds a key down or lets it go.</summary>
		public static void SetKey (KeyCode key, bool down) {
			if (down) keys.Add (key); else keys.Remove (key);
		}

		/// <summary>For the host: sets where an axis stands.</summary>
		public static void SetAxis (string axisName, float value) {
			axes [axisName] = value;
		}
	}

	public static class Application {
		public static int loadedLevel { get; private set; }

		/// <summary>Empties the scene; the host then builds the level's objects.</summary>
		public static void LoadLevel (int index) {
			loadedLevel = index;
			foreach (GameObject g in Engine.scene) g.destroyed = true;
			Engine.scene.Clear ();
			Engine.routines.Clear ();
		}
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, int> ints = new Dictionary<string, int> ();

		public static int GetInt (string key) {
			return ints.TryGetValue (key, out int v) ? v : 0;
		}

		public static void SetInt (string key, int value) {
			ints [key] = value;
		}

		public static void DeleteAll () {
			ints.Clear ();
		}
	}

	public enum ScreenOrientation { Portrait, LandscapeLeft }

	public static class Screen {
		public static int width { get; private set; } = 800;
		public static int height { get; private set; } = 480;
		public static ScreenOrientation orientation;

		public static void SetResolution (int w, int h, bool fullscreen) {
			width = w;
			height = h;
		}
	}

	public class Collider : Component { }
	public class BoxCollider : Collider { }

	public class WheelCollider : Collider {
		public float motorTorque, brakeTorque;
	}

	public enum ForceMode { Impulse }

	public class Rigidbody : Component {
		public Vector3 centerOfMass, velocity;
		public float mass = 1;

		/// <summary>An impulse: force divided by mass is added to velocity.</summary>
		public void AddForce (Vector3 force, ForceMode mode) {
			velocity = velocity + force / mass;
		}
	}

	public struct ContactPoint {
		public Vector3 point;
	}

	/// <summary>Made by the host for what physics would report: the other object and the contact points.</summary>
	public class Collision {
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}
}
