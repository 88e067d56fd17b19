/*
 * Starts this object's music when the scene starts, but only if DATA.optMusicOn is true.
 */
using UnityEngine;
[System.Serializable]
public class controlMusic : MonoBehaviour {
	
	public virtual void Start () {
		if(DATA.optMusicOn)
		{
			audio.Play();
		}
	}
}
