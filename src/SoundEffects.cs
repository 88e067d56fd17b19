/*
 * Plays short effects on separate audio sources, a pickup clip on channel1 and a thump on
 * channel2, so the two can overlap; both calls do nothing while isCrashed is true.
 */
using UnityEngine;

[System.Serializable]
public class SoundEffects : MonoBehaviour {
	public AudioClip pickupClip;
	public AudioClip thump;
	public AudioSource channel1;
	public AudioSource channel2;
	public AudioSource channel3;

	public bool isCrashed;

	public virtual void Start () 
	{
		isCrashed = false;
	}

	public virtual void playPickup () {
		if (isCrashed ==false ){
			channel1.audio.clip = pickupClip;
			channel1.audio.Play();
		
		}
	}
	
	public virtual void playThump () {
		if (isCrashed ==false ){
			channel2.audio.clip = thump;
			channel2.audio.Play();
		}
	}
}
