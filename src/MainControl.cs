/*
 * Runs one level: it holds the static START, PAUSE, END and FAIL flags that gate the timer and
 * choose which OnGUI dialog is drawn. Start freezes time behind an intro dialog, and Update
 * advances a scaled race clock only while no flag is set. Finished saves progress and best times
 * to PlayerPrefs and may show an interstitial ad. The end buttons that load another scene through
 * the "levelload" scene stay inert while disableEndBtns has been called and enableEndBtns has not.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MainControl : MonoBehaviour {

	public int level;
	public string levelType;
	public Car carScript;
	public Texture messageBoard;
	public Texture timeBoard;
	public Texture boostBtn;
	public Texture playBtn;
	public Texture closeBtn;
	public Texture replayBtn;
	public Texture nextBtn;
	public Texture resetBtn;
	public float gameTime;
	/// <summary>
	/// minutes, seconds and secondsDisp are derived from gameTime each Update and only feed the HUD
	/// label.
	/// </summary>
	private int minutes;
	private float seconds;
	private string secondsDisp;
	[System.NonSerialized]
	public static bool START;
	[System.NonSerialized]
	public static bool PAUSE;
	[System.NonSerialized]
	public static bool END;
	[System.NonSerialized]
	public static bool FAIL;
	[System.NonSerialized]
	public static bool GGIVEUP;

	public GUIStyle msgBgStyle;
	public GUIStyle msgBtnStyle;
	public GUIStyle hudTime;
	public GUIStyle timeBoardSt;
	public GUIStyle textStyle;
	public string endMsg;
	public int rpCount;
	public leadboltControl leadboltScript;
	/// <summary>
	/// Set by disableEndBtns and cleared by enableEndBtns; while true, the end-of-stage buttons
	/// ignore clicks.
	/// </summary>
	private bool leadboltAdLoaded;
	
	public void OnEnable () {
	}


	public void OnDisable () {
	}
	 
	public void Awake() {
	// Runs in Awake so the reference exists before Finished or any OnGUI click uses it; a missing
	// "DATA" object makes this throw.
	leadboltScript = GameObject.Find("DATA").GetComponent<leadboltControl>();
	}

	public void Start () {
		START = true;
		PAUSE = false;
		END = false;
		FAIL = false;
		GGIVEUP = false;
		
		// A timeScale of 0 holds the scene still behind the intro dialog until its play button
		// sets 0.8.
		Time.timeScale = 0;
		
		gameTime = 0;
		minutes = 0;
		secondsDisp = "00.0";
		endMsg = "Stage complete, good job";
		rpCount = 0;
		
		textStyle.fontSize = Screen.width/40;
		hudTime.fontSize = Screen.width/50;
		
		// rpCount ends up equal to the number of objects tagged "resetPoint"; the loop variable
		// itself is not used.
		foreach(GameObject rp in GameObject.FindGameObjectsWithTag("resetPoint"))
		{
		rpCount++;
		}
		
		DirectTapPluginAndroid.Icon.Dismiss (); 
		// The icon is dismissed at once and then every 3 seconds after a 3-second delay, for as
		// long as this component lives.
		InvokeRepeating("dismissIcon",3.0f, 3.0f);
		
		
	}

	public void Update () {
		
		// Escape always pauses, even during the intro or end dialogs; the pause dialog itself only
		// shows when neither START nor END is set.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
		PAUSE = true;
		Time.timeScale = 0;
		carScript.audioPause();
		}
		
		if(!PAUSE && !END && !START && !FAIL)
		{
		// The clock runs 1.2 times faster than scaled game time, and since play runs at timeScale
		// 0.8 the displayed time tracks real time at about 0.96.
		gameTime = gameTime + Time.deltaTime * 1.2f;
		
		minutes = (int)(gameTime/60);
		seconds = gameTime%60;
		
		
		// Rounding to tenths can lift 59.96 to 60, so the next line carries that into the minutes
		// to avoid showing "1:60".
		seconds = Mathf.Round(seconds*10)/10;
		if(seconds == 60) { minutes++; seconds = 0; }
		secondsDisp = seconds.ToString();
		
		// Pads single-digit seconds and whole values: for gameTime 65.0, seconds is 5, "5" becomes
		// "05" and then "05.0", shown as "1:05.0".
		if(seconds >= 10) {}
		else
		secondsDisp = "0"+secondsDisp;
		
		if(seconds%1 == 0) secondsDisp = secondsDisp + ".0";
		}
	}
	
	public void  Finished() {
		// On a first clear past the stored highest level, lastLvl and lvlTime are written; on a
		// replay, lvlTime only improves.
		if(PlayerPrefs.GetInt("lastLvl")<level)
		{
		PlayerPrefs.SetInt("lastLvl",level);
		PlayerPrefs.SetFloat("lvlTime"+level.ToString(),gameTime);
		}
		else
		{
		if( gameTime<PlayerPrefs.GetFloat("lvlTime"+level.ToString()) )
		PlayerPrefs.SetFloat("lvlTime"+level.ToString(),gameTime);
		}
		
		// An unset key reads as 0, so the first finish of a level always counts as a new record;
		// after that only a lower gameTime replaces it.
		if(PlayerPrefs.GetFloat("timeL"+level.ToString())==0)
		{
		PlayerPrefs.SetFloat("timeL"+level.ToString(),gameTime);
		endMsg = "New stage record";
		}
		else
		{
			if(PlayerPrefs.GetFloat("timeL"+level.ToString())>gameTime )
			{
			PlayerPrefs.SetFloat("timeL"+level.ToString(),gameTime);
		    endMsg = "New stage record";			
			}
		
		}
		
		leadboltScript.ach1 = leadboltScript.ach1 + 3;
		PlayerPrefs.SetInt("ach1", leadboltScript.ach1);
		
		// Range(1,11) yields 1 to 10, so an ad is tried 30 percent of the time; then Range(1,3)
		// yields 1 or 2, splitting it evenly between the two interstitial branches.
		if( UnityEngine.Random.Range(1,11)>7 )
			{
			if( UnityEngine.Random.Range(1,3)>1 )
			leadboltScript.showInterstitial();
			else
				   if(AppLovin.HasPreloadedInterstitial())
				   AppLovin.ShowInterstitial();
				   else
				   		new DirectTapPluginAndroid.FullScreen().SetNoWait(false).Show (); 
			} 
	}
	
	
		public IEnumerator gumblerFinished()
	{
	// A gameTime of 999 or more gives 2001; otherwise score is 12000 minus tenths of seconds, for
	// example 50.5 becomes 12000 − 505 = 11495.
	int score = 0;
	float t = gameTime;
	
	if(t>=999)
	{
	score = 2001;
	}
	else
	{
	t = t*10;
	score = (int)(12000 - t);
	}
	yield return new WaitForSeconds(2);
	
	}
	
    public IEnumerator gumblerGiveUp()
	{
	yield return new WaitForSeconds(2);
	
	}
	
	public void OnGUI () {
		
		// The button is the first operand, so it is drawn every frame even when the flags or a
		// crashed car make the click do nothing.
		if(GUI.Button(new Rect(40,45, Screen.width/15, Screen.width/15), resetBtn, msgBtnStyle) && !PAUSE && !END && !START && !FAIL && !carScript.isCrashed) 
		{
		carScript.resetCar();
		}
		
		// The top-right close button only exists when DATA.flagGumb is set; clicking it sets
		// GGIVEUP, which draws the "Opening Gumbler..." box below.
		if(DATA.flagGumb)
		if(GUI.Button(new Rect(Screen.width-Screen.width/15-40,45, Screen.width/15, Screen.width/15), closeBtn, msgBtnStyle)) 
		{
		StartCoroutine(gumblerGiveUp());
		GGIVEUP = true;
		}
		
		// Free levels draw no timer; others stack the board texture and the minutes:seconds label
		// in the top band of the screen.
		if(levelType!="free")
		{
		
		GUILayout.BeginArea(new Rect(0,0,Screen.width,Screen.height/12));
			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Box(timeBoard,timeBoardSt,GUILayout.Width(Screen.width/6));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
		GUILayout.EndArea();
		
		GUILayout.BeginArea(new Rect(0,0,Screen.width,Screen.height/16));
			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(minutes+":"+secondsDisp,hudTime);
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
		GUILayout.EndArea();
		}
		
		if(START)
		{
		GUILayout.BeginArea(new Rect(Screen.width/2-Screen.width/4.4f,Screen.height/6,Screen.width/2.2f,Screen.width/3),msgBgStyle);
		
		GUILayout.FlexibleSpace();
		
		if(levelType=="soccer") GUILayout.Box("Push the ball through the obstacle course to finish",textStyle);
		else if(levelType=="free")GUILayout.Box("Have fun",textStyle);
		else GUILayout.Box("Complete the obstacle course as quick as you can",textStyle);
		
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		
		GUILayout.Space(20);
		
		if(DATA.flagGumb)
		GUILayout.FlexibleSpace();
		
		// Both branches start play in the same way, setting timeScale to 0.8 and clearing START so
		// Update begins counting.
		if(GUILayout.Button(playBtn, msgBtnStyle, GUILayout.Width(Screen.width/12), GUILayout.Height(Screen.width/12) ))  
		{
		if(DATA.flagGumb)
		{
		Time.timeScale = 0.8f;
		START = false;
		carScript.audioUnPause();
		StartCoroutine(carScript.audioUnPause2());
		}
		else
		{
		Time.timeScale = 0.8f;
		START = false;
		carScript.audioUnPause();
		StartCoroutine(carScript.audioUnPause2());
		}
		}
		
		
		GUILayout.FlexibleSpace();
		if(!DATA.flagGumb)
		if(GUILayout.Button(closeBtn,msgBtnStyle, GUILayout.Width(Screen.width/12), GUILayout.Height(Screen.width/12)))  
		{
		DATA.levelToLoad = "menu";
		Application.LoadLevel("levelload");
		}
		
		GUILayout.Space(20);
		GUILayout.EndHorizontal();
		GUILayout.Space(20);
		GUILayout.EndArea();
		}
		
		if(PAUSE && !START && !END)
		{
		GUILayout.BeginArea(new Rect(Screen.width/2-Screen.width/4.4f,Screen.height/6,Screen.width/2.2f,Screen.width/3),msgBgStyle);
		GUILayout.FlexibleSpace();
		GUILayout.Box("Game paused",textStyle);
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		
		GUILayout.Space(20);
		
		
		// Resuming restores timeScale 0.8 but leaves START and END as they are.
		if(GUILayout.Button(playBtn, msgBtnStyle, GUILayout.Width(Screen.width/12), GUILayout.Height(Screen.width/12) ))  
		{
		Time.timeScale = 0.8f;
		PAUSE = false;
		carScript.audioUnPause();
		}
		
		GUILayout.FlexibleSpace();
		if(GUILayout.Button(closeBtn,msgBtnStyle,GUILayout.Width(Screen.width/12), GUILayout.Height(Screen.width/12)))  
		{
		if(!DATA.flagGumb)
		{
		DATA.levelToLoad = "menu";
		Application.LoadLevel("levelload");
		}
		}
		
		GUILayout.Space(20);
		GUILayout.EndHorizontal();
		GUILayout.Space(20);
		GUILayout.EndArea();
		}
		
		// With DATA.flagGumb set, no buttons are shown at the end; only a text box is drawn.
		if(END && !DATA.flagGumb)
		{
		GUILayout.BeginArea(new Rect(Screen.width/2-Screen.width/4.4f,Screen.height/6,Screen.width/2.2f,Screen.width/3),msgBgStyle);
		GUILayout.FlexibleSpace();
		GUILayout.Box(endMsg,textStyle);
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		
		GUILayout.Space(20);
		
		
		if(GUILayout.Button(replayBtn, msgBtnStyle, GUILayout.Width(Screen.width/12), GUILayout.Height(Screen.width/12) ) && !leadboltAdLoaded){DATA.levelToLoad = "level"+level.ToString(); Application.LoadLevel("levelload");}
		GUILayout.FlexibleSpace();
		// The next button is only drawn for levels below 15, since the level check is evaluated
		// before the button call.
		if(level<15 && GUILayout.Button(nextBtn, msgBtnStyle, GUILayout.Width(Screen.width/12), GUILayout.Height(Screen.width/12) ) && !leadboltAdLoaded){DATA.levelToLoad = "level"+(level+1).ToString(); Application.LoadLevel("levelload");}
		GUILayout.FlexibleSpace();
		
		if(GUILayout.Button(closeBtn, msgBtnStyle, GUILayout.Width(Screen.width/12), GUILayout.Height(Screen.width/12) ) && !leadboltAdLoaded){DATA.levelToLoad = "menu"; Application.LoadLevel("levelload");}
		GUILayout.Space(20);
		GUILayout.EndHorizontal();
		GUILayout.Space(20);
		GUILayout.EndArea();
		}
		else
		if(END && DATA.flagGumb)
		{
		GUILayout.BeginArea(new Rect(Screen.width/2-Screen.width/4.4f,Screen.height/6,Screen.width/2.2f,Screen.width/3),msgBgStyle);
		GUILayout.FlexibleSpace();
		GUILayout.Box("Opening Gumbler...",textStyle);
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.EndHorizontal();
		GUILayout.Space(20);
		GUILayout.EndArea();
		}
		
			
		if(GGIVEUP)
		{
		GUILayout.BeginArea(new Rect(Screen.width/2-Screen.width/4.4f,Screen.height/6,Screen.width/2.2f,Screen.width/3),msgBgStyle);
		GUILayout.FlexibleSpace();
		GUILayout.Box("Opening Gumbler...",textStyle);
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.EndHorizontal();
		GUILayout.Space(20);
		GUILayout.EndArea();
		}
		
		if(FAIL && !DATA.flagGumb)
		{
		GUILayout.BeginArea(new Rect(Screen.width/2-Screen.width/4.4f,Screen.height/6,Screen.width/2.2f,Screen.width/3),msgBgStyle);
		GUILayout.FlexibleSpace();
		GUILayout.Box("You have crashed",textStyle);
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		
		GUILayout.Space(20);
		
		// Replay reloads a "freeroam" scene for free levels and a "level" scene otherwise, both by
		// way of "levelload".
		if(GUILayout.Button(replayBtn, msgBtnStyle, GUILayout.Width(Screen.width/12), GUILayout.Height(Screen.width/12) )) 
		if(levelType == "free")
		{DATA.levelToLoad = "freeroam"+level.ToString(); Application.LoadLevel("levelload");}
		else
		{DATA.levelToLoad = "level"+level.ToString(); Application.LoadLevel("levelload");}
		
		GUILayout.FlexibleSpace();
		
		if(GUILayout.Button(closeBtn, msgBtnStyle,GUILayout.Width(Screen.width/12), GUILayout.Height(Screen.width/12) ))  {DATA.levelToLoad = "menu"; Application.LoadLevel("levelload");}
		GUILayout.Space(20);
		GUILayout.EndHorizontal();
		GUILayout.Space(20);
		GUILayout.EndArea();
		}
		
	}
	
	public void OnApplicationPause()
	{
	// Only pauses during active play, so going to the background during a dialog leaves timeScale
	// and audio untouched.
	if(!START && !END && !FAIL && !PAUSE)
	{
	Time.timeScale = 0;
	PAUSE = true;
	carScript.audioPause();
	}
	}
	
	public void disableEndBtns()
	{
	leadboltAdLoaded = true;
	}
	
	public void enableEndBtns()
	{
	leadboltAdLoaded = false;
    }
	public void dismissIcon()
	{
	DirectTapPluginAndroid.Icon.Dismiss (); 
	}
}
