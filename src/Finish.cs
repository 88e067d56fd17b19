/*
 * Ends the level when an object tagged CAR enters this trigger. It sets the shared MainControl.END
 * flag, tells the car, and then runs either the gumblerFinished coroutine or Finished, depending
 * on DATA.flagGumb.
 */
using UnityEngine;

[System.Serializable]
public class Finish : MonoBehaviour
{
    public Car carScript;
    public MainControl controlScript;

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "CAR")
        {
            MainControl.END = true;
            carScript.finishLevel();
            if (DATA.flagGumb)
                StartCoroutine(controlScript.gumblerFinished());
            else
                controlScript.Finished();
        }
    }
}
