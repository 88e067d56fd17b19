// Stand-in for the Unity engine's physics, rendering and audio components (Rigidbody, WheelCollider,
// Collider, Physics, Camera, Renderer, AudioSource, ...): no simulation, rendering or sound. They keep
// the state that src/ reads and writes; the world is a flat ground plane at y = 0 for raycasts.
namespace UnityEngine
{
    public class Collider : Component { }

    public class Collision
    {
        public GameObject gameObject { get; init; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public struct WheelHit
    {
        public Vector3 point;
    }

    public struct WheelFrictionCurve
    {
        public float extremumSlip, extremumValue, asymptoteSlip, asymptoteValue, stiffness;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
        {
            direction.Normalize();
            float t = direction.y == 0 ? -1 : -origin.y / direction.y;
            hitInfo = new RaycastHit { point = origin + direction * t };
            return t >= 0 && t <= distance;
        }
    }

    public class WheelCollider : Collider
    {
        public float rpm { get; set; } // the host sets it: there is no simulation
        public float steerAngle { get; set; }
        public float motorTorque { get; set; }
        public float brakeTorque { get; set; }
        public WheelFrictionCurve forwardFriction { get; set; }
        public WheelFrictionCurve sidewaysFriction { get; set; }
        public float radius { get; set; } = 0.5f;
        public float suspensionDistance { get; set; } = 0.1f;
        public Vector3 center { get; set; }

        public bool GetGroundHit(out WheelHit hit)
        {
            bool grounded = Physics.Raycast(transform.TransformPoint(center), -transform.up, out RaycastHit ray, suspensionDistance + radius);
            hit = new WheelHit { point = ray.point };
            return grounded;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1;
        public Vector3 centerOfMass { get; set; }

        // The change that the force makes over one fixed step of 0.02 s.
        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
            velocity += force / mass * Engine.FrameTime;
            Vector3 torque = Vector3.Cross(position - transform.TransformPoint(centerOfMass), force);
            angularVelocity += torque / mass * Engine.FrameTime;
        }
    }

    public class Material : Object { }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        Matrix4x4? projection;

        public Matrix4x4 projectionMatrix
        {
            get => projection ?? Matrix4x4.Perspective(60, (float)Screen.width / Screen.height, 0.3f, 1000);
            set => projection = value;
        }

        // World to camera space, where the camera looks down -z.
        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                Matrix4x4 flip = Matrix4x4.identity;
                flip[2, 2] = -1;
                return flip * Matrix4x4.TR(transform.position, transform.rotation).inverse;
            }
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void Stop() => isPlaying = false;
    }
}
