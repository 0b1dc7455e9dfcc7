// Part of the engine stand-in: physics settings, bodies and colliders (stored values; no solver).
namespace UnityEngine
{
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        internal static void ResetState() { gravity = new Vector3(0f, -9.81f, 0f); }
    }

    public class Rigidbody : Component
    {
        [SerializeField] bool m_IsKinematic;
        Vector3 linear;
        Vector3 angular;

        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
        public Vector3 velocity { get { return linear; } set { linear = value; } }
        public Vector3 angularVelocity { get { return angular; } set { angular = value; } }
    }

    // A Component with its own enabled flag (not a Behaviour), as in Unity.
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    }

    // The stand-in's world is a plain ground at y = 0 under the controller's pivot.
    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }

        // Moves the transform by motion; the ground stops it at y = 0. Grounded (Below) when the
        // move, not going up, ends on the ground.
        public CollisionFlags Move(Vector3 motion)
        {
            Vector3 p = transform.position + motion;
            if (p.y < 0f) p.y = 0f;
            transform.position = p;
            isGrounded = p.y <= 0f && motion.y <= 0f;
            return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
        }
    }
}
