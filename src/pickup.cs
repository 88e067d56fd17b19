/*
 * Finds the object named Main Camera on wake, then turns to face it every frame.
 */
using UnityEngine;
[System.Serializable]
public class pickup : MonoBehaviour {
	public Transform target;
	
	public virtual void Awake ()
	{
		target = GameObject.Find("Main Camera").transform;
	}
	
	public virtual void Update () {
		transform.LookAt(target);
	}
}
