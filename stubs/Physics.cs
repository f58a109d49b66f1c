// Stand-in for Unity: UnityEngine's physics parts (Rigidbody, Collider, Collision, ForceMode). Bodies
// move by their velocity and gravity in each fixed step; nothing computes collisions, the host sends
// the contacts (UnityHost.Contact and GameObject.SendMessage).

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5,
        Impulse = 1,
        VelocityChange = 2
    }

    public class Rigidbody : Component
    {
        static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        Vector3? pendingPosition;
        Quaternion? pendingRotation;

        public Vector3 velocity;
        public Vector3 angularVelocity;
        public Vector3 worldCenterOfMass;
        public bool useGravity = true;
        public bool isKinematic;
        public float mass = 1f;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        // Both take effect at the next physics step.
        public void MovePosition(Vector3 target) { pendingPosition = target; }

        public void MoveRotation(Quaternion target) { pendingRotation = target; }

        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);

        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }

        /// <summary>
        /// Angular velocity is never applied and gravity is fixed, unlike Unity, which turns the
        /// body by angularVelocity each step and takes gravity from Physics.gravity.
        /// </summary>
        internal void Step(float step)
        {
            if (pendingPosition.HasValue)
                position = pendingPosition.Value;
            if (pendingRotation.HasValue)
                rotation = pendingRotation.Value;
            pendingPosition = null;
            pendingRotation = null;
            if (isKinematic)
                return;
            if (useGravity)
                velocity += gravity * step;
            position += velocity * step;
        }
    }

    public class Collider : Component
    {
        public bool CompareTag(string tagName) => gameObject.CompareTag(tagName);
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
    }
}
