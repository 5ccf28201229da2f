using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of ../shared/jobs.md, and the rules they rest on, played frame by frame on the engine's stand-in.
public class JobTests {
	/// <summary>
	/// Spawn distances from the respawn point that cars are expected to take, in order; a wave of n
	/// cars uses the first n, so five cars get 5 to 90 and thirteen get all of them.
	/// </summary>
	static readonly float[] Distances = { 5, 30, 55, 70, 90, 110, 125, 140, 155, 170, 185, 200, 215 };

	/// <summary>
	/// xUnit builds a new instance for each test, so the reset runs before every one; the HUD rects
	/// below assume this 1024x768 screen, as Race.Load also sets.
	/// </summary>
	public JobTests() {
		Engine.Reset();
		Screen.width = 1024;
		Screen.height = 768;
	}

	static void Play(float seconds, float step = 0.02f) {
		// The count is rounded, so 0.3 s at 0.02 gives 15 frames rather than 14 from float error.
		for (int i = 0; i < Math.Round(seconds / step); i++) Engine.Frame(step);
	}

	static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	static string Logged(Action action) {
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(log);
		// Console.Out is put back even when the action throws, so later tests still print
		// normally.
		try { action(); } finally { Console.SetOut(console); }
		return log.ToString();
	}

	/// <summary>
	/// A lone car in the "plus" style with a Motorcycle object beside it, without building the race
	/// scene.
	/// </summary>
	static simplecarmotion Car() {
		new GameObject("Motorcycle");
		simplecarmotion car = new GameObject("Car").AddComponent<simplecarmotion>();
		car.style = "plus";
		return car;
	}

	static GameObject[] Trigger(string controller, string collider) {
		int before = Engine.objects.Count;
		// GameObject's constructor appends to Engine.objects, so everything past the old count is
		// what the trigger made, in creation order.
		Find<TrafficController>(controller).OnTriggerEnter(Find<Collider>(collider));
		return Engine.objects.Skip(before).ToArray();
	}

	[Fact]
	public void CameraCirclesTheBikeAndStaysWithoutTarget() {
		GameObject bike = new GameObject("Motorcycle");
		bike.transform.position = new Vector3(10, 2, 20);
		CarCamAround cam = new GameObject("Camera").AddComponent<CarCamAround>();
		cam.target = bike.transform;
		// Five frames of 0.1 s.
		Play(0.5f, 0.1f);
		// The orbit angle is expected to start at −45° and change by −30° a second, giving −60°
		// after 0.5 s; 5 units out, that puts the camera at x = 10 − 5·sin(−60°) ≈ 14.33 and z =
		// 20 − 5·cos(−60°) = 17.5.
		float angle = (-45 - 0.5f * 30) * MathF.PI / 180;
		Vector3 p = cam.transform.position, ground = new Vector3(10, 0, 20);
		Assert.Equal(10 - 5 * MathF.Sin(angle), p.x, 3);
		Assert.Equal(20 - 5 * MathF.Cos(angle), p.z, 3);
		// Height closes a fifth of the gap to 1.25 each frame: 1.25 × (1 − 0.8^5) ≈ 0.840 after
		// five frames.
		Assert.Equal(1.25f * (1 - MathF.Pow(0.8f, 5)), p.y, 3);
		// The camera should face the point on the ground under the bike (y = 0), compared per axis
		// within 1e-4.
		Vector3 look = cam.transform.rotation * Vector3.forward, toGround = (ground - p) / Vector3.Distance(ground, p);
		Assert.Equal(new[] { toGround.x, toGround.y, toGround.z }, new[] { look.x, look.y, look.z }, (a, b) => MathF.Abs(a - b) < 1e-4f);
		cam.target = null;
		Play(0.5f, 0.1f);
		// With no target the position must stay exactly where it was.
		Assert.Equal(p, cam.transform.position);
	}

	[Fact]
	public void WaypointArrowScrolls() {
		Renderer arrow = new GameObject("Arrow").AddComponent<Renderer>();
		arrow.gameObject.AddComponent<Nextwaypoint>();
		Play(2, 0.1f);
		Assert.Equal(0.5f, arrow.material.GetTextureOffset("_MainTex").y, 3);
	}

	[Fact]
	public void PickUpSpinsFromARandomTurn() {
		Rotate spin = new GameObject("Pick-up").AddComponent<Rotate>();
		spin.speed = new Vector3(0, 90, 0);
		Engine.Frame(0.1f);
		float first = spin.transform.eulerAngles.y;
		// The first 0.1 s at 90° a second adds 9°, so a random start of 0 to 90° gives 9 to 99°;
		// below 360, so eulerAngles does not wrap.
		Assert.InRange(first, 9, 99);
		Engine.Frame(0.1f);
		Assert.Equal(first + 9, spin.transform.eulerAngles.y, 2);
	}

