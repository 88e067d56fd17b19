/*
 * Startup screen: Awake starts the AppLovin SDK and preloads an interstitial, then Start waits
 * briefly and loads the menu scene while OnGUI draws a stretched background with a centred LOADING
 * label.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class gameload : MonoBehaviour {
	public GUISkin mySkin;
	public Texture menuBGI;

	
	public virtual void Awake ()
	{
		AppLovin.InitializeSdk();
      	AppLovin.PreloadInterstitial ();
	}
	
	public virtual IEnumerator Start () {
		
		
	// Integer division, so an 800-pixel-wide screen gives font size 20.
	mySkin.label.fontSize = Screen.width/40 ;
	
	yield return new WaitForSeconds(0.1f);
	
	
	Application.LoadLevel("menu");
		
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
