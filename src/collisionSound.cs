/*
 * Plays this object's audio each time its collider starts touching another one.
 */
using UnityEngine;

[System.Serializable]
public class collisionSound :  MonoBehaviour {
	public virtual void OnCollisionEnter (Collision collision)
	{
		audio.Play();
	}
}