	[Fact]
	public void RoadShaderScrollsAndFlips() {
		Renderer road = new GameObject("Road").AddComponent<Renderer>();
		SetScrollSpeed scroll = road.gameObject.AddComponent<SetScrollSpeed>();
		scroll.speed = 2;
		Play(1, 0.1f);
		// Two units a second for one second; flipping then takes one unit off over 0.5 s.
		Assert.Equal(2, road.material.GetFloat("_EnvTimer"), 3);
		scroll.flipDirection = true;
		Play(0.5f, 0.1f);
		Assert.Equal(1, road.material.GetFloat("_EnvTimer"), 3);
	}

	[Fact]
	public void Tcon1AloneSpawnsTheFirstFiveCars() {
		Race.Load();
		// Set to 7 to show that the first frame puts the round back to 1.
		PlayerPrefs.SetInt("round", 7);
		Engine.Frame(0.02f);
		Assert.Equal(1, PlayerPrefs.GetInt("round"));
		GameObject[] cars = Engine.objects.Where(o => o.name.EndsWith("(Clone)")).ToArray();
		Assert.Equal(5, cars.Length);
		for (int i = 0; i < 5; i++) {
			Assert.StartsWith("Car", cars[i].name);
			// Cars sit at x = ±4, and z counts back from the respawn point at 200: 195, 170, 145,
			// 130, 110.
			Assert.Equal(4, MathF.Abs(cars[i].transform.position.x));
			Assert.Equal(200 - Distances[i], cars[i].transform.position.z);
		}
	}

	[Fact]
	public void WavesFollowTheRoundAndTheControllersName() {
		Race.Load();
		Engine.Frame(0.02f);
		// Each wave: controller, collider, cars, then the axis and sign that the distances run along.
		var waves = new[] {
			("TCon2", "Body", 5, -1, 0), ("TCon1", "TCon3", 0, 0, 0), ("TCon3", "Body", 5, 0, 1),
			("TCon1", "Body", 9, 0, -1), ("TCon1", "Body", 13, 0, -1), ("TCon4", "Body", 7, 1, 0) };
		// The order matters, since the round carries from wave to wave and ends at 3; the wave
		// where TCon1 meets TCon3 instead of Body is expected to make no cars.
		foreach (var (controller, collider, count, xSign, zSign) in waves) {
			GameObject[] cars = Trigger(controller, collider);
			Assert.Equal(count, cars.Length);
			for (int i = 0; i < count; i++) {
				// Measured from the respawn point, so TCon2's first car is expected at x = −5,
				// with its z within 5 of 200.
				Vector3 p = cars[i].transform.position - new Vector3(0, 0, 200);
				Assert.Equal(Distances[i], xSign != 0 ? p.x * xSign : p.z * zSign);
				Assert.InRange(xSign != 0 ? p.z : p.x, -5, 5);
			}
		}
		Assert.Equal(3, PlayerPrefs.GetInt("round"));
	}

	[Fact]
	public void RandomGeneratorDrawsFourDistinctDistances() {
		TrafficController traffic = new GameObject("TCon1").AddComponent<TrafficController>();
		// Ten runs, as each draw is random.
		for (int run = 0; run < 10; run++) {
			string log = Logged(traffic.randomgenerator);
			float[] picks = Enumerable.Range(0, 4).Select(i => Convert.ToSingle(traffic.randomdistances[i])).ToArray();
			// The four picks are a shuffle of the first four distances, the fifth slot holds 1810,
			// and each pick is printed on its own line in pick order.
			Assert.Equal(Distances.Take(4), picks.OrderBy(d => d));
			Assert.Equal(1810, Convert.ToSingle(traffic.randomdistances[4]));
			Assert.Equal(string.Concat(picks.Select(d => d + Environment.NewLine)), log);
		}
	}

	[Fact]
	public void CarsSlowDownByRound() {
		simplecarmotion car = Car();
		// One 0.1 s frame per round; moves of 2, 2, 1.5, 1 and 1 mean 20, 20, 15, 10 and 10 units
		// a second.
		float[] moved = new[] { 1, 2, 3, 4, 5 }.Select(round => {
			PlayerPrefs.SetInt("round", round);
			float z = car.transform.position.z;
			Engine.Frame(0.1f);
			return MathF.Round(car.transform.position.z - z, 3);
		}).ToArray();
		Assert.Equal(new[] { 2f, 2f, 1.5f, 1f, 1f }, moved);
	}

