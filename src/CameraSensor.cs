/// <summary>
/// Trigger sensor that drives a CameraSwingman's height and distance. Touching any collider not
/// tagged resetPoint, finish or FAIL sets targets of 1.2 and 0.05, and leaving such a collider
/// restores 0.3 and 1. FixedUpdate then walks camScript's values toward those targets.
/// </summary>
[System.Serializable]
public class CameraSensor : UnityEngine.MonoBehaviour
{
    public CameraSwingman camScript;
    public float targetHeight;
    public float targetDistance;
    public virtual void Start()
    {
        this.targetHeight = 0.3f;
        this.targetDistance = 1f;
    }
    public virtual void OnTriggerEnter(UnityEngine.Collider other)
    {
        // Tagged gameplay markers are skipped, so only other colliders move the camera.
        if (other.gameObject.tag != "resetPoint" && other.gameObject.tag != "finish" && other.gameObject.tag != "FAIL")
        {
            this.targetHeight = 1.2f;
            this.targetDistance = 0.05f;
        }
    }
    public virtual void OnTriggerExit(UnityEngine.Collider other)
    {
        if (other.gameObject.tag != "resetPoint" && other.gameObject.tag != "finish" && other.gameObject.tag != "FAIL")
        {
            this.targetHeight = 0.3f;
            this.targetDistance = 1f;
        }
    }
    public virtual void FixedUpdate()
    {
        // Each value moves 0.01 per physics step, so going from 0.3 to 1.2 takes about 90 steps.
        if (this.camScript.height < this.targetHeight)
            this.camScript.height = this.camScript.height + 0.01f;
        else if (this.camScript.height > this.targetHeight)
                this.camScript.height = this.camScript.height - 0.01f;
        if (this.camScript.distance < this.targetDistance)
            this.camScript.distance = this.camScript.distance + 0.01f;
        else if (this.camScript.distance > this.targetDistance)
                this.camScript.distance = this.camScript.distance - 0.01f;
    }
}
