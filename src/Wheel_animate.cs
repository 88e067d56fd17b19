/*
 * Moves a wheel mesh to match its WheelCollider every frame: spin comes from rpm, steering from
 * steer angle, and height from a downward raycast to the ground.
 */
using UnityEngine;

[System.Serializable]
public class Wheel_animate : MonoBehaviour {
	
	public  WheelCollider CCollider;
	float Rotate;
	
	public virtual void Update () {
		// rpm * 6 gives degrees per second, so 100 rpm over 0.02 s adds 12 degrees.
		Rotate = Rotate + (CCollider.rpm * 6 * Time.deltaTime);
		
		if(Rotate <=360){
		
		}else{
			Rotate = Rotate - 360;
		}
		
		if(Rotate >=-360){
		
		}else{
			Rotate = Rotate + 360;
		}
		
		transform.rotation = CCollider.transform.rotation * Quaternion.Euler(Rotate, CCollider.steerAngle, 0);
		
		RaycastHit hit = new RaycastHit();
		Vector3 lp = CCollider.transform.TransformPoint(CCollider.center);
		
		if(Physics.Raycast(lp, -CCollider.transform.up, out hit, (CCollider.suspensionDistance + CCollider.radius))){
			transform.position = hit.point + (CCollider.transform.up * CCollider.radius);
		}else{
			transform.position = lp - (CCollider.transform.up * CCollider.suspensionDistance);
		}
		
	}
	
	
}