	[Fact]
	public void OnlyAFenceRemovesACar() {
		simplecarmotion car = Car();
		car.OnCollisionEnter(new Collision { gameObject = new GameObject("Bike") { tag = "Player" } });
		// Destroy takes effect at the end of the frame, so the car is looked for only after a
		// frame.
		Engine.Frame(0.02f);
		Assert.NotNull(GameObject.Find("Car"));
		car.OnCollisionEnter(new Collision { gameObject = new GameObject("Fence") { tag = "fence" } });
		Engine.Frame(0.02f);
		Assert.Null(GameObject.Find("Car"));
	}

	[Fact]
	public void OvertakeLabelDriftsUpFadesThenTheCarGoes() {
		simplecarmotion car = Car();
		car.bikecrossed = 1;
		Engine.Frame(0.02f);
		// The label must be the car's only draw in that frame.
		Assert.Equal("Label 924,268,50,20 \"+10\" plus", GUI.draws.Single());
		Play(0.3f);
		// One fade, 0.01 and one pixel a frame from 0.1 s on, however many frames the label shows.
		Assert.Equal(160, car.y);
		Assert.Equal(0.9f, car.style.normal.textColor.a, 3);
		// Three more seconds are expected to be enough for the car to remove itself.
		Play(3);
		Assert.Null(GameObject.Find("Car"));
	}

	[Fact]
	public void HudIsLaidOutFor2048x1536AndScaled() {
		Race.Load();
		// Rects in GUI.draws come after GUI.matrix, so they are screen pixels, e.g. a top bar 1025
		// wide on the 1024 screen.
		Engine.Frame(0.02f);
		PlayerPrefs.SetInt("star", 2);
		Play(1.5f);
		// With no best lap saved, 600 s is stored, shown as "00:10:00"; time left is 5 − 1.52 s,
		// shown as "00:00:03".
		Assert.Equal(600, PlayerPrefs.GetFloat("besTTime"));
		Assert.Equal(new[] {
			"DrawTexture -1,-0.5,1025,105.5 \"\" TopBarTexture",
			"DrawTexture 188.5,13.5,41,26 \"\" StarTexture",
			"DrawTexture 227.5,13.5,41,26 \"\" StarTexture",
			"Label 405,22.5,50,50 \"00:00:01\" time2style",
			"Label 545.5,22.5,50,50 \"00:10:00\" time2style",
			"Label 772.5,15.5,50,50 \"LAP :\" Lapstyle2",
			"Label 3,18,50,50 \"SCORE\" scorestyle2",
			"Label 858.5,15.5,50,50 \"1\" Lapstyle",
			"Label 445,67.5,50,50 \"00:00:03\" Lapstyle2" }, GUI.draws);
	}

	[Fact]
	public void ClocksShowMinutesOfTenAndMore() {
		Race.Load();
		PlayerPrefs.SetFloat("besTTime", 725);
		Find<game>("Game").timeLeft = 605.5f;
		Engine.Frame(0.02f);
		// Clocks read minutes then seconds after "00:": 725 s gives 12:05, and 605.5 − 0.02 s
		// gives 10:05.
		Assert.Equal(new[] { "00:00:00", "00:12:05", "00:10:05" }, GUI.draws.Where(d => d.Contains("\"00:")).Select(d => d.Split('"')[1]));
	}

	[Fact]
	public void OutOfTimeEndsTheGameOnce() {
		Race.Load();
		PlayerPrefs.SetInt("Score", 120);
		PlayerPrefs.SetInt("HighScore", 300);
		// Five seconds of time run out within six; the failed score report must be printed just
		// once.
		Assert.Equal("report score not successful" + Environment.NewLine, Logged(() => Play(6)));
		Assert.Equal(1, PlayerPrefs.GetInt("Outoftime"));
		Assert.Contains("Label 340.5,135.5,337.5,100.5 \"\" outoftime", GUI.draws);
		Assert.Contains("Label 432,64,480,160 \"Game Over\" scorestyle", GUI.draws);
		Assert.Contains("Label 685,282,480,160 \"300\" scorestyle", GUI.draws);
		Assert.Contains("Label 685,389,480,160 \"120\" scorestyle", GUI.draws);
	}

