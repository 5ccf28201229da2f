/*
 * Runs the level countdown, the lap clock, the best-time record and the end-of-game screen. Other
 * scripts signal it through the PlayerPrefs flags GameOvr, lapclear and addtime. FixedUpdate reads
 * and clears these flags, turning them into the crash coroutine, a lap clear, or extra time.
 * Update counts timeLeft down and starttime up while runTimer is set. When the countdown reaches
 * zero or a crash finishes, the clock stops and gameover is set. OnGUI draws the top bar during
 * play and the game-over panel afterwards, laid out at 2048x1536 and scaled to the screen.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class game : MonoBehaviour {
	
	/// <summary>
	/// These two flags pick the action taken once the setTimer delay has passed; only nextLevel
	/// leads to a scene load.
	/// </summary>
	private 	bool restartLevel = false;
	private 	bool nextLevel = false;
	private 	bool setTimer;
	public		bool reSetGameTimer;
	private 	float timer;
	public 	float timerDelay = 0;
	private 	bool runTimer = true;
	/// <summary>
	/// timeLeft counts down toward OutOfTime, while starttime counts up as the lap time that gets
	/// compared with the stored best.
	/// </summary>
	public		float 	timeLeft;
	public		float starttime;
	public		float dummytimeLeft;
	public float lastgameTimedummy3;
	private 	int min;
	private 	int sec;
	private 	int starttimemin;
	private 	int starttimesec;
	private		int besttimemin;
	private		int besttimesec;
	private		int lastmaptimemin;
	private		int lastmaptimesec;
	public GUISkin skin;
	private bool outOfTime = false;
	public bool crashed;
	private bool cargoLost;
	private GameObject trailerObject;
	private GameObject carObject; 
	[HideInInspector] 
	public bool carParked; 
	[HideInInspector] 
	public bool trailerParked;
	[HideInInspector]
	public bool connected;
	private	bool 	help;
	public bool gameover = false;
	public AudioSource buttonclicksound;
	public bool showads = false;
	public string gameTimedummy2;
	public string gameTimedummy3;
	/// <summary>
	/// Reference resolution in which every OnGUI rectangle is written; OnGUI rescales it to the
	/// real screen.
	/// </summary>
	public float originalWid = 2048f;
	public float originalHeig = 1536f; 
	public GUIStyle pausebutton;
	public GUIStyle playagainbutton;
	public GUIStyle homebutton;
	public GUIStyle moregamesbutton;
	public GUIStyle timestyle;
	public GUIStyle Lapstyle;
	public GUIStyle Lapstyle2;
	public GUIStyle Camstyle;
	public bool ispaused ;
	public int x1;
	public int y1;
	public int x2;
	public int y2;
	public int x3;
	public int y3;
	public GUIStyle scorestyle;
	public GUIStyle gamecenterbutton;
	public Texture2D StarTexture;
	public Texture2D TopBarTexture;
	public Texture2D darkTex;
	public GUIStyle time2style;
	public GUIStyle scorestyle2;
	private Vector3 scale;

/// <summary>
/// PlayerPrefs outlive a scene, so the signal flags are reset here, before any script's Start can
/// act on values left over from an earlier run.
/// </summary>
public void Awake(){
		PlayerPrefs.SetInt ("addtime", 0);
		PlayerPrefs.SetInt("GameOvr", 0); 
		PlayerPrefs.SetInt("lapclear", 0); 
		PlayerPrefs.SetInt("Outoftime", 0); 
	}

public void Start () {
		ispaused = false;
		gameover = false;
		showads = false;
		
		reSetGameTimer=false;
		PlayerPrefs.SetInt("star",0);
		PlayerPrefs.SetInt("logGamePlay", 1);
		// The best time is stored in seconds; for example 125.7 becomes 2 min 5 s and is shown as
		// 00:02:05. With no stored value, 600 s is saved instead, matching the 00:10:00 text.
		if (PlayerPrefs.HasKey("besTTime"))
		{
			dummytimeLeft=PlayerPrefs.GetFloat( "besTTime");
			besttimemin=(int)(dummytimeLeft/60);
			besttimesec=(int) (dummytimeLeft%60);
			gameTimedummy2=BestFormatTime();
			
			
		}
		else{ 
			gameTimedummy2="00:10:00";
			PlayerPrefs.SetFloat( "besTTime",600);
		}
		
	}
	

public void Update () {
		if(!ispaused) {
			//timer
			min = (int)(timeLeft/60);
			sec = (int)(timeLeft%60);
			starttimemin=(int)(starttime/60);
			starttimesec=(int)(starttime%60);
			if (runTimer)
			{
				// At zero the countdown is clamped and OutOfTime runs. OutOfTime clears runTimer,
				// so the call happens once per expiry.
				if (timeLeft>0)
					timeLeft -= 1 * Time.deltaTime;
				else
				{
					timeLeft = 0f;
					
					OutOfTime();
				}
			}
			if (runTimer)
			{
				starttime += 1 * Time.deltaTime;
			}
			
			//Switch scenes when time is up
			if (setTimer)
			{
				// After a win or a loss, timer counts up to timerDelay, then resets; with
				// nextLevel set, the following scene is loaded at that point.
				if (timer<timerDelay)
					timer+=1 * Time.deltaTime;
				else
				{	
					timer=0;
					if (restartLevel)
					{
					}
					else if (nextLevel)
					{
						LoadNewLevel();
						
					}
				}
			}
			// Zeroing waits for the frame after a request, so code that sets reSetGameTimer can
			// still read the finished lap's starttime first.
			if(reSetGameTimer){
				
				starttime=0;
				reSetGameTimer=false;
				
			}
		
		// carParked is cleared as it is acted on, so a lap clear runs NextLevel once.
		if(carParked==true){
			carParked=false;
			NextLevel();
			
		}
		
		}
	}

/// <summary>
/// showads makes the score report and the logGameOver flag happen only once, even if several end
/// paths run. Random.Range(0,2) returns 0 or 1, so ads are flagged half the time.
/// </summary>
public void OutOfTime()
	{
		if (!showads) {
			reportScore();
			PlayerPrefs.SetInt ("logGameOver", 1);

						if (UnityEngine.Random.Range (0, 2) == 0)
								PlayerPrefs.SetInt ("showAds", 1);
						showads = true;
				}
		outOfTime = true;
		setTimer = true;
		restartLevel = true;
		runTimer = false;
		gameover = true;
		PlayerPrefs.SetInt("Outoftime", 1);
		reSetGameTimer=true;
	}

/// <summary>
/// Returns at once if the crash is already handled. Otherwise it plays the crash sound when the
/// sound pref is 1, waits two seconds, then ends the game the way OutOfTime does but with crashed
/// set.
/// </summary>
public IEnumerator Crashed()
	{
		if (crashed) yield break;
		if (PlayerPrefs.GetInt ("sound") == 1)
						audio.Play ();
				yield return new WaitForSeconds (2);
		if (!showads) {
			reportScore();
			PlayerPrefs.SetInt ("logGameOver", 1);
						if (UnityEngine.Random.Range (0, 2) == 0)
								PlayerPrefs.SetInt ("showAds", 1);
						showads = true;
				}
		crashed = true;
		setTimer = true;
		reSetGameTimer = true;
		restartLevel = true;
		runTimer = false;
		gameover = true;
	}

public void NextLevel()
	{
		// Times are saved before reSetGameTimer is set, because the next Update zeroes starttime.
		savelastmaptime();
		savebesTTime();
		nextLevel = true;
		setTimer = true;
		reSetGameTimer = true;
		runTimer = false;
		if (!showads) {
						PlayerPrefs.SetInt ("showAds", 1);
						showads = true;
				}
	}

/// <summary>
/// Each flag is set back to 0 as soon as it is seen, so every signal is handled once. addtime 1
/// adds 45 seconds. addtime 2 also records a possible best time and restarts the lap clock; it
/// cannot fire in the same step as 1, because that branch has already cleared the flag.
/// </summary>
public void FixedUpdate() {
		if (PlayerPrefs.GetInt ("GameOvr") == 1) {
						PlayerPrefs.SetInt ("GameOvr", 0);
			StartCoroutine(Crashed ());
				}
		if (PlayerPrefs.GetInt ("lapclear") == 1) {
			PlayerPrefs.SetInt("lapclear", 0); 
			carParked=true;
				}
		if (PlayerPrefs.GetInt ("addtime") == 1) {
						PlayerPrefs.SetInt("addtime", 0);
						timeLeft += 45;
				}
		if (PlayerPrefs.GetInt ("addtime") == 2) {
						PlayerPrefs.SetInt("addtime", 0);
						savebesTTime();
						timeLeft += 45;
			reSetGameTimer=true;
				}
	}

public void LoadNewLevel()
	{
		// Scenes are indexed from 0 to levelCount-1, and after the last one play wraps to scene 0;
		// with four scenes, scene 2 loads 3 and scene 3 loads 0.
		int levelCount = Application.levelCount;
		int currentLevel = Application.loadedLevel;
		levelCount-=1;
		if (currentLevel < levelCount)
			Application.LoadLevel(currentLevel+1);
		else
			Application.LoadLevel (0);
	}

public void OnGUI()
	{
		// On a 1024x768 screen the scale is 0.5 on both axes, so a rectangle 2048 units wide fills
		// the width.
		scale.x = Screen.width / originalWid; // calculate hor scale
		scale.y = Screen.height / originalHeig; // this in vert scale
		scale.z = 1;
		
		
		// Set the GUI matrix so that GUI will be scaled in all calls below only.
		var svMat = GUI.matrix; // save current matrix
		// substitute matrix - only scale is altered from standard
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
		

		GUI.skin = skin;
		string s = FormatTime();
		string s3=StartFormatTime();

		if (!gameover) {
			GUI.DrawTexture(new Rect(originalWid-2050,originalHeig-1537,2050,211),TopBarTexture);
		
		//time and score
		if(PlayerPrefs.GetInt("star")==1)
			GUI.DrawTexture(new Rect(originalWid-1671,originalHeig-1509,82,52),StarTexture);
		else if(PlayerPrefs.GetInt("star")==2){GUI.DrawTexture(new Rect(originalWid-1671,originalHeig-1509,82,52),StarTexture);
			GUI.DrawTexture(new Rect(originalWid-1593,originalHeig-1509,82,52),StarTexture);
			
		}
		else if(PlayerPrefs.GetInt("star")==3){
			GUI.DrawTexture(new Rect(originalWid-1671,originalHeig-1509,82,52),StarTexture);
			GUI.DrawTexture(new Rect(originalWid-1593,originalHeig-1509,82,52),StarTexture);
			GUI.DrawTexture(new Rect(originalWid-1515,originalHeig-1509,82,52),StarTexture);
		}
		GUI.Label(new Rect(originalWid-1238,originalHeig-1491,100,100), s3,time2style);
		
		GUI.Label(new Rect(originalWid-957,originalHeig-1491,100,100), gameTimedummy2,time2style);
		GUI.Label(new Rect(originalWid-503,originalHeig-1505,100,100), "LAP :",Lapstyle2);
		
		GUI.Label(new Rect(originalWid-2042,originalHeig-1500,100,100), "SCORE",scorestyle2);
		
		
		GUI.Label(new Rect(originalWid-331,originalHeig-1505,100,100), "1",Lapstyle);
	
		}

		if(!gameover)
			GUI.Label(new Rect(originalWid-1158,originalHeig-1401,100,100), s,Lapstyle2);
		else if(outOfTime==true)
			GUI.Label(new Rect(originalWid-1367,originalHeig-1265,675,201), string.Empty, "outoftime");
		if(nextLevel)
			GUI.Label(new Rect(originalWid-1287,originalHeig-1211,538,142), string.Empty,"clear");
		
		
		// Any end state dims the whole screen and shows the stored high score and score, with
		// buttons to replay this scene or to go to scene 0.
		if(crashed||cargoLost||outOfTime){
			GUI.DrawTexture(new Rect(0,0,originalWid,originalHeig),darkTex);
			GUI.Label(new Rect(originalWid-1184,originalHeig-1408,960,320),"Game Over",scorestyle);

			GUI.Label(new Rect(originalWid-1592,originalHeig-982,960,320),"Highscore :",scorestyle);
			GUI.Label(new Rect(originalWid-1600,originalHeig-758,960,320),"Score :",scorestyle);
			
			GUI.Label(new Rect(originalWid-678,originalHeig-972,960,320),PlayerPrefs.GetInt("HighScore").ToString(),scorestyle);
			GUI.Label(new Rect(originalWid-678,originalHeig-758,960,320),PlayerPrefs.GetInt("Score").ToString(),scorestyle);
			if(GUI.Button (new Rect(originalWid-870,originalHeig-400,640,224),string.Empty,playagainbutton)) {
				
				if (PlayerPrefs.GetInt("sound")==1)
					buttonclicksound.Play();
				
				// Restart is set to 1 when scene 0 is replayed; the home button sets it to 0 only
				// when leaving some other scene.
				if(Application.loadedLevel==0)
					PlayerPrefs.SetInt("Restart", 1);
				Application.LoadLevel(Application.loadedLevel);
			}
			
			
			if(GUI.Button (new Rect(originalWid-1944,originalHeig-256,288,224), string.Empty,homebutton)) {
				if (PlayerPrefs.GetInt("sound")==1)
					buttonclicksound.Play();
				
				if(Application.loadedLevel!=0)
					PlayerPrefs.SetInt("Restart", 0);
				Application.LoadLevel(0);
			}
			
			
		}
		GUI.matrix = svMat; // restore matrix
		}

/// <summary>
/// Builds 00:MM:SS by padding minutes and seconds below 10 with a zero, so 3 min 7 s gives
/// 00:03:07; 100 minutes or more prints every digit. FormatTime, BestFormatTime and
/// LastMapFormatTime do the same with their own fields.
/// </summary>
public string StartFormatTime()
	{
		string bob=null;
		if(starttimemin<10)
			bob ="00:0" + starttimemin.ToString() + ":" ;
		else
			bob ="00:" + starttimemin.ToString() + ":" ;
		if(starttimesec<10)
			bob+= "0" +starttimesec.ToString();
		else
			bob+= starttimesec.ToString();
		return(bob);
	}

public string FormatTime()
	{
		string bob=null;
		if(min<10)
			bob ="00:0" + min.ToString() + ":" ;
		else
			bob ="00:" + min.ToString() + ":" ;
		if(sec<10)
			bob+= "0" +sec.ToString();
		else
			bob+= sec.ToString();
		return(bob);
	}
public string BestFormatTime()
	{
		string bob=null;
		if(besttimemin<10)
			bob ="00:0" + besttimemin.ToString() + ":" ;
		else
			bob ="00:" + besttimemin.ToString() + ":" ;
		if(besttimesec<10)
			bob+= "0" +besttimesec.ToString();
		else
			bob+= besttimesec.ToString();
		
		return(bob);
		
	}
public string LastMapFormatTime()
	{
		string bob=null;
		if(lastmaptimemin<10)
			bob ="00:0" + lastmaptimemin.ToString() + ":" ;
		else
			bob ="00:" + lastmaptimemin.ToString() + ":" ;
		if(lastmaptimesec<10)
			bob+= "0" +lastmaptimesec.ToString();
		else
			bob+= lastmaptimesec.ToString();
		
		return(bob);
		
	}
/// <summary>
/// A new best is stored only when starttime is strictly lower, and the best-time text on screen is
/// refreshed from it.
/// </summary>
public void savebesTTime()
	{
		float besttime = PlayerPrefs.GetFloat( "besTTime");
		if(starttime<besttime)
		{
			PlayerPrefs.SetFloat("besTTime" ,starttime);
			besttimemin=(int)(starttime/60);
			besttimesec=(int) (starttime%60);
			gameTimedummy2=BestFormatTime();
		}
	}
	
/// <summary>
/// Keeps the finished lap's time as a number and as text, and stores it under lastmaptime.
/// </summary>
public void savelastmaptime()
	{
		lastgameTimedummy3=starttime;
		lastmaptimemin=(int)(lastgameTimedummy3/60);
		lastmaptimesec=(int) (lastgameTimedummy3%60);
		gameTimedummy3=LastMapFormatTime();
		PlayerPrefs.SetFloat("lastmaptime", lastgameTimedummy3);
	}
	
public	void reportScore() 
	{
		// Sends the stored score to the leaderboard with id score; the callback only logs whether
		// the report succeeded.
		Social.ReportScore(PlayerPrefs.GetInt("Score"), "score", Reportscorecallback);
	}
	
public	void Reportscorecallback(bool success) 
	{
		
		if (success)
			Debug.Log("report score successfully");
		else
			Debug.Log("report score not successful");
		
	}






}
