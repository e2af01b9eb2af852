// Stand-in for UnityEngine.Physics, Collider, BoxCollider, RaycastHit and Rigidbody (the Unity engine is not available here).
// Colliders are boxes: a BoxCollider is the oriented box of its center/size on its transform.
// Queries really test those boxes; there is no simulation (a Rigidbody only stores its values).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        UseGlobal,
        Ignore,
        Collide
    }

    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5,
        Impulse = 1,
        VelocityChange = 2
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;
        internal float m_Distance;
        internal Vector3 m_Point;
        internal Vector3 m_Normal;

        public Collider collider { get { return m_Collider; } }
        public float distance { get { return m_Distance; } }
        public Vector3 point { get { return m_Point; } }
        public Vector3 normal { get { return m_Normal; } }
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
    }

    /// <summary>
    /// A box in world space: center, three unit axes and the half size along each.
    /// </summary>
    internal struct WorldBox
    {
        public Vector3 center;
        public Vector3 axisX, axisY, axisZ;
        public float extentX, extentY, extentZ;

        public WorldBox(Vector3 center, Quaternion rotation, Vector3 halfExtents)
        {
            this.center = center;
            axisX = rotation * new Vector3(1, 0, 0);
            axisY = rotation * new Vector3(0, 1, 0);
            axisZ = rotation * new Vector3(0, 0, 1);
            extentX = System.Math.Abs(halfExtents.x);
            extentY = System.Math.Abs(halfExtents.y);
            extentZ = System.Math.Abs(halfExtents.z);
        }

        public Vector3 Axis(int i) { return i == 0 ? axisX : (i == 1 ? axisY : axisZ); }

        public float Extent(int i) { return i == 0 ? extentX : (i == 1 ? extentY : extentZ); }
    }

    public class Collider : Component
    {
        // Every collider ever made; queries skip the destroyed, disabled and inactive ones.
        static readonly List<Collider> all = new List<Collider>();

        bool m_Enabled = true;

        public Collider()
        {
            all.Add(this);
        }

        public bool enabled {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isTrigger { get; set; }

        /// <summary>
        /// The collider's shape as a world box; false if it has none.
        /// </summary>
        internal virtual bool GetWorldBox(out WorldBox box)
        {
            box = default(WorldBox);
            return false;
        }

        /// <summary>
        /// The colliders that take part in queries with this layer mask.
        /// </summary>
        internal static List<Collider> Active(int layerMask, QueryTriggerInteraction triggers)
        {
            List<Collider> result = new List<Collider>();
            for (int i = all.Count - 1; i >= 0; i--) {
                Collider c = all[i];
                if (c == null) {
                    // Destroyed: forget it.
                    all.RemoveAt(i);
                    continue;
                }
                if (!c.m_Enabled || !c.gameObject.activeInHierarchy)
                    continue;
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                if (c.isTrigger && triggers == QueryTriggerInteraction.Ignore)
                    continue;
                result.Add(c);
            }
            result.Reverse();
            return result;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = new Vector3(0, 0, 0);
        public Vector3 size { get; set; } = new Vector3(1, 1, 1);

        internal override bool GetWorldBox(out WorldBox box)
        {
            Transform t = transform;
            Vector3 scale = t.lossyScale;
            Quaternion rotation = t.rotation;
            Vector3 scaledCenter = new Vector3(center.x * scale.x, center.y * scale.y, center.z * scale.z);
            Vector3 half = new Vector3(size.x * scale.x * 0.5f, size.y * scale.y * 0.5f, size.z * scale.z * 0.5f);
            box = new WorldBox(t.position + rotation * scaledCenter, rotation, half);
            return true;
        }
    }

    public static class Physics
    {
        // Boxes that only touch (overlap by less than this) do not count as overlapping, so an
        // object filling a grid cell does not also claim the cells beside it.
        const float touchTolerance = 1e-4f;

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            Vector3 origin = ray.origin;
            Vector3 direction = ray.direction.normalized;
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Collider.Active(layerMask, queryTriggerInteraction)) {
                WorldBox box;
                if (!c.GetWorldBox(out box))
                    continue;
                float distance;
                Vector3 normal;
                if (RayBox(origin, direction, box, out distance, out normal) && distance <= maxDistance) {
                    RaycastHit hit = new RaycastHit();
                    hit.m_Collider = c;
                    hit.m_Distance = distance;
                    hit.m_Point = origin + direction * distance;
                    hit.m_Normal = normal;
                    hits.Add(hit);
                }
            }
            return hits.ToArray();
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask)
        {
            WorldBox query = new WorldBox(center, orientation, halfExtents);
            List<Collider> result = new List<Collider>();
            foreach (Collider c in Collider.Active(layerMask, QueryTriggerInteraction.UseGlobal)) {
                WorldBox box;
                if (c.GetWorldBox(out box) && BoxesOverlap(query, box))
                    result.Add(c);
            }
            return result.ToArray();
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask)
        {
            foreach (Collider c in Collider.Active(layerMask, QueryTriggerInteraction.UseGlobal)) {
                WorldBox box;
                if (c.GetWorldBox(out box) && SphereBox(position, radius, box))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Slab test in the box's own axes. A ray that starts inside the box does not hit it (as in
        /// Unity).
        /// </summary>
        static bool RayBox(Vector3 origin, Vector3 direction, WorldBox box, out float distance, out Vector3 normal)
        {
            distance = 0;
            normal = new Vector3(0, 0, 0);
            Vector3 offset = origin - box.center;
            float tEnter = float.NegativeInfinity;
            float tExit = float.PositiveInfinity;
            Vector3 enterNormal = new Vector3(0, 0, 0);
            for (int i = 0; i < 3; i++) {
                Vector3 axis = box.Axis(i);
                float e = box.Extent(i);
                float o = Vector3.Dot(offset, axis);
                float d = Vector3.Dot(direction, axis);
                if (System.Math.Abs(d) < 1e-9f) {
                    if (o < -e || o > e)
                        return false;
                    continue;
                }
                float t1 = (-e - o) / d;
                float t2 = (e - o) / d;
                Vector3 n1 = axis * -1f;
                if (t1 > t2) {
                    float s = t1; t1 = t2; t2 = s;
                    n1 = axis;
                }
                if (t1 > tEnter) {
                    tEnter = t1;
                    enterNormal = n1;
                }
                if (t2 < tExit)
                    tExit = t2;
                if (tEnter > tExit)
                    return false;
            }
            if (tEnter < 0)
                return false;
            distance = tEnter;
            normal = enterNormal;
            return true;
        }

        /// <summary>
        /// Separating-axis test of two oriented boxes (the 3 + 3 face axes and the 9 edge cross
        /// products).
        /// </summary>
        static bool BoxesOverlap(WorldBox a, WorldBox b)
        {
            Vector3 t = b.center - a.center;
            for (int i = 0; i < 3; i++) {
                if (Separated(a.Axis(i), t, a, b))
                    return false;
                if (Separated(b.Axis(i), t, a, b))
                    return false;
            }
            for (int i = 0; i < 3; i++) {
                for (int j = 0; j < 3; j++) {
                    Vector3 axis = Vector3.Cross(a.Axis(i), b.Axis(j));
                    float length = (float)System.Math.Sqrt(Vector3.Dot(axis, axis));
                    // Parallel edges give no new axis; the face axes cover that case.
                    if (length < 1e-5f)
                        continue;
                    if (Separated(axis * (1f / length), t, a, b))
                        return false;
                }
            }
            return true;
        }

        static bool Separated(Vector3 axis, Vector3 t, WorldBox a, WorldBox b)
        {
            float distance = System.Math.Abs(Vector3.Dot(t, axis));
            return distance >= Radius(a, axis) + Radius(b, axis) - touchTolerance;
        }

        static float Radius(WorldBox box, Vector3 axis)
        {
            return box.extentX * System.Math.Abs(Vector3.Dot(box.axisX, axis))
                + box.extentY * System.Math.Abs(Vector3.Dot(box.axisY, axis))
                + box.extentZ * System.Math.Abs(Vector3.Dot(box.axisZ, axis));
        }

        static bool SphereBox(Vector3 position, float radius, WorldBox box)
        {
            Vector3 offset = position - box.center;
            float outside = 0;
            for (int i = 0; i < 3; i++) {
                float o = Vector3.Dot(offset, box.Axis(i));
                float e = box.Extent(i);
                float beyond = o > e ? o - e : (o < -e ? -e - o : 0);
                outside += beyond * beyond;
            }
            return outside < radius * radius;
        }
    }

    /// <summary>
    /// Stores what it is given; nothing moves it.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float maxAngularVelocity { get; set; } = 7;

        // There is no simulation, so forces and torques change nothing.
        public void AddForce(Vector3 force, ForceMode mode) { }

        public void AddTorque(Vector3 torque, ForceMode mode) { }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode) { }
    }
}
