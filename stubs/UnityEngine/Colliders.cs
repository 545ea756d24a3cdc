// Stand-in of the engine's physics components (Unity 4 era API shape, written from the game's calls): colliders,
// the character controller, rigidbodies and joints keep what is set on them. There is no physics world: nothing
// falls by itself, and the one collision is ground: a character controller moves its transform by the motion it
// is given and stops on (or stays standing on) the top of a box collider below it, sending OnControllerColliderHit
// for that box. A force changes a rigidbody's velocity; a collider answers a raycast against its own bounds.
// Collision is built by whoever sends OnCollisionEnter (a test).
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        /// <summary>The rigidbody on this object or the nearest parent that has one.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; }
                return null;
            }
        }

        /// <summary>World bounds; a plain collider is a point at its position.</summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        /// <summary>Casts against the bounds box; a ray that starts inside, or a disabled collider, hits nothing.</summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = default(RaycastHit);
            Bounds b = bounds;
            Vector3 lo = b.min, hi = b.max, o = ray.origin, d = ray.direction;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0f) { if (o[i] < lo[i] || o[i] > hi[i]) return false; continue; }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                if (Math.Min(t1, t2) > near) { near = Math.Min(t1, t2); axis = i; }
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (!enabled || axis < 0 || near < 0f || near > far || near > distance) return false;
            Vector3 normal = Vector3.zero;
            normal[axis] = -Math.Sign(d[axis]);
            hitInfo.point = ray.GetPoint(near);
            hitInfo.normal = normal;
            hitInfo.distance = near;
            return true;
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        /// <summary>The box moved and scaled into the world (rotation is not applied).</summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(size, transform.lossyScale);
                return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public sealed class MeshCollider : Collider { }

    /// <summary>Moves its transform by the motion given. The only thing that blocks it is ground: a move down
    /// through the top of a solid box collider below stops on that top and reports CollidedBelow (grounded).
    /// velocity is the last move per second. A disabled controller does not move.</summary>
    public class CharacterController : Collider
    {
        public float slopeLimit { get; set; } = 45f;
        public Vector3 velocity { get; private set; }

        public CollisionFlags Move(Vector3 motion)
        {
            if (!enabled || !gameObject.activeInHierarchy) return CollisionFlags.None;
            Vector3 from = transform.position, to = from + motion;
            CollisionFlags flags = CollisionFlags.None;
            BoxCollider hit = null;
            foreach (BoxCollider ground in FindObjectsOfType<BoxCollider>())
            {
                Bounds b = ground.bounds;
                if (ground.enabled && !ground.isTrigger && ground.gameObject != gameObject && motion.y <= 0f && from.y >= b.max.y && to.y <= b.max.y
                    && to.x >= b.min.x && to.x <= b.max.x && to.z >= b.min.z && to.z <= b.max.z)
                {
                    to.y = b.max.y;
                    flags = CollisionFlags.CollidedBelow;
                    hit = ground;
                }
            }
            transform.position = to;
            velocity = Time.deltaTime > 0f ? (to - from) / Time.deltaTime : Vector3.zero;
            if (hit != null) gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit(hit, Vector3.up, motion), SendMessageOptions.DontRequireReceiver);
            return flags;
        }
        /// <summary>speed is per second and its y is ignored; returns whether grounded (never).</summary>
        public bool SimpleMove(Vector3 speed)
        {
            if (!enabled || !gameObject.activeInHierarchy) return false;
            speed.y = 0f;
            transform.position += speed * Time.deltaTime;
            velocity = speed;
            return false;
        }
    }

    /// <summary>Keeps its settings; a force or torque changes the velocity at once (mass-scaled, over one fixed
    /// step for a continuous force). A kinematic body takes no force. Nothing integrates the velocity.</summary>
    public sealed class Rigidbody : Component
    {
        bool sleeping;

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }

        Vector3 Change(Vector3 f, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Impulse: return f / mass;
                case ForceMode.VelocityChange: return f;
                case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
                default: return f / mass * Time.fixedDeltaTime;
            }
        }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode) { if (isKinematic) return; sleeping = false; velocity += Change(force, mode); }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }
        public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }
        public void AddTorque(Vector3 torque, ForceMode mode) { if (isKinematic) return; sleeping = false; angularVelocity += Change(torque, mode); }
        public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z), ForceMode.Force); }
        public void AddTorque(float x, float y, float z, ForceMode mode) { AddTorque(new Vector3(x, y, z), mode); }

        public void Sleep() { sleeping = true; velocity = Vector3.zero; angularVelocity = Vector3.zero; }
        public void WakeUp() { sleeping = false; }
        public bool IsSleeping() { return sleeping; }
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody { get; set; }
    }

    public class ConfigurableJoint : Joint { }

    public class Collision
    {
        public Collision(Collider collider) { this.collider = collider; }
        public Collider collider { get; private set; }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
    }

    public class ControllerColliderHit
    {
        public ControllerColliderHit(Collider collider, Vector3 normal, Vector3 moveDirection)
        {
            this.collider = collider; this.normal = normal; this.moveDirection = moveDirection;
        }
        public Collider collider { get; private set; }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Vector3 normal { get; private set; }
        public Vector3 moveDirection { get; private set; }
    }
}
