/*
 * Runs the same finish sequence when an object tagged ball enters the trigger. It always calls
 * Finished and never checks DATA.flagGumb.
 */
using UnityEngine;

[System.Serializable]
public class FinishBall : MonoBehaviour
{
    public Car carScript;
    public MainControl controlScript;

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "ball")
        {
            MainControl.END = true;
            carScript.finishLevel();
            controlScript.Finished();
        }
    }
}
