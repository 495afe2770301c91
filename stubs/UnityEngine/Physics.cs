// Stand-in for the Unity engine's physics: bodies that move and fall each fixed step, colliders
// as spheres or boxes around their transforms, ignored pairs and ray casts.
using System;

namespace UnityEngine
{
    public class PhysicMaterial : Object { }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public Vector3 velocity;
        public bool useGravity = true;
        Vector3 force;

        public void AddForce(Vector3 f) { force += f; }

        internal void Step(float dt)
        {
            velocity += force * (dt / mass);
            force = Vector3.zero;
            // Gravity here is a fixed (0, -9.81, 0), not Unity's settable Physics.gravity.
            if (useGravity) velocity += new Vector3(0f, -9.81f, 0f) * dt;
            transform.position += velocity * dt;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public PhysicMaterial material;

        /// <summary>The outward normal at a point on this collider's surface.</summary>
        internal virtual Vector3 Normal(Vector3 point)
        {
            Vector3 d = point - transform.position, h = transform.lossyScale * 0.5f;
            float x = Math.Abs(d.x / h.x), y = Math.Abs(d.y / h.y), z = Math.Abs(d.z / h.z);
            if (x >= y && x >= z) return new Vector3(Math.Sign(d.x), 0f, 0f);
            return y >= z ? new Vector3(0f, Math.Sign(d.y), 0f) : new Vector3(0f, 0f, Math.Sign(d.z));
        }

        /// <summary>The distance along the ray where it enters this collider, or -1.</summary>
        internal virtual float Enter(Ray ray)
        {
            Vector3 c = transform.position, e = transform.lossyScale * 0.5f;
            double near = double.MinValue, far = double.MaxValue;
            float[] o = { ray.origin.x - c.x, ray.origin.y - c.y, ray.origin.z - c.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z }, h = { Math.Abs(e.x), Math.Abs(e.y), Math.Abs(e.z) };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9) { if (Math.Abs(o[i]) > h[i]) return -1f; continue; }
                double t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far && near > 0 ? (float)near : -1f;
        }
    }

    /// <summary>
    /// Unlike Unity's BoxCollider, this box has no center or size: it spans the transform's
    /// lossyScale around its position, and Normal and Enter ignore rotation.
    /// </summary>
    public class BoxCollider : Collider { }

    public class SphereCollider : Collider
    {
        /// <summary>
        /// The sphere is always centred on the transform; Unity's center offset does not exist
        /// here.
        /// </summary>
        public float radius = 0.5f;

        internal override Vector3 Normal(Vector3 point) { return (point - transform.position).normalized; }

        internal override float Enter(Ray ray)
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            Vector3 oc = ray.origin - transform.position;
            float b = Vector3.Dot(oc, ray.direction), disc = b * b - (oc.sqrMagnitude - r * r);
            if (disc < 0 || r <= 0) return -1f;
            float t = -b - (float)Math.Sqrt(disc);
            return t > 0 ? t : -1f;
        }
    }

    public class Collision
    {
        public Collider collider;
        public Collision(Collider collider) { this.collider = collider; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        public static void IgnoreCollision(Collider collider1, Collider collider2) { Engine.ignored.Add((collider1, collider2)); }
        internal static bool Ignores(Collider a, Collider b) { return Engine.ignored.Contains((a, b)) || Engine.ignored.Contains((b, a)); }

        /// <summary>The nearest enabled collider that the ray enters.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                float t = c.enabled ? c.Enter(ray) : -1f;
                if (t >= 0 && t < hitInfo.distance)
                {
                    hitInfo.distance = t;
                    hitInfo.collider = c;
                    hitInfo.point = ray.origin + ray.direction * t;
                    hitInfo.normal = c.Normal(hitInfo.point);
                }
            }
            return hitInfo.collider != null;
        }
    }
}
