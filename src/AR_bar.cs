/// <summary>
/// Each frame, measures how far each wheel's suspension is extended and pushes the body up at the
/// more compressed wheel and down at the other, in proportion to the difference, through the
/// Rigidbody on this same object.
/// </summary>
[System.Serializable]
public class AR_bar : UnityEngine.MonoBehaviour
{
    public UnityEngine.WheelCollider WheelL;
    public UnityEngine.WheelCollider WheelR;
    public float AntiRoll = 5000f;
    public virtual void Update()
    {
        UnityEngine.WheelHit hit;
        float travelL = 1f;
        float travelR = 1f;
        bool groundedL = WheelL.GetGroundHit(out hit);
        if (groundedL)
            travelL = (-this.WheelL.transform.InverseTransformPoint(hit.point).y - this.WheelL.radius) / this.WheelL.suspensionDistance;
        bool groundedR = WheelR.GetGroundHit(out hit);
        if (groundedR)
            travelR = (-this.WheelR.transform.InverseTransformPoint(hit.point).y - this.WheelR.radius) / this.WheelR.suspensionDistance;
        // Example: travelL 0.4 and travelR 0.6 give -1000, lifting the left side by 1000 and
        // pressing the right down.
        float antiRollForce = (travelL - travelR) * this.AntiRoll;
        if (groundedL)
            this.rigidbody.AddForceAtPosition(this.WheelL.transform.up * -antiRollForce, this.WheelL.transform.position);
        if (groundedR)
            this.rigidbody.AddForceAtPosition(this.WheelR.transform.up * antiRollForce, this.WheelR.transform.position);
    }
}
