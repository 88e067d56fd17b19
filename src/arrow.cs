/*
 * Every frame, turns this object so its forward axis points at the finish transform.
 */
using UnityEngine;

[System.Serializable]
public class arrow : MonoBehaviour {
	public Transform finish;
	
	public virtual void Update ()
	{
		transform.LookAt(finish);
	}
}
