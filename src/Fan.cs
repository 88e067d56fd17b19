/*
 * Spins its object about the z axis at speed degrees per second, scaled by frame time.
 */
using UnityEngine;

[System.Serializable]
public class Fan : MonoBehaviour
{
    public float speed;

    public virtual void Update()
    {
        transform.Rotate(0f, 0f, Time.deltaTime * speed);
    }
}
