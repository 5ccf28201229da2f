// A plain stand-in for the Unity engine, so that the scripts run here: the host's side, which plays the
// scene frame by frame and sends each script its messages by name, as the engine does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public static List<GameObject> objects = new List<GameObject>();
		public static List<Action> scenes = new List<Action>();
		public static Vector2? click;
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<GameObject> doomed = new List<GameObject>();
		internal static HashSet<Component> started = new HashSet<Component>();
		internal static int frame, level = -1;

		public static void Reset() {
			objects.Clear(); scenes.Clear(); routines.Clear(); doomed.Clear(); started.Clear();
			PlayerPrefs.DeleteAll();
			Time.time = 0; frame = 0; level = -1; click = null; Application.loadedLevel = 0;
		}

		// Objects made during the frame get their messages from the next one on.
		public static void Frame(float deltaTime) {
			frame++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			List<Component> live = objects.Where(o => o.active).SelectMany(o => o.components).ToList();
			foreach (Component c in live.Where(c => started.Add(c)).ToList()) Send(c, "Start");
			Send(live, "FixedUpdate");
			Send(live, "Update");
			foreach (Coroutine r in routines.ToList()) if (r.owner && !r.done && r.Due()) r.Step();
			Send(live, "LateUpdate");
			GUI.draws.Clear();
			Send(live, "OnGUI");
			doomed.ForEach(Remove);
			doomed.Clear();
			routines.RemoveAll(r => r.done || !r.owner);
			if (level < 0) return;
			objects.ToList().ForEach(Remove);
			routines.Clear();
			Application.loadedLevel = level;
			level = -1;
			scenes[Application.loadedLevel]();
		}

		static void Remove(GameObject o) {
			o.destroyed = true;
			o.components.ForEach(c => c.destroyed = true);
			objects.Remove(o);
		}

		static void Send(List<Component> live, string message) {
			foreach (Component c in live) if (c.gameObject.active && !c.destroyed) Send(c, message);
		}

		internal static void Send(Component c, string message) {
			MethodInfo m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			if (m != null) m.Invoke(c, null);
		}
	}
}
