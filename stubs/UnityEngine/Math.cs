// Stand-in for the engine's math types (UnityEngine): only the members the game calls.
using System;
using System.Globalization;

namespace UnityEngine {

public struct Vector2 {
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }

    public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);

    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
}

public struct Vector3 : IEquatable<Vector3> {
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

    public static Vector3 zero => new Vector3(0f, 0f, 0f);
    public static Vector3 one => new Vector3(1f, 1f, 1f);
    public static Vector3 up => new Vector3(0f, 1f, 0f);
    public static Vector3 forward => new Vector3(0f, 0f, 1f);
    public static Vector3 right => new Vector3(1f, 0f, 0f);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator *(float d, Vector3 a) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
    public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

    public float sqrMagnitude => x * x + y * y + z * z;
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized {
        get {
            float m = magnitude;
            return m < 1e-5f ? zero : this / m;
        }
    }

    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public static Vector3 Cross(Vector3 a, Vector3 b) =>
        new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public static float SqrMagnitude(Vector3 v) => v.sqrMagnitude;
    public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

    public static float Angle(Vector3 from, Vector3 to) {
        double denom = Math.Sqrt((double)from.sqrMagnitude * to.sqrMagnitude);
        if (denom < 1e-15) return 0f;
        double c = Math.Clamp(Dot(from, to) / denom, -1.0, 1.0);
        return (float)(Math.Acos(c) * (180.0 / Math.PI));
    }

    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => LerpUnclamped(a, b, Mathf.Clamp01(t));
    public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t) =>
        new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);

    public static Vector3 Slerp(Vector3 a, Vector3 b, float t) {
        t = Mathf.Clamp01(t);
        float ma = a.magnitude, mb = b.magnitude;
        if (ma < 1e-5f || mb < 1e-5f) return LerpUnclamped(a, b, t);
        Vector3 na = a / ma, nb = b / mb;
        float d = Mathf.Clamp(Dot(na, nb), -1f, 1f);
        if (d > 0.99999f) return LerpUnclamped(a, b, t);
        float mag = ma + (mb - ma) * t;
        if (d < -0.99999f) {
            // Opposite directions: turn about any axis perpendicular to a.
            Vector3 axis = Cross(na, right);
            if (axis.sqrMagnitude < 1e-6f) axis = Cross(na, up);
            return Quaternion.AngleAxis(180f * t, axis.normalized) * na * mag;
        }
        float theta = MathF.Acos(d), s = MathF.Sin(theta);
        Vector3 dir = na * (MathF.Sin((1f - t) * theta) / s) + nb * (MathF.Sin(t * theta) / s);
        return dir.normalized * mag;
    }

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
        Vector3 diff = target - current;
        float dist = diff.magnitude;
        if (dist <= maxDistanceDelta || dist == 0f) return target;
        return current + diff / dist * maxDistanceDelta;
    }

    public static Vector3 ProjectOnPlane(Vector3 vector, Vector3 planeNormal) {
        float sqr = planeNormal.sqrMagnitude;
        if (sqr < 1e-15f) return vector;
        return vector - planeNormal * (Dot(vector, planeNormal) / sqr);
    }

    public bool Equals(Vector3 o) => x.Equals(o.x) && y.Equals(o.y) && z.Equals(o.z);
    public override string ToString() =>
        string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
}

public struct Quaternion {
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

