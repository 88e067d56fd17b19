/// <summary>
/// Follow camera that sits distance behind the target along its yaw and height above it, easing yaw
/// and height toward the wanted values each frame. FixedUpdate lifts and pulls back the camera
/// while MainControl.FAIL or tempRise is set. Other scripts, such as CameraSensor, also write
/// height and distance every physics step.
/// </summary>
[System.Serializable]
[UnityEngine.AddComponentMenu("Camera-Control/Smooth Follow")]
public class CameraSwingman : UnityEngine.MonoBehaviour
{
    public UnityEngine.Transform target;
    public float distance = 10f;
    public float height = 5f;
    public float heightDamping = 2f;
    public float rotationDamping = 3f;
    public bool tempRise;
    [System.NonSerialized]
    static public float angleAdjust;
    public virtual void FixedUpdate()
    {
        // Rises 0.05 and backs off 0.01 per step until height reaches 10.
        if (MainControl.FAIL && this.height < 10)
        {
            this.distance = this.distance + 0.01f;
            this.height = this.height + 0.05f;
        }
        // Same rise, but capped at a height of 3.
        if (this.tempRise && this.height < 3)
        {
            this.distance = this.distance + 0.01f;
            this.height = this.height + 0.05f;
        }
    }
    public virtual void LateUpdate()
    {
        // With no target the camera keeps its last pose.
        if (!this.target)
            return;
        float wantedRotationAngle = this.target.eulerAngles.y + CameraSwingman.angleAdjust;
        float wantedHeight = this.target.position.y + this.height;
        float currentRotationAngle = this.transform.eulerAngles.y;
        float currentHeight = this.transform.position.y;
        // The lerp fraction is damping times frame time: at 60 fps with rotationDamping 3, each
        // frame closes 5% of the remaining yaw gap.
        currentRotationAngle = UnityEngine.Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, this.rotationDamping * UnityEngine.Time.deltaTime);
        currentHeight = UnityEngine.Mathf.Lerp(currentHeight, wantedHeight, this.heightDamping * UnityEngine.Time.deltaTime);
        UnityEngine.Quaternion currentRotation = UnityEngine.Quaternion.Euler(0, currentRotationAngle, 0);
        // Horizontal placement follows the target at once, without smoothing; only yaw and height
        // are eased.
        this.transform.position = this.target.position;
        this.transform.position = this.transform.position - currentRotation * UnityEngine.Vector3.forward * this.distance;
        UnityEngine.Vector3 position = this.transform.position;
        // The smoothed height replaces the target-relative y from the step above.
        position.y = currentHeight;
        this.transform.position = position;
        this.transform.LookAt(this.target);
    }
}
