// A plain stand-in for the Unity engine, so that the scripts run here: its time, randomness, prefs, log, screen and levels.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime, time;
	}

	public static class Random {
		static System.Random random = new System.Random();

		// From min up to but not max; the bounds swap when min is above max.
		public static int Range(int min, int max) { return min > max ? Range(max, min) : min == max ? min : random.Next(min, max); }
		public static float Range(float min, float max) { return min + (max - min) * (float)random.NextDouble(); }
	}

	// Kept in memory for the run.
	public static class PlayerPrefs {
		static Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt(string key) { object v; return prefs.TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static float GetFloat(string key) { object v; return prefs.TryGetValue(key, out v) && v is float ? (float)v : 0; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteAll() { prefs.Clear(); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Screen {
		public static int width, height;
	}

	public static class Application {
		public static int loadedLevel;
		public static int levelCount { get { return Engine.scenes.Count; } }

		// The level is built at the end of the frame.
		public static void LoadLevel(int index) { Engine.level = index; }
	}

	// The leaderboard is a sign-in service: no player is signed in here, so every report fails.
	public static class Social {
		public static void ReportScore(long score, string board, Action<bool> callback) { callback(false); }
	}
}
