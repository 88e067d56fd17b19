/*
 * Starts menu music at scene start if DATA.optMusicOn is true, and exposes play and stop calls for
 * switching it later.
 */
using UnityEngine;
[System.Serializable]
public class controlMusicMenu : MonoBehaviour {
	
	public virtual void Start () {
	
		if(DATA.optMusicOn)
		{
			audio.Play();
		}
	}
	
	public virtual void playMusic(){
		audio.Play();
	}
	
	public virtual void stopMusic(){
		audio.Stop();
	}

}
