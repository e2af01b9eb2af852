// Stand-in for UnityEngine.Quaternion (the Unity engine is not available here).
// Unity's conventions: left-handed axes (x right, y up, z forward); Euler angles in degrees applied
// around z, then x, then y.
using System;
using System.Globalization;

namespace UnityEngine {
    [Serializable]
    public struct Quaternion : IEquatable<Quaternion> {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        internal static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

        public static Quaternion AngleAxis(float angle, Vector3 axis) {
            Vector3 n = axis.normalized;
            if (n.sqrMagnitude == 0f) return identity;
            float half = angle * Mathf.Deg2Rad * 0.5f;
            float s = (float)Math.Sin(half);
            return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
        }

        public static Quaternion Euler(float x, float y, float z) {
            return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
        }

        public Vector3 eulerAngles {
            get {
                float m12 = 2f * (y * z - w * x);
                float m02 = 2f * (x * z + w * y);
                float m22 = 1f - 2f * (x * x + y * y);
                float m10 = 2f * (x * y + w * z);
                float m11 = 1f - 2f * (x * x + z * z);
                float m00 = 1f - 2f * (y * y + z * z);
                float m20 = 2f * (x * z - w * y);
                float ex, ey, ez;
                float sx = Mathf.Clamp(-m12, -1f, 1f);
                ex = (float)Math.Asin(sx);
                if (Math.Abs(sx) < 0.99999f) {
                    ey = (float)Math.Atan2(m02, m22);
                    ez = (float)Math.Atan2(m10, m11);
                } else {
                    ey = (float)Math.Atan2(-m20, m00);
                    ez = 0f;
                }
                return new Vector3(To360(ex * Mathf.Rad2Deg), To360(ey * Mathf.Rad2Deg), To360(ez * Mathf.Rad2Deg));
            }
        }

        static float To360(float a) {
            a %= 360f;
            if (a < 0f) a += 360f;
            if (a >= 360f) a -= 360f;
            return a;
        }

        public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }

        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) {
            Vector3 f = forward.normalized;
            // A zero forward vector gives the identity here without the "viewing vector is zero"
            // console message Unity logs.
            if (f.sqrMagnitude == 0f) return identity;
            Vector3 r = Vector3.Cross(upwards, f);
            if (r.sqrMagnitude < 1E-10f) {
                // Up parallel to forward: turn from the identity's forward instead.
                return FromToRotation(Vector3.forward, f);
            }
            r = r.normalized;
            Vector3 u = Vector3.Cross(f, r);
            return FromBasis(r, u, f);
        }

        // The rotation whose matrix has the columns r, u, f.
        static Quaternion FromBasis(Vector3 r, Vector3 u, Vector3 f) {
            float m00 = r.x, m01 = u.x, m02 = f.x;
            float m10 = r.y, m11 = u.y, m12 = f.y;
            float m20 = r.z, m21 = u.z, m22 = f.z;
            float trace = m00 + m11 + m22;
            Quaternion q;
            if (trace > 0f) {
                float s = (float)Math.Sqrt(trace + 1f) * 2f;
                q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
            } else if (m00 > m11 && m00 > m22) {
                float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
                q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
            } else if (m11 > m22) {
                float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
                q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
            } else {
                float s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
                q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
            }
            return Normalize(q);
        }

        internal static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection) {
            Vector3 a = fromDirection.normalized;
            Vector3 b = toDirection.normalized;
            float d = Vector3.Dot(a, b);
            if (d >= 1f - 1E-6f) return identity;
            if (d <= -1f + 1E-6f) {
                Vector3 axis = Vector3.Cross(Vector3.right, a);
                if (axis.sqrMagnitude < 1E-6f) axis = Vector3.Cross(Vector3.up, a);
                return AngleAxis(180f, axis);
            }
            Vector3 c = Vector3.Cross(a, b);
            return Normalize(new Quaternion(c.x, c.y, c.z, 1f + d));
        }

        internal static Quaternion Normalize(Quaternion q) {
            float m = (float)Math.Sqrt(Dot(q, q));
            if (m < Mathf.Epsilon) return identity;
            return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }

        internal static Quaternion Inverse(Quaternion q) {
            float n = Dot(q, q);
            if (n == 0f) return identity;
            return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        internal static float Angle(Quaternion a, Quaternion b) {
            float dot = Math.Min(Math.Abs(Dot(a, b)), 1f);
            return dot > 0.999999f ? 0f : (float)Math.Acos(dot) * 2f * Mathf.Rad2Deg;
        }

        internal static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t) {
            float cos = Dot(a, b);
            if (cos < 0f) {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
                cos = -cos;
            }
            float k0, k1;
            if (cos > 0.9995f) {
                k0 = 1f - t;
                k1 = t;
            } else {
                float theta = (float)Math.Acos(cos);
                float sin = (float)Math.Sin(theta);
                k0 = (float)Math.Sin((1f - t) * theta) / sin;
                k1 = (float)Math.Sin(t * theta) / sin;
            }
            return Normalize(new Quaternion(a.x * k0 + b.x * k1, a.y * k0 + b.y * k1, a.z * k0 + b.z * k1, a.w * k0 + b.w * k1));
        }

        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta) {
            float angle = Angle(from, to);
            if (angle == 0f) return to;
            return SlerpUnclamped(from, to, Math.Min(1f, maxDegreesDelta / angle));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v) {
            // v' = v + 2w(u x v) + 2u x (u x v), u = (x, y, z)
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = 2f * Vector3.Cross(u, v);
            return v + q.w * t + Vector3.Cross(u, t);
        }

        public static bool operator ==(Quaternion a, Quaternion b) { return Dot(a, b) > 0.999999f; }
        public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }

        public bool Equals(Quaternion other) { return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z) && w.Equals(other.w); }
        public override bool Equals(object other) { return other is Quaternion q && Equals(q); }
        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }
        public override string ToString() {
            return string.Format(CultureInfo.InvariantCulture, "({0:F5}, {1:F5}, {2:F5}, {3:F5})", x, y, z, w);
        }
    }
}
