/*
 * Loading screen that draws the background and a centred LOADING label, then after a brief pause
 * loads the scene named by DATA.levelToLoad.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class levelload : MonoBehaviour {
	public GUISkin mySkin;
	public Texture menuBGI;
	
	public virtual IEnumerator Start () {
	
	mySkin.label.fontSize = Screen.width/40 ;
	
	// WaitForSeconds runs on scaled time, so if the previous scene left timeScale at 0, the wait
	// below would never end.
	Time.timeScale = 1;
	
	yield return new WaitForSeconds(0.1f);
	
	Application.LoadLevel(DATA.levelToLoad);
		
	}
	
	
	public virtual void Update () {
	
	}
	
	public virtual void OnGUI () {
		
		GUI.DrawTexture (new Rect (0, 0, Screen.width,Screen.height), menuBGI, ScaleMode.StretchToFill, true, 10.0f);
		GUI.skin = mySkin;
		GUILayout.BeginArea (new Rect (0, 0, Screen.width, Screen.height));
			GUILayout.BeginVertical ();
				GUILayout.FlexibleSpace ();
					GUILayout.BeginHorizontal ();
						GUILayout.FlexibleSpace ();
						GUILayout.Label ("LOADING...");
						GUILayout.FlexibleSpace ();
					GUILayout.EndHorizontal ();
				GUILayout.FlexibleSpace ();
			GUILayout.EndVertical ();
		GUILayout.EndArea ();
		
	}

}