	[Theory]
	[InlineData(1, true)]
	[InlineData(0, false)]
	public void CrashShowsGameOverAfterTwoSeconds(int sound, bool played) {
		Race.Load();
		Engine.Frame(0.02f);
		game g = Find<game>("Game");
		PlayerPrefs.SetInt("sound", sound);
		PlayerPrefs.SetInt("GameOvr", 1);
		// Nothing may be printed before two seconds, and the panel is not drawn yet.
		Assert.Equal("", Logged(() => Play(1.9f)));
		Assert.Equal(played, g.audio.isPlaying);
		Assert.DoesNotContain(GUI.draws, d => d.Contains("Game Over"));
		Assert.Equal("report score not successful" + Environment.NewLine, Logged(() => Play(0.2f)));
		Assert.True(g.crashed);
		Assert.Contains("Label 432,64,480,160 \"Game Over\" scorestyle", GUI.draws);
	}

	[Fact]
	public void LapClearSavesTheLapThenLoadsTheNextSceneAndWraps() {
		Race.Load();
		game g = Find<game>("Game");
		// Shorter delay so that the next level loads after about one second.
		g.timerDelay = 1;
		Play(1);
		PlayerPrefs.SetInt("lapclear", 1);
		Engine.Frame(0.02f);
		float lap = g.starttime;
		Assert.Contains(GUI.draws, d => d.EndsWith(" clear"));
		Assert.Equal(lap, PlayerPrefs.GetFloat("lastmaptime"));
		Play(0.9f);
		Assert.Equal(0, Application.loadedLevel);
		Play(0.2f);
		// Application.LoadLevel takes effect at the end of a frame, so level 1 appears only after
		// the delay has passed.
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(lap, PlayerPrefs.GetFloat("besTTime"));
		PlayerPrefs.SetInt("lapclear", 1);
		// Level 1's game is a new component built by the scene, and with two levels a clear there
		// wraps to level 0.
		Play(0.1f);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void TimeBonusAdds45Seconds() {
		Race.Load();
		Engine.Frame(0.02f);
		game g = Find<game>("Game");
		float left = g.timeLeft;
		PlayerPrefs.SetInt("addtime", 1);
		Engine.Frame(0.02f);
		// 45 s added, less the 0.02 s that this frame counts down.
		Assert.Equal(left + 45 - 0.02f, g.timeLeft, 3);
	}

	[Fact]
	public void LapRecordOnlyWhenStrictlyFasterAndTheLapClockRestarts() {
		Race.Load();
		game g = Find<game>("Game");
		Play(1);
		// A lap equal to the stored best is not a record, so the best stays at 600 s, shown as
		// "00:10:00", while the lap clock still restarts.
		PlayerPrefs.SetFloat("besTTime", g.starttime);
		PlayerPrefs.SetInt("addtime", 2);
		Engine.Frame(0.02f);
		Assert.Equal("00:10:00", g.gameTimedummy2);
		Assert.Equal(0, g.starttime);
		Play(0.5f);
		float lap = g.starttime, left = g.timeLeft;
		PlayerPrefs.SetInt("addtime", 2);
		Engine.Frame(0.02f);
		// A 0.5 s lap beats the stored 1 s lap, so it is saved; time is added as well.
		Assert.Equal(lap, PlayerPrefs.GetFloat("besTTime"));
		Assert.Equal(left + 45 - 0.02f, g.timeLeft, 3);
		Assert.Equal(0, g.starttime);
	}

	[Theory]
	[InlineData(0, "playagainbutton", 0, 1)]
	[InlineData(1, "playagainbutton", 1, 5)]
	[InlineData(0, "homebutton", 0, 5)]
	[InlineData(1, "homebutton", 0, 0)]
	public void GameOverButtonsReloadOrGoHome(int scene, string button, int loaded, int restart) {
		Race.Load();
		Application.LoadLevel(scene);
		// The level is rebuilt at the end of this frame, so Find gets the new scene's game.
		Engine.Frame(0.02f);
		game g = Find<game>("Game");
		g.timeLeft = 0;
		PlayerPrefs.SetInt("Restart", 5);
		PlayerPrefs.SetInt("sound", 1);
		// With no time left, this frame ends the game; the score report line it prints is captured
		// and dropped.
		Logged(() => Engine.Frame(0.02f));
		// The click goes to the centre of the button drawn in the last frame, and the next frame's
		// GUI.Button uses it up.
		Race.Click(button);
		Engine.Frame(0.02f);
		Assert.True(g.buttonclicksound.isPlaying);
		Assert.Equal(loaded, Application.loadedLevel);
		Assert.Equal(restart, PlayerPrefs.GetInt("Restart"));
		// Either button rebuilds the scene, so the old game component is gone.
		Assert.NotSame(g, Find<game>("Game"));
	}
}
