using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

// Does the engine's part for the race level: builds its scene with the game's scripts and plays it.
public static class Race {

	// The race scene, as the level holds it; missing art is blank.
	public static void Build() {
		GameObject bike = new GameObject("Motorcycle");
		new GameObject("Body").AddComponent<Collider>();
		new GameObject("Camera").AddComponent<CarCamAround>().target = bike.transform;
		GameObject respawn = new GameObject("Respawn");
		respawn.transform.position = new Vector3(0, 0, 200);
		GameObject[] cars = new GameObject[4];
		for (int i = 0; i < cars.Length; i++) {
			cars[i] = new GameObject("Car" + (i + 1));
			cars[i].AddComponent<Collider>();
			cars[i].AddComponent<simplecarmotion>().style = "plus";
			cars[i].SetActive(false);
		}
		for (int i = 1; i <= 4; i++) {
			GameObject con = new GameObject("TCon" + i);
			con.AddComponent<Collider>();
			TrafficController traffic = con.AddComponent<TrafficController>();
			traffic.cars = cars;
			traffic.Respawnpositions = new GameObject[] { respawn };
		}
		GameObject arrow = new GameObject("Waypoint arrow");
		arrow.AddComponent<Renderer>();
		arrow.AddComponent<Nextwaypoint>();
		GameObject road = new GameObject("Road");
		road.AddComponent<Renderer>();
		road.AddComponent<SetScrollSpeed>().speed = 1;
		new GameObject("Pick-up").AddComponent<Rotate>().speed = new Vector3(0, 90, 0);
		GameObject manager = new GameObject("Game");
		game g = manager.AddComponent<game>();
		g.buttonclicksound = manager.AddComponent<AudioSource>();
		g.skin = new GUISkin();
		g.timeLeft = 5;
		foreach (FieldInfo f in typeof(game).GetFields())
			if (f.FieldType == typeof(GUIStyle)) f.SetValue(g, (GUIStyle)f.Name);
			else if (f.FieldType == typeof(Texture2D)) f.SetValue(g, new Texture2D { name = f.Name });
	}

	// The race scene stands at two level indices, so that a lap clear can load the next and wrap to the first.
	public static void Load() {
		Screen.width = 1024;
		Screen.height = 768;
		Engine.scenes.Add(Build);
		Engine.scenes.Add(Build);
		Build();
	}

	// The host's click in the middle of a button that the GUI drew.
	public static void Click(string button) {
		float[] r = GUI.draws.First(d => d.EndsWith(button)).Split(' ')[1].Split(',').Select(float.Parse).ToArray();
		Engine.click = new Vector2(r[0] + r[2] / 2, r[1] + r[3] / 2);
	}

	public static void Main() {
		Load();
		for (int frame = 1; !GameObject.Find("Game").GetComponent<game>().gameover; frame++) {
			Engine.Frame(0.02f);
			if (frame % 50 == 0)
				Console.WriteLine("{0} s: time left {1}, lap clock {2}, cars {3}, camera at {4}", frame / 50, Drawn("Lapstyle2"), Drawn("time2style"),
					Engine.objects.Count(o => o.name.EndsWith("(Clone)")), GameObject.Find("Camera").transform.position);
			if (frame == 50) {
				Console.WriteLine("The bike's Body enters TCon2's trigger.");
				GameObject.Find("TCon2").GetComponent<TrafficController>().OnTriggerEnter(GameObject.Find("Body").GetComponent<Collider>());
			}
		}
		Console.WriteLine("Game over; the panel draws:");
		GUI.draws.ForEach(Console.WriteLine);
		Click("playagainbutton");
		Console.WriteLine("Click Play again at ({0}, {1}).", Engine.click.Value.x, Engine.click.Value.y);
		Engine.Frame(0.02f);
		Engine.Frame(0.02f);
		Console.WriteLine("Scene {0} built again: {1} objects, time left {2}, Restart {3}.", Application.loadedLevel, Engine.objects.Count, Drawn("Lapstyle2"), PlayerPrefs.GetInt("Restart"));
	}

	// The first clock that the HUD drew in a style.
	static string Drawn(string style) { return GUI.draws.First(d => d.EndsWith(" " + style) && d.Contains("\"00:")).Split('"')[1]; }
}