    public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
        a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v) {
        // v' = v + w*t + u x t, with u = (x,y,z) and t = 2 (u x v)
        float tx = 2f * (q.y * v.z - q.z * v.y);
        float ty = 2f * (q.z * v.x - q.x * v.z);
        float tz = 2f * (q.x * v.y - q.y * v.x);
        return new Vector3(
            v.x + q.w * tx + (q.y * tz - q.z * ty),
            v.y + q.w * ty + (q.z * tx - q.x * tz),
            v.z + q.w * tz + (q.x * ty - q.y * tx));
    }

    /// <summary>
    /// Takes the absolute value of the dot product, so q and -q, which give the same rotation,
    /// compare equal here; Unity compares the plain dot product against the same 0.999999
    /// threshold, so in Unity q and -q compare unequal.
    /// </summary>
    public static bool operator ==(Quaternion a, Quaternion b) => MathF.Abs(Dot(a, b)) > 0.999999f;
    public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);

    public static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

    public Quaternion normalized {
        get {
            float m = MathF.Sqrt(x * x + y * y + z * z + w * w);
            return m < 1e-12f ? identity : new Quaternion(x / m, y / m, z / m, w / m);
        }
    }

    public static Quaternion Inverse(Quaternion q) {
        float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
        if (n < 1e-20f) return identity;
        return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
    }

    // q = qY * qX * qZ (Z applied first, then X, then Y)
    public static Quaternion Euler(float x, float y, float z) {
        double hx = x * (Math.PI / 360.0), hy = y * (Math.PI / 360.0), hz = z * (Math.PI / 360.0);
        double sx = Math.Sin(hx), cx = Math.Cos(hx);
        double sy = Math.Sin(hy), cy = Math.Cos(hy);
        double sz = Math.Sin(hz), cz = Math.Cos(hz);
        return new Quaternion(
            (float)(cy * sx * cz + sy * cx * sz),
            (float)(sy * cx * cz - cy * sx * sz),
            (float)(cy * cx * sz - sy * sx * cz),
            (float)(cy * cx * cz + sy * sx * sz));
    }
    public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

    public Vector3 eulerAngles {
        get {
            double n = Math.Sqrt((double)x * x + (double)y * y + (double)z * z + (double)w * w);
            if (n < 1e-12) return Vector3.zero;
            double qx = x / n, qy = y / n, qz = z / n, qw = w / n;
            double m00 = 1 - 2 * (qy * qy + qz * qz);
            double m02 = 2 * (qx * qz + qy * qw);
            double m10 = 2 * (qx * qy + qz * qw);
            double m11 = 1 - 2 * (qx * qx + qz * qz);
            double m12 = 2 * (qy * qz - qx * qw);
            double m20 = 2 * (qx * qz - qy * qw);
            double m22 = 1 - 2 * (qx * qx + qy * qy);
            double sinX = Math.Clamp(-m12, -1.0, 1.0);
            double ex, ey, ez;
            if (Math.Abs(sinX) < 0.999999) {
                ex = Math.Asin(sinX);
                ey = Math.Atan2(m02, m22);
                ez = Math.Atan2(m10, m11);
            } else {
                // Gimbal lock: put all remaining rotation into Y.
                ex = sinX > 0 ? Math.PI / 2 : -Math.PI / 2;
                ey = Math.Atan2(-m20, m00);
                ez = 0;
            }
            const double r2d = 180.0 / Math.PI;
            return new Vector3(Wrap(ex * r2d), Wrap(ey * r2d), Wrap(ez * r2d));
        }
    }

    static float Wrap(double deg) {
        double d = deg % 360.0;
        if (d < 0) d += 360.0;
        float f = (float)d;
        return f >= 360f ? 0f : f;
    }

    public static Quaternion AngleAxis(float angle, Vector3 axis) {
        Vector3 n = axis.normalized;
        if (n.sqrMagnitude < 1e-10f) return identity;
        double h = angle * (Math.PI / 360.0);
        float s = (float)Math.Sin(h);
        return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(h));
    }

    /// <summary>
    /// Unity returns 0 whenever the absolute dot product exceeds 0.999999, that is for angles under
    /// about 0.16 degrees, and does not divide by the norms; this stub divides by both norms and
    /// returns 0 only past 1 - 1e-12, so it reports small angles that Unity rounds to zero, and
    /// RotateTowards inherits this.
    /// </summary>
    public static float Angle(Quaternion a, Quaternion b) {
        double d = Math.Abs((double)a.x * b.x + (double)a.y * b.y + (double)a.z * b.z + (double)a.w * b.w);
        double na = Math.Sqrt((double)a.x * a.x + (double)a.y * a.y + (double)a.z * a.z + (double)a.w * a.w);
        double nb = Math.Sqrt((double)b.x * b.x + (double)b.y * b.y + (double)b.z * b.z + (double)b.w * b.w);
        if (na < 1e-12 || nb < 1e-12) return 0f;
        d = Math.Min(d / (na * nb), 1.0);
        if (d > 1.0 - 1e-12) return 0f;
        return (float)(Math.Acos(d) * 2.0 * (180.0 / Math.PI));
    }

    public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection) {
        Vector3 f = fromDirection.normalized, t = toDirection.normalized;
        if (f.sqrMagnitude < 0.5f || t.sqrMagnitude < 0.5f) return identity;
        float d = Vector3.Dot(f, t);
        if (d < -0.999999f) {
            Vector3 axis = Vector3.Cross(Vector3.right, f);
            if (axis.sqrMagnitude < 1e-6f) axis = Vector3.Cross(Vector3.up, f);
            return AngleAxis(180f, axis);
        }
        Vector3 c = Vector3.Cross(f, t);
        return new Quaternion(c.x, c.y, c.z, 1f + d).normalized;
    }

    public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);

    public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) {
        Vector3 f = forward.normalized;
        // A zero forward vector gives identity silently here; Unity also returns identity but logs
        // that the viewing vector is zero.
        if (f.sqrMagnitude < 0.5f) return identity;
        Vector3 r = Vector3.Cross(upwards, f);
        if (r.sqrMagnitude < 1e-10f) return FromToRotation(Vector3.forward, f);
        r = r.normalized;
        Vector3 u = Vector3.Cross(f, r);
        return FromMatrix(r.x, u.x, f.x, r.y, u.y, f.y, r.z, u.z, f.z);
    }

    // Columns of the matrix are the rotated X, Y and Z axes.
    static Quaternion FromMatrix(float m00, float m01, float m02, float m10, float m11, float m12,
                                 float m20, float m21, float m22) {
        float trace = m00 + m11 + m22;
        Quaternion q;
        if (trace > 0f) {
            float s = MathF.Sqrt(trace + 1f) * 2f;
            q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
        } else if (m00 > m11 && m00 > m22) {
            float s = MathF.Sqrt(1f + m00 - m11 - m22) * 2f;
            q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
        } else if (m11 > m22) {
            float s = MathF.Sqrt(1f + m11 - m00 - m22) * 2f;
            q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
        } else {
            float s = MathF.Sqrt(1f + m22 - m00 - m11) * 2f;
            q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
        }
        return q.normalized;
    }

    public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => SlerpUnclamped(a, b, Mathf.Clamp01(t));

    public static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t) {
        float d = Dot(a, b);
        if (d < 0f) { b = new Quaternion(-b.x, -b.y, -b.z, -b.w); d = -d; }
        float wa, wb;
        if (d > 0.9995f) {
            wa = 1f - t; wb = t;
        } else {
            float theta = MathF.Acos(MathF.Min(d, 1f)), s = MathF.Sin(theta);
            wa = MathF.Sin((1f - t) * theta) / s;
            wb = MathF.Sin(t * theta) / s;
        }
        return new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb,
                              a.z * wa + b.z * wb, a.w * wa + b.w * wb).normalized;
    }

    public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
        t = Mathf.Clamp01(t);
        if (Dot(a, b) < 0f) b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
        return new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t,
                              a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t).normalized;
    }

    public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta) {
        float angle = Angle(from, to);
        if (angle == 0f || angle <= maxDegreesDelta) return to;
        return SlerpUnclamped(from, to, maxDegreesDelta / angle);
    }
}

