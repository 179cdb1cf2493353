// Stand-in for UnityEngine (Unity engine): colliders, rigid bodies, joints and the physics queries.
// There is no simulation. Queries test rays against the enabled box, sphere and capsule colliders of
// active objects (other colliders by their bounds); a world without colliders is hit by nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126 }
    public enum CollisionDetectionMode { Discrete = 0, Continuous = 1, ContinuousDynamic = 2 }
    public enum RigidbodyInterpolation { None = 0, Interpolate = 1, Extrapolate = 2 }
    public enum PhysicMaterialCombine { Average = 0, Minimum = 2, Multiply = 1, Maximum = 3 }
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class PhysicMaterial : Object
    {
        public PhysicMaterial() { }
        public PhysicMaterial(string name) { this.name = name; }
        public float dynamicFriction = 0.6f;
        public float staticFriction = 0.6f;
        public float bounciness;
        public PhysicMaterialCombine frictionCombine = PhysicMaterialCombine.Average;
        public PhysicMaterialCombine bounceCombine = PhysicMaterialCombine.Average;
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Vector3 barycentricCoordinate { get; set; }
        /// <summary>
        /// Always -1 here, and textureCoord is always zero, even for mesh colliders, where Unity
        /// gives the hit triangle and its UV; barycentricCoordinate is never set by these queries.
        /// </summary>
        public int triangleIndex { get { return -1; } }
        public Vector2 textureCoord { get { return new Vector2(0f, 0f); } }
        public Collider collider { get { return m_Collider; } }
        public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
        public Collider thisCollider;
        public Collider otherCollider;
    }

    public class Collision
    {
        public Vector3 relativeVelocity;
        public Collider collider;
        public ContactPoint[] contacts = new ContactPoint[0];
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
    }

    /// <summary>Stand-in collider; the subclasses answer ray tests in world space.</summary>
    public class Collider : Component
    {
        static readonly List<Collider> s_all = new List<Collider>();
        bool m_enabled = true;

        public Collider()
        {
            lock (s_all)
                s_all.Add(this);
        }

        internal static List<Collider> Live()
        {
            lock (s_all)
            {
                s_all.RemoveAll(c => c == null);
                return new List<Collider>(s_all);
            }
        }

        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
        public bool isTrigger;
        public PhysicMaterial sharedMaterial;
        public PhysicMaterial material
        {
            get
            {
                // Unity's material getter gives this collider its own copy of the shared material.
                // This stub returns the shared material itself, so edits made through it reach
                // every collider that shares it.
                if (sharedMaterial == null)
                    sharedMaterial = new PhysicMaterial();
                return sharedMaterial;
            }
            set { sharedMaterial = value; }
        }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb != null)
                        return rb;
                }
                return null;
            }
        }

        /// <summary>
        /// WheelCollider and CharacterController use this zero-size box at the transform position,
        /// so queries treat them as a point, while Unity gives them their real extent.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, new Vector3(0f, 0f, 0f)); } }

        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            Bounds b = bounds;
            Vector3 min = b.min, max = b.max;
            return new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            return CastRay(ray, 0f, distance, out hitInfo);
        }

        /// <summary>Ray (swept by a sphere of the given radius) against this collider, in world space.</summary>
        internal virtual bool CastRay(Ray ray, float radius, float maxDistance, out RaycastHit hit)
        {
            Bounds b = bounds;
            b.Expand(radius * 2f);
            return BoxHit(this, Matrix4x4.identity, b.center, b.extents, ray, maxDistance, out hit);
        }

        internal virtual bool Overlaps(Vector3 center, float radius)
        {
            Vector3 p = ClosestPointOnBounds(center);
            return (p - center).sqrMagnitude <= radius * radius;
        }

        internal static bool BoxHit(Collider c, Matrix4x4 localToWorld, Vector3 center, Vector3 extents, Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Matrix4x4 w2l = localToWorld.inverse;
            Vector3 o = w2l.MultiplyPoint(ray.origin) - center;
            Vector3 d = w2l.MultiplyVector(ray.direction);
            float scale = d.magnitude;
            if (scale < 1e-8f)
                return false;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1;
            float sign = 0f;
            for (int i = 0; i < 3; i++)
            {
                float oi = o[i], di = d[i], e = extents[i];
                if (Math.Abs(di) < 1e-9f)
                {
                    if (oi < -e || oi > e)
                        return false;
                    continue;
                }
                float t1 = (-e - oi) / di, t2 = (e - oi) / di;
                float s = -1f;
                if (t1 > t2) { float tt = t1; t1 = t2; t2 = tt; s = 1f; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax)
                    return false;
            }
            if (tmax < 0f)
                return false;
            // A ray that starts inside the box reports a hit at distance 0, while Unity's raycasts
            // do not detect a collider that contains their origin.
            float t = tmin >= 0f ? tmin : 0f;
            // ray parameter here is in local units of d; world distance is t * |ray.direction| (direction is unit)
            float dist = t;
            if (dist > maxDistance)
                return false;
            Vector3 ln = new Vector3(0f, 0f, 0f);
            if (axis >= 0)
                ln[axis] = sign;
            hit.m_Collider = c;
            hit.distance = dist;
            hit.point = ray.origin + ray.direction * dist;
            Vector3 wn = localToWorld.inverse.transpose.MultiplyVector(ln);
            hit.normal = axis >= 0 ? wn.normalized : -ray.direction;
            return true;
        }

        internal static bool SphereHit(Collider c, Vector3 center, float r, Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Vector3 m = ray.origin - center;
            float b = Vector3.Dot(m, ray.direction);
            float cc = Vector3.Dot(m, m) - r * r;
            if (cc > 0f && b > 0f)
                return false;
            float disc = b * b - cc;
            if (disc < 0f)
                return false;
            float t = -b - (float)Math.Sqrt(disc);
            // As with boxes, an origin inside the sphere gives a hit at distance 0, where Unity
            // reports no hit for that collider.
            if (t < 0f)
                t = 0f;
            if (t > maxDistance)
                return false;
            hit.m_Collider = c;
            hit.distance = t;
            hit.point = ray.origin + ray.direction * t;
            Vector3 n = hit.point - center;
            hit.normal = n.sqrMagnitude > 1e-12f ? n.normalized : -ray.direction;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);
        public Vector3 extents { get { return size * 0.5f; } set { size = value * 2f; } }

        public override Bounds bounds
        {
            get
            {
                return Bounds.OfBox(transform.localToWorldMatrix, center, size * 0.5f);
            }
        }

        internal override bool CastRay(Ray ray, float radius, float maxDistance, out RaycastHit hit)
        {
            Vector3 e = size * 0.5f;
            Vector3 ls = transform.lossyScale;
            // A sphere cast against a box is tested as the box grown by the radius along each
            // local axis, so near edges and corners it hits earlier than Unity's exact sweep.
            if (radius > 0f)
                e += new Vector3(ls.x != 0f ? radius / Math.Abs(ls.x) : 0f, ls.y != 0f ? radius / Math.Abs(ls.y) : 0f, ls.z != 0f ? radius / Math.Abs(ls.z) : 0f);
            return BoxHit(this, transform.localToWorldMatrix, center, e, ray, maxDistance, out hit);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        float WorldRadius()
        {
            Vector3 s = transform.lossyScale;
            return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
        }

        public override Bounds bounds
        {
            get { float r = WorldRadius(); return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f); }
        }

        internal override bool CastRay(Ray ray, float castRadius, float maxDistance, out RaycastHit hit)
        {
            return SphereHit(this, transform.TransformPoint(center), WorldRadius() + castRadius, ray, maxDistance, out hit);
        }

        internal override bool Overlaps(Vector3 c, float r)
        {
            float rr = WorldRadius() + r;
            return (transform.TransformPoint(center) - c).sqrMagnitude <= rr * rr;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = new Vector3(radius * 2f, radius * 2f, radius * 2f);
                s[direction] = Math.Max(height, radius * 2f);
                return Bounds.OfBox(transform.localToWorldMatrix, center, s * 0.5f);
            }
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
        public bool convex;
        public bool smoothSphereCollisions;

        public override Bounds bounds
        {
            get
            {
                if (sharedMesh == null)
                    return base.bounds;
                Bounds local = sharedMesh.bounds;
                return Bounds.OfBox(transform.localToWorldMatrix, local.center, local.extents);
            }
        }
    }

    public class TerrainCollider : Collider
    {
        public TerrainData terrainData;

        public override Bounds bounds
        {
            get
            {
                Vector3 size = terrainData != null ? terrainData.size : new Vector3(0f, 0f, 0f);
                return new Bounds(transform.position + size * 0.5f, size);
            }
        }
    }

    public class WheelCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        public Vector3 center;
        public float slopeLimit = 45f;
        public float stepOffset = 0.3f;
        public bool detectCollisions = true;
        public Vector3 velocity { get; private set; }
        public bool isGrounded { get; private set; }
        /// <summary>
        /// Always None, and isGrounded is never set to true, while Unity reports the sides, top or
        /// bottom touched during the last Move.
        /// </summary>
        public CollisionFlags collisionFlags { get { return CollisionFlags.None; } }

        public CollisionFlags Move(Vector3 motion)
        {
            // This moves by the full motion with no collision, slope or step handling, unlike
            // Unity, which stops or slides the controller against colliders.
            transform.position = transform.position + motion;
            velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : new Vector3(0f, 0f, 0f);
            return CollisionFlags.None;
        }

        public bool SimpleMove(Vector3 speed)
        {
            // Unity's SimpleMove ignores the y speed, applies gravity and returns whether the
            // controller is grounded; here y is kept, no gravity is added and the result is always
            // false.
            Move(speed * Time.deltaTime);
            return false;
        }
    }

    /// <summary>Stand-in rigid body: keeps its values; forces change the velocity, nothing is simulated.</summary>
    public class Rigidbody : Component
    {
        bool m_sleeping;

        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float drag;
        public float angularDrag = 0.05f;
        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;
        public bool freezeRotation;
        public RigidbodyConstraints constraints = RigidbodyConstraints.None;
        public CollisionDetectionMode collisionDetectionMode = CollisionDetectionMode.Discrete;
        public Vector3 centerOfMass;
        public Quaternion inertiaTensorRotation = Quaternion.identity;
        public Vector3 inertiaTensor = new Vector3(1f, 1f, 1f);
        public bool detectCollisions = true;
        public bool useConeFriction;
        public RigidbodyInterpolation interpolation = RigidbodyInterpolation.None;
        public int solverIterationCount = 6;
        public float sleepVelocity = 0.14f;
        public float sleepAngularVelocity = 0.14f;
        public float maxAngularVelocity = 7f;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }

        /// <summary>
        /// Empty here, while Unity sets the mass from the density and the volume of the colliders.
        /// </summary>
        public void SetDensity(float density) { }
        public void SetMaxAngularVelocity(float a) { maxAngularVelocity = a; }

        static Vector3 Delta(Vector3 force, ForceMode mode, float mass)
        {
            float dt = Time.fixedDeltaTime;
            float m = mass > 0f ? mass : 1f;
            switch (mode)
            {
                case ForceMode.Impulse: return force / m;
                case ForceMode.VelocityChange: return force;
                case ForceMode.Acceleration: return force * dt;
                default: return force * dt / m;
            }
        }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        /// <summary>
        /// The velocity changes at once, while Unity applies the force during the next physics
        /// step. In Force mode with mass 2 and fixedDeltaTime 0.02, a force of 100 adds 100 * 0.02
        /// / 2 = 1 to the velocity.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) { if (!isKinematic) velocity += Delta(force, mode, mass); }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
        public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }
        public void AddRelativeForce(Vector3 force) { AddForce(transform.TransformDirection(force)); }
        public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.TransformDirection(force), mode); }
        public void AddRelativeForce(float x, float y, float z) { AddRelativeForce(new Vector3(x, y, z)); }
        public void AddRelativeForce(float x, float y, float z, ForceMode mode) { AddRelativeForce(new Vector3(x, y, z), mode); }
        public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }
        public void AddTorque(Vector3 torque, ForceMode mode) { if (!isKinematic) angularVelocity += Delta(torque, mode, mass); }
        public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z)); }
        public void AddTorque(float x, float y, float z, ForceMode mode) { AddTorque(new Vector3(x, y, z), mode); }
        public void AddRelativeTorque(Vector3 torque) { AddTorque(transform.TransformDirection(torque)); }
        public void AddRelativeTorque(Vector3 torque, ForceMode mode) { AddTorque(transform.TransformDirection(torque), mode); }
        public void AddRelativeTorque(float x, float y, float z) { AddRelativeTorque(new Vector3(x, y, z)); }
        public void AddRelativeTorque(float x, float y, float z, ForceMode mode) { AddRelativeTorque(new Vector3(x, y, z), mode); }
        /// <summary>
        /// The position is ignored, so no torque results, whereas Unity also adds the torque that
        /// an off-center force produces.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force); }
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) { AddForce(force, mode); }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) { AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0f, ForceMode.Force); }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier) { AddExplosionForce(explosionForce, explosionPosition, explosionRadius, upwardsModifier, ForceMode.Force); }

        /// <summary>
        /// upwardsModifier is ignored here, while Unity lowers the explosion's apparent position by
        /// it so that bodies are also lifted.
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            Vector3 d = position - explosionPosition;
            float dist = d.magnitude;
            if (explosionRadius > 0f && dist > explosionRadius)
                return;
            float k = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
            AddForce((dist > 0f ? d / dist : new Vector3(0f, 1f, 0f)) * explosionForce * k, mode);
        }

        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            Collider c = GetComponent<Collider>();
            return c != null ? c.ClosestPointOnBounds(position) : this.position;
        }

        public Vector3 GetPointVelocity(Vector3 worldPoint) { return velocity + Vector3.Cross(angularVelocity, worldPoint - worldCenterOfMass); }
        public Vector3 GetRelativePointVelocity(Vector3 relativePoint) { return GetPointVelocity(transform.TransformPoint(relativePoint)); }
        public void MovePosition(Vector3 position) { this.position = position; }
        public void MoveRotation(Quaternion rot) { rotation = rot; }
        public void Sleep() { m_sleeping = true; }
        public bool IsSleeping() { return m_sleeping; }
        public void WakeUp() { m_sleeping = false; }
        public RaycastHit[] SweepTestAll(Vector3 direction) { return SweepTestAll(direction, float.PositiveInfinity); }
        /// <summary>
        /// No sweep takes place: the stub always returns no hits, while Unity sweeps this body's
        /// colliders through the scene.
        /// </summary>
        public RaycastHit[] SweepTestAll(Vector3 direction, float distance) { return new RaycastHit[0]; }
        public bool SweepTest(Vector3 direction, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit(); return false; }
    }

    public class ConstantForce : Behaviour
    {
        public Vector3 force;
        public Vector3 relativeForce;
        public Vector3 torque;
        public Vector3 relativeTorque;
    }

    public struct JointSpring
    {
        public float spring;
        public float damper;
        public float targetPosition;
    }

    public struct JointMotor
    {
        public float targetVelocity;
        public float force;
        public bool freeSpin;
    }

    public struct JointLimits
    {
        public float min;
        public float max;
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody;
        public Vector3 axis = new Vector3(1f, 0f, 0f);
        public Vector3 anchor;
        public Vector3 connectedAnchor;
        public float breakForce = float.PositiveInfinity;
        public float breakTorque = float.PositiveInfinity;
    }

    public class HingeJoint : Joint
    {
        public JointMotor motor;
        public JointLimits limits;
        public JointSpring spring;
        public bool useMotor;
        public bool useLimits;
        public bool useSpring;
        /// <summary>
        /// Both read 0 because nothing turns the joint, while Unity reports the hinge's actual
        /// angular velocity and angle.
        /// </summary>
        public float velocity { get { return 0f; } }
        public float angle { get { return 0f; } }
    }

    public class SpringJoint : Joint
    {
        public float spring = 2f;
        public float damper = 0.2f;
        public float minDistance;
        public float maxDistance;
    }

    public class FixedJoint : Joint { }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        /// <summary>
        /// Only this GameObject is searched, whereas Unity also attaches a collider to a
        /// Rigidbody2D on a parent.
        /// </summary>
        public Rigidbody2D attachedRigidbody { get { return GetComponent<Rigidbody2D>(); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        public Vector2 center;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        public Vector2 center;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public float gravityScale = 1f;
        public bool isKinematic;
        public bool fixedAngle;
    }

    /// <summary>Stand-in physics queries (see the file comment).</summary>
    public class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;
        const float Infinity = float.PositiveInfinity;

        static readonly HashSet<long> s_ignoredLayers = new HashSet<long>();
        static readonly HashSet<long> s_ignoredPairs = new HashSet<long>();

        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        public static float minPenetrationForPenalty = 0.01f;
        public static float bounceThreshold = 2f;
        public static float sleepVelocity = 0.15f;
        public static float sleepAngularVelocity = 0.14f;
        public static float maxAngularVelocity = 7f;
        public static int solverIterationCount = 6;

        static bool Usable(Collider c, int layerMask)
        {
            // Triggers are always skipped, whereas Unity's queries hit triggers by default unless
            // that physics setting is turned off.
            if (!c.enabled || c.isTrigger)
                return false;
            GameObject go = c.gameObject;
            if (go == null || !go.activeInHierarchy)
                return false;
            return ((1 << go.layer) & layerMask) != 0;
        }

        static List<RaycastHit> Cast(Ray ray, float radius, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 dir = ray.direction;
            if (dir.sqrMagnitude < 1e-12f)
                return hits;
            ray = new Ray(ray.origin, dir.normalized);
            foreach (Collider c in Collider.Live())
            {
                if (!Usable(c, layerMask))
                    continue;
                RaycastHit h;
                if (c.CastRay(ray, radius, maxDistance, out h))
                    hits.Add(h);
            }
            // Results are sorted nearest first, while Unity's RaycastAll and the other All queries
            // return hits in no set order.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        static bool First(Ray ray, float radius, float maxDistance, int layerMask, out RaycastHit hitInfo)
        {
            List<RaycastHit> hits = Cast(ray, radius, maxDistance, layerMask);
            hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
            return hits.Count > 0;
        }

        // Raycast
        public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit h; return First(new Ray(origin, direction), 0f, Infinity, DefaultRaycastLayers, out h); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { RaycastHit h; return First(new Ray(origin, direction), 0f, distance, DefaultRaycastLayers, out h); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { RaycastHit h; return First(new Ray(origin, direction), 0f, distance, layerMask, out h); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return First(new Ray(origin, direction), 0f, Infinity, DefaultRaycastLayers, out hitInfo); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { return First(new Ray(origin, direction), 0f, distance, DefaultRaycastLayers, out hitInfo); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) { return First(new Ray(origin, direction), 0f, distance, layerMask, out hitInfo); }
        public static bool Raycast(Ray ray) { RaycastHit h; return First(ray, 0f, Infinity, DefaultRaycastLayers, out h); }
        public static bool Raycast(Ray ray, float distance) { RaycastHit h; return First(ray, 0f, distance, DefaultRaycastLayers, out h); }
        public static bool Raycast(Ray ray, float distance, int layerMask) { RaycastHit h; return First(ray, 0f, distance, layerMask, out h); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return First(ray, 0f, Infinity, DefaultRaycastLayers, out hitInfo); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return First(ray, 0f, distance, DefaultRaycastLayers, out hitInfo); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { return First(ray, 0f, distance, layerMask, out hitInfo); }

        // RaycastAll
        public static RaycastHit[] RaycastAll(Ray ray) { return Cast(ray, 0f, Infinity, DefaultRaycastLayers).ToArray(); }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return Cast(ray, 0f, maxDistance, DefaultRaycastLayers).ToArray(); }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) { return Cast(ray, 0f, maxDistance, layerMask).ToArray(); }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction) { return Cast(new Ray(origin, direction), 0f, Infinity, DefaultRaycastLayers).ToArray(); }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) { return Cast(new Ray(origin, direction), 0f, maxDistance, DefaultRaycastLayers).ToArray(); }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return Cast(new Ray(origin, direction), 0f, maxDistance, layerMask).ToArray(); }

        // Linecast
        public static bool Linecast(Vector3 start, Vector3 end) { return Linecast(start, end, DefaultRaycastLayers); }
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask) { RaycastHit h; return Linecast(start, end, out h, layerMask); }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) { return Linecast(start, end, out hitInfo, DefaultRaycastLayers); }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            Vector3 d = end - start;
            return First(new Ray(start, d), 0f, d.magnitude, layerMask, out hitInfo);
        }

        // SphereCast
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo) { return First(new Ray(origin, direction), radius, Infinity, DefaultRaycastLayers, out hitInfo); }
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance) { return First(new Ray(origin, direction), radius, distance, DefaultRaycastLayers, out hitInfo); }
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) { return First(new Ray(origin, direction), radius, distance, layerMask, out hitInfo); }
        public static bool SphereCast(Ray ray, float radius) { RaycastHit h; return First(ray, radius, Infinity, DefaultRaycastLayers, out h); }
        public static bool SphereCast(Ray ray, float radius, float distance) { RaycastHit h; return First(ray, radius, distance, DefaultRaycastLayers, out h); }
        public static bool SphereCast(Ray ray, float radius, float distance, int layerMask) { RaycastHit h; return First(ray, radius, distance, layerMask, out h); }
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo) { return First(ray, radius, Infinity, DefaultRaycastLayers, out hitInfo); }
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float distance) { return First(ray, radius, distance, DefaultRaycastLayers, out hitInfo); }
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float distance, int layerMask) { return First(ray, radius, distance, layerMask, out hitInfo); }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction) { return Cast(new Ray(origin, direction), radius, Infinity, DefaultRaycastLayers).ToArray(); }
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float distance) { return Cast(new Ray(origin, direction), radius, distance, DefaultRaycastLayers).ToArray(); }
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float distance, int layerMask) { return Cast(new Ray(origin, direction), radius, distance, layerMask).ToArray(); }
        public static RaycastHit[] SphereCastAll(Ray ray, float radius) { return Cast(ray, radius, Infinity, DefaultRaycastLayers).ToArray(); }
        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float distance) { return Cast(ray, radius, distance, DefaultRaycastLayers).ToArray(); }
        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float distance, int layerMask) { return Cast(ray, radius, distance, layerMask).ToArray(); }

        // CapsuleCast: a sphere swept from the capsule's middle, radius grown to cover the segment
        static Ray CapsuleRay(Vector3 point1, Vector3 point2, Vector3 direction) { return new Ray((point1 + point2) * 0.5f, direction); }
        static float CapsuleRadius(Vector3 point1, Vector3 point2, float radius) { return radius + (point2 - point1).magnitude * 0.5f; }
        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction) { return CapsuleCast(point1, point2, radius, direction, Infinity, DefaultRaycastLayers); }
        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float distance) { return CapsuleCast(point1, point2, radius, direction, distance, DefaultRaycastLayers); }
        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float distance, int layerMask) { RaycastHit h; return First(CapsuleRay(point1, point2, direction), CapsuleRadius(point1, point2, radius), distance, layerMask, out h); }
        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo) { return CapsuleCast(point1, point2, radius, direction, out hitInfo, Infinity, DefaultRaycastLayers); }
        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float distance) { return CapsuleCast(point1, point2, radius, direction, out hitInfo, distance, DefaultRaycastLayers); }
        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) { return First(CapsuleRay(point1, point2, direction), CapsuleRadius(point1, point2, radius), distance, layerMask, out hitInfo); }
        public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction) { return CapsuleCastAll(point1, point2, radius, direction, Infinity, DefaultRaycastLayers); }
        public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float distance) { return CapsuleCastAll(point1, point2, radius, direction, distance, DefaultRaycastLayers); }
        public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float distance, int layerMask) { return Cast(CapsuleRay(point1, point2, direction), CapsuleRadius(point1, point2, radius), distance, layerMask).ToArray(); }

        // overlaps
        public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, AllLayers); }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> r = new List<Collider>();
            foreach (Collider c in Collider.Live())
            {
                if (!c.enabled || c.gameObject == null || !c.gameObject.activeInHierarchy || ((1 << c.gameObject.layer) & layerMask) == 0)
                    continue;
                // Boxes, capsules and mesh colliders are tested by their world bounding box, so a
                // rotated box can count as overlapping where Unity, which uses the exact shape,
                // would not.
                if (c.Overlaps(position, radius))
                    r.Add(c);
            }
            return r.ToArray();
        }

        public static bool CheckSphere(Vector3 position, float radius) { return CheckSphere(position, radius, DefaultRaycastLayers); }
        public static bool CheckSphere(Vector3 position, float radius, int layerMask)
        {
            foreach (Collider c in OverlapSphere(position, radius, layerMask))
                if (!c.isTrigger)
                    return true;
            return false;
        }

        public static bool CheckCapsule(Vector3 start, Vector3 end, float radius) { return CheckCapsule(start, end, radius, DefaultRaycastLayers); }
        public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layerMask)
        {
            if (CheckSphere(start, radius, layerMask) || CheckSphere(end, radius, layerMask))
                return true;
            Vector3 d = end - start;
            // This tests a sphere at each end plus a line between them, so a collider that touches
            // the capsule's side without reaching its axis is missed, unlike Unity's exact capsule
            // test.
            return d.sqrMagnitude > 0f && Linecast(start, end, layerMask);
        }

        // collision filtering (kept)
        static long Pair(int a, int b) { return a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a; }
        public static void IgnoreCollision(Collider collider1, Collider collider2) { IgnoreCollision(collider1, collider2, true); }
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
        {
            if (collider1 == null || collider2 == null)
                return;
            long k = Pair(collider1.GetInstanceID(), collider2.GetInstanceID());
            if (ignore) s_ignoredPairs.Add(k); else s_ignoredPairs.Remove(k);
        }
        public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            long k = Pair(layer1, layer2);
            if (ignore) s_ignoredLayers.Add(k); else s_ignoredLayers.Remove(k);
        }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return s_ignoredLayers.Contains(Pair(layer1, layer2)); }
    }
}
