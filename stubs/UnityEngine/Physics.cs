// Stands in for the physics types: Rigidbody keeps what is set, forces add to velocity, and a simple step moves and turns non-kinematic bodies; contacts come from the host (Engine.Touch).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Rigidbody turns each force into a velocity change through Change, scaled by mass and
    /// Time.fixedDeltaTime according to the mode, and Simulate applies drag and integrates position
    /// and rotation; SphereCast tests rays against Collider bounds.
    /// </summary>
    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5,
        Impulse = 1,
        VelocityChange = 2
    }

    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeAll = 126
    }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; }
        public float mass { get; set; }
        public float drag { get; set; }
        public float angularDrag { get; set; }
        public float maxAngularVelocity { get; set; }
        public RigidbodyConstraints constraints { get; set; }

        public Rigidbody()
        {
            useGravity = true;
            mass = 1f;
            angularDrag = 0.05f;
            maxAngularVelocity = 7f;
        }

        /// <summary>
        /// Read-only here, whereas Unity's Rigidbody.rotation can also be set.
        /// </summary>
        public Quaternion rotation { get { return transform.rotation; } }

        public void MoveRotation(Quaternion rot)
        {
            transform.rotation = rot;
        }

        public void AddForce(Vector3 force)
        {
            AddForce(force, ForceMode.Force);
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity = velocity + Change(force, mode);
        }

        public void AddTorque(Vector3 torque)
        {
            AddTorque(torque, ForceMode.Force);
        }

        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            angularVelocity = angularVelocity + Change(torque, mode);
        }

        /// <summary>
        /// The position is ignored here, so no torque arises, whereas Unity also turns the body
        /// when the point is off its centre of mass.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
            AddForce(force, ForceMode.Force);
        }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = transform.position - explosionPosition;
            float distance = away.magnitude;
            if (distance > explosionRadius) return;
            AddForce(away.normalized * explosionForce * (1f - distance / explosionRadius), ForceMode.Force);
        }

        Vector3 Change(Vector3 amount, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: return amount * (Time.fixedDeltaTime / mass);
                case ForceMode.Acceleration: return amount * Time.fixedDeltaTime;
                case ForceMode.Impulse: return amount * (1f / mass);
                default: return amount;
            }
        }

        // No gravity: the stand-in has no ground for bodies to rest on.
        internal void Simulate(float dt)
        {
            if (isKinematic || constraints == RigidbodyConstraints.FreezeAll) return;
            velocity = velocity * (1f / (1f + drag * dt));
            transform.position = transform.position + velocity * dt;

            Vector3 w = angularVelocity * (1f / (1f + angularDrag * dt));
            if (w.magnitude > maxAngularVelocity) w = w.normalized * maxAngularVelocity;
            angularVelocity = w;
            float angle = w.magnitude * dt * Mathf.Rad2Deg;
            if (angle > 0f) transform.rotation = Quaternion.AngleAxis(angle, w) * transform.rotation;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; }
        public bool isTrigger { get; set; }
        /// <summary>Extent of the collider around its object, in world units.</summary>
        public Vector3 size { get; set; }

        public Collider()
        {
            enabled = true;
            size = Vector3.one;
        }

        public Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale)); }
        }
    }

    public class Collision
    {
        public Collider collider { get; private set; }
        public Vector3 relativeVelocity { get; private set; }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }

        public Collision(Collider collider, Vector3 relativeVelocity)
        {
            this.collider = collider;
            this.relativeVelocity = relativeVelocity;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public class Physics
    {
        /// <summary>The nearest enabled collider on the layers of the mask that a sphere moved along the ray touches.</summary>
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            float best = float.MaxValue;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                float t = Vector3.Dot(b.center - origin, dir);
                if (t < 0 || t > maxDistance || t >= best) continue;
                Vector3 p = origin + dir * t;
                Vector3 offset = p - b.center;
                Vector3 outside = new Vector3(Mathf.Max(0, System.Math.Abs(offset.x) - b.size.x / 2), Mathf.Max(0, System.Math.Abs(offset.y) - b.size.y / 2), Mathf.Max(0, System.Math.Abs(offset.z) - b.size.z / 2));
                if (outside.magnitude > radius) continue;
                best = t;
                hitInfo.collider = c;
                // The hit point and distance lie on the ray where it passes nearest the bounds
                // centre, not on the collider surface as Unity reports them.
                hitInfo.point = p;
                hitInfo.distance = t;
            }
            return hitInfo.collider != null;
        }
    }
}
