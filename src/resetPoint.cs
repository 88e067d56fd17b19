/*
 * Holds a single integer, num, on the object it is attached to, and has no behaviour of its own.
 */
using UnityEngine;
[System.Serializable]
public class resetPoint : MonoBehaviour {
	public int num;
}
