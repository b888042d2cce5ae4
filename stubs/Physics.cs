// Stand-in for Unity's physics (UnityEngine): bodies and colliders keep their state, and ray and sphere
// queries test collider bounds. There is no simulation: the host delivers contacts as the engine would.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1f;
        /// <summary>
        /// AddForce changes velocity even when isKinematic is set, whereas Unity ignores forces on
        /// kinematic bodies.
        /// </summary>
        public bool useGravity = true, isKinematic;

        // A force acts over one fixed step of 0.02 s.
        public void AddForce(Vector3 force) => velocity += force / mass * 0.02f;

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
            Vector3 away = transform.position - (explosionPosition - Vector3.up * upwardsModifier);
            float d = Vector3.Distance(transform.position, explosionPosition);
            if (d <= explosionRadius) AddForce(away.normalized * explosionForce * (1 - d / explosionRadius));
        }
    }

    public class PhysicMaterial : Object
    {
    }

    public class Collider : Behaviour
    {
        public PhysicMaterial material;
        internal virtual Vector3 Center => Vector3.zero;
        internal virtual Vector3 Size => Vector3.zero;

        // Distance along the ray to the collider's box, in its own space.
        internal virtual float Hit(Ray ray)
        {
            Vector3 o = transform.InverseTransformPoint(ray.origin) - Center;
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - Center - o;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { Size.x / 2, Size.y / 2, Size.z / 2 };
            for (int i = 0; i < 3; i++)
            {
                if (MathF.Abs(ds[i]) < 1e-7f) { if (MathF.Abs(os[i]) > hs[i]) return -1; continue; }
                float a = (-hs[i] - os[i]) / ds[i], b = (hs[i] - os[i]) / ds[i];
                near = MathF.Max(near, MathF.Min(a, b));
                far = MathF.Min(far, MathF.Max(a, b));
            }
            // A ray that starts inside the box reports a hit at distance 0, whereas Unity's
            // raycasts do not detect colliders that contain the ray's origin.
            return near <= far && far >= 0 ? MathF.Max(near, 0) : -1;
        }

        internal virtual bool Reaches(Vector3 centre, float radius)
        {
            Vector3 p = transform.InverseTransformPoint(centre) - Center, h = Size / 2;
            Vector3 q = new Vector3(Math.Clamp(p.x, -h.x, h.x), Math.Clamp(p.y, -h.y, h.y), Math.Clamp(p.z, -h.z, h.z));
            return Vector3.Distance(transform.TransformPoint(q + Center), centre) <= radius;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override Vector3 Center => center;
        internal override Vector3 Size => size;
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2f;
        /// <summary>
        /// The capsule is tested as a box centred on the object. Unity tests the rounded shape and
        /// honours the capsule's center.
        /// </summary>
        internal override Vector3 Size => new Vector3(radius * 2, height, radius * 2);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * MathF.Max(MathF.Abs(s.x), MathF.Max(MathF.Abs(s.y), MathF.Abs(s.z))); } }

        internal override float Hit(Ray ray)
        {
            Vector3 m = ray.origin - transform.TransformPoint(center);
            float b = Vector3.Dot(m, ray.direction), c = Vector3.Dot(m, m) - WorldRadius * WorldRadius, disc = b * b - c;
            if (disc < 0 || (c > 0 && b > 0)) return -1;
            return MathF.Max(-b - MathF.Sqrt(disc), 0);
        }

        internal override bool Reaches(Vector3 centre, float r) => Vector3.Distance(transform.TransformPoint(center), centre) <= r + WorldRadius;
    }

    public struct WheelHit
    {
        public Vector3 point;
    }

    public class WheelCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, suspensionDistance = 0.3f, rpm, brakeTorque, motorTorque, steerAngle;

        // Nothing is simulated, so a wheel never finds the ground.
        public bool GetGroundHit(out WheelHit hit)
        {
            hit = default;
            return false;
        }
    }

    public class FixedJoint : Component
    {
        public float breakForce, breakTorque;
        public Rigidbody connectedBody;
    }

    public class Collision
    {
        public Collision(GameObject other, Vector3 relativeVelocity)
        {
            gameObject = other;
            this.relativeVelocity = relativeVelocity;
        }

        public GameObject gameObject { get; }
        public Vector3 relativeVelocity { get; }
        public Transform transform => gameObject.transform;
        public Rigidbody rigidbody => gameObject.GetComponent<Rigidbody>();
    }

    public static class LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int> { ["Default"] = 0 };
        public static int NameToLayer(string layerName)
        {
            // An unknown name is given a new number, starting at 8, instead of the -1 that Unity
            // returns for an undefined layer.
            if (!layers.TryGetValue(layerName, out int n)) layers[layerName] = n = layers.Count + 7;
            return n;
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        static IEnumerable<Collider> Colliders(int layerMask) => Host.Live()
            .SelectMany(g => g.components.OfType<Collider>())
            .Where(c => c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask = -1)
        {
            hitInfo = default;
            float best = maxDistance;
            foreach (Collider c in Colliders(layerMask))
            {
                float d = c.Hit(ray);
                if (d >= 0 && d <= best)
                {
                    best = d;
                    hitInfo = new RaycastHit { collider = c, point = ray.origin + ray.direction * d };
                }
            }
            return hitInfo.collider;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) =>
            Raycast(new Ray(origin, direction), out hitInfo, maxDistance);

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Colliders(-1).Where(c => c.Reaches(position, radius)).ToArray();
    }
}
