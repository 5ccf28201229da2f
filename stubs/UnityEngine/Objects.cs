// A plain stand-in for the Unity engine, so that the scripts run here: its objects and components.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Component c in source.components)
				if (!(c is Transform)) copy.Add(c.Copy());
			return copy;
		}

		/// <summary>
		/// Only a GameObject can be destroyed here: a component fails the cast, unlike Unity, which
		/// removes just that component.
		/// </summary>
		public static void Destroy(Object obj) { Engine.doomed.Add((GameObject)obj); }
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal bool active = true;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = (Transform)Add(new Transform());
			Engine.objects.Add(this);
		}

		internal Component Add(Component c) {
			c.gameObject = this;
			components.Add(c);
			// Awake is sent at once, even on an inactive object, unlike Unity, which waits until
			// the object becomes active.
			Engine.Send(c, "Awake");
			return c;
		}

		public T AddComponent<T>() where T : Component, new() { return (T)Add(new T()); }

		public T GetComponent<T>() where T : Component { return (T)components.Find(c => c is T); }

		/// <summary>
		/// No OnEnable or OnDisable is sent here, unlike Unity.
		/// </summary>
		public void SetActive(bool value) { active = value; }

		public static GameObject Find(string name) { return Engine.objects.Find(o => o.active && o.name == name); }
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.GetComponent<Renderer>(); } }
		public AudioSource audio { get { return gameObject.GetComponent<AudioSource>(); } }

		// The engine copies serialized fields: a GUIStyle is copied, not shared.
		internal Component Copy() {
			Component c = (Component)MemberwiseClone();
			foreach (FieldInfo f in GetType().GetFields())
				if (f.FieldType == typeof(GUIStyle)) f.SetValue(c, new GUIStyle((GUIStyle)f.GetValue(this)));
			return c;
		}
	}

	public class Behaviour : Component {}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine c = new Coroutine { routine = routine, owner = this };
			c.Step();
			if (!c.done) Engine.routines.Add(c);
			return c;
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 eulerAngles {
			get {
				Vector3 f = rotation * Vector3.forward, r = rotation * new Vector3(1, 0, 0), u = rotation * new Vector3(0, 1, 0);
				return new Vector3(Angle(System.MathF.Asin(-f.y)), Angle(System.MathF.Atan2(f.x, f.z)), Angle(System.MathF.Atan2(r.y, u.y)));
			}
		}

		static float Angle(float radians) { return Mathf.Repeat(radians / Mathf.Deg2Rad, 360); }

		public void Rotate(Vector3 eulers) { rotation = rotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z); }

		public void Translate(float x, float y, float z) { position = position + rotation * new Vector3(x, y, z); }

		// Turns the forward axis to the point, with no roll about it, so world up stays up.
		public void LookAt(Vector3 worldPosition) {
			Vector3 d = worldPosition - position;
			float flat = System.MathF.Sqrt(d.x * d.x + d.z * d.z);
			rotation = Quaternion.Euler(System.MathF.Atan2(-d.y, flat) / Mathf.Deg2Rad, System.MathF.Atan2(d.x, d.z) / Mathf.Deg2Rad, 0);
		}
	}

	public class Collider : Component {}

	public class Collision {
		public GameObject gameObject;
	}

	public class Renderer : Component {
		public Material material = new Material();
	}

	public class Material : Object {
		Dictionary<string, object> properties = new Dictionary<string, object>();

		public void SetTextureOffset(string name, Vector2 offset) { properties[name] = offset; }
		public Vector2 GetTextureOffset(string name) { return (Vector2)properties[name]; }
		public void SetFloat(string name, float value) { properties[name] = value; }
		public float GetFloat(string name) { return (float)properties[name]; }
	}

	public class AudioSource : Behaviour {
		public bool isPlaying;

		/// <summary>
		/// isPlaying stays true once set, unlike Unity, where it turns false when the clip ends or
		/// is stopped.
		/// </summary>
		public void Play() { isPlaying = true; }
	}

	public class Texture2D : Object {}

	public class HideInInspector : System.Attribute {}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine {
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal bool done;
		int frame;
		float until;

		// A null yield waits one frame, WaitForSeconds its seconds, a Coroutine until that one ends.
		internal bool Due() {
			Coroutine inner = routine.Current as Coroutine;
			return Engine.frame > frame && (inner != null ? inner.done : Time.time >= until);
		}

		internal void Step() {
			done = !routine.MoveNext();
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			frame = Engine.frame;
			until = Time.time + (wait != null ? wait.seconds : 0);
		}
	}
}