public static class Mathf {
    public const float PI = MathF.PI;

    public static float Abs(float f) => MathF.Abs(f);
    public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    public static float Clamp01(float value) => value < 0f ? 0f : value > 1f ? 1f : value;
    public static float MoveTowards(float current, float target, float maxDelta) {
        if (MathF.Abs(target - current) <= maxDelta) return target;
        return current + Sign(target - current) * maxDelta;
    }
    public static float Sin(float f) => MathF.Sin(f);
    public static float Sign(float f) => f >= 0f ? 1f : -1f;
    public static int CeilToInt(float f) => (int)MathF.Ceiling(f);
}

public struct Rect {
    float _x, _y, _w, _h;
    public Rect(float x, float y, float width, float height) { _x = x; _y = y; _w = width; _h = height; }
    public Vector2 min => new Vector2(_x, _y);
    public Vector2 max => new Vector2(_x + _w, _y + _h);
}

public struct Ray {
    Vector3 _origin, _direction;
    public Ray(Vector3 origin, Vector3 direction) { _origin = origin; _direction = direction.normalized; }
    public Vector3 origin { get => _origin; set => _origin = value; }
    public Vector3 direction { get => _direction; set => _direction = value.normalized; }
    public Vector3 GetPoint(float distance) => _origin + _direction * distance;
}

public struct Plane {
    Vector3 _normal;
    float _distance;
    public Plane(Vector3 inNormal, Vector3 inPoint) {
        _normal = inNormal.normalized;
        _distance = -Vector3.Dot(_normal, inPoint);
    }
    public bool Raycast(Ray ray, out float enter) {
        float vdot = Vector3.Dot(ray.direction, _normal);
        // Rays within 1e-6 of parallel count as misses here; Unity checks the dot product against
        // 0 with Mathf.Approximately, which only catches values within a few multiples of
        // float.Epsilon, so nearly parallel rays that Unity reports as hits with a large enter
        // return false in this stub.
        if (MathF.Abs(vdot) < 1e-6f) { enter = 0f; return false; }
        enter = -(Vector3.Dot(ray.origin, _normal) + _distance) / vdot;
        return enter > 0f;
    }
}

public struct Color : IEquatable<Color> {
    public float r, g, b, a;
    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

    public static Color white => new Color(1f, 1f, 1f, 1f);
    public static Color red => new Color(1f, 0f, 0f, 1f);
    public static Color green => new Color(0f, 1f, 0f, 1f);

    public static bool operator ==(Color x, Color y) {
        float dr = x.r - y.r, dg = x.g - y.g, db = x.b - y.b, da = x.a - y.a;
        return dr * dr + dg * dg + db * db + da * da < 1e-10f;
    }
    public static bool operator !=(Color x, Color y) => !(x == y);

    public bool Equals(Color o) => r.Equals(o.r) && g.Equals(o.g) && b.Equals(o.b) && a.Equals(o.a);
    public override string ToString() =>
        string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
}

}
