/*
 * Before each cull, replaces the camera's near plane with a horizontal plane through the plane
 * transform, so geometry on one side of it is clipped. OnPreCull builds that plane in camera
 * space, and CalculateObliqueMatrix folds it into the projection.
 */
using UnityEngine;

[System.Serializable]
public class ObliqueNear : MonoBehaviour {

	public Transform plane;
	
	public virtual Matrix4x4 CalculateObliqueMatrix (Matrix4x4 projection, Vector4 clipPlane) {
		// q is the frustum corner opposite the plane, mapped back into camera space; scaling the
		// plane by 2 / dot(plane, q) puts that corner on the far plane.
		Vector4 q = projection.inverse * new Vector4(
			Mathf.Sign(clipPlane.x),
			Mathf.Sign(clipPlane.y),
			1.0f,
			1.0f
		);
		// Matrix4x4 indices are column-major, so indices 2, 6, 10 and 14 below form the third row.
		Vector4 c = clipPlane * (2.0F / (Vector4.Dot (clipPlane, q)));
		// third row = clip plane - fourth row
		projection[2] = c.x - projection[3];
		projection[6] = c.y - projection[7];
		projection[10] = c.z - projection[11];
		projection[14] = c.w - projection[15];
	 
		return projection;
	}
	
	public virtual void OnPreCull () {
		Matrix4x4 projection = camera.projectionMatrix;
		Matrix4x4 viewMatrix = camera.worldToCameraMatrix;
		Vector3 worldSpaceClipPlanePoint = plane.position; // a point on the horizontal clip plane
		Vector3 worldSpaceClipPlaneNormal = -Vector3.up;
		Vector3 cameraSpaceClipPlanePoint = viewMatrix.MultiplyPoint(worldSpaceClipPlanePoint);
		Vector3 cameraSpaceClipPlaneNormal = viewMatrix.MultiplyVector(worldSpaceClipPlaneNormal);
		cameraSpaceClipPlaneNormal.Normalize();
		Vector4 cameraSpaceClipPlane = (Vector4)cameraSpaceClipPlaneNormal;
		cameraSpaceClipPlane.w = -Vector3.Dot(cameraSpaceClipPlaneNormal, cameraSpaceClipPlanePoint);
		
		camera.projectionMatrix = CalculateObliqueMatrix (projection, cameraSpaceClipPlane);
	}
}
