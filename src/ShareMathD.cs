using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Plane geometry of the plan.
/// </summary>
public class ShareMathD
{
    /// <summary>
    /// The area a polygon encloses (shoelace formula), in squared plan units.
    /// </summary>
    public float PolygonAreas(Vector2[] points)
    {
        float sum = 0;
        for (int i = 0; i < points.Length; i++)
        {
            Vector2 a = points[i];
            Vector2 b = points[(i + 1) % points.Length];
            sum += a.x * b.y - b.x * a.y;
        }
        return Mathf.Abs(sum) / 2f;
    }

    public Vector2 GetCenterPoint(Vector2 a, Vector2 b)
    {
        return (a + b) / 2f;
    }

    public float DistanceLine(Vector2 a, Vector2 b)
    {
        return Vector2.Distance(a, b);
    }

    /// <summary>
    /// A number written with a dot as the decimal mark, whatever the culture.
    /// </summary>
    public float StringToFloat(string value)
    {
        return float.Parse(value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The direction from b to a, in degrees, 0 to 360 counter-clockwise from +x (a ruler leg at
    /// a turned by this + 180 runs towards b).
    /// </summary>
    public float anglefromLine(Vector2 a, Vector2 b)
    {
        float angle = Mathf.Atan2(a.y - b.y, a.x - b.x) * Mathf.Rad2Deg;
        return angle < 0 ? angle + 360f : angle;
    }

    /// <summary>
    /// The angle at vertex between the lines to a and to b, in degrees (0 to 180).
    /// </summary>
    public float Angle(Vector2 vertex, Vector2 a, Vector2 b)
    {
        Vector2 u = a - vertex, v = b - vertex;
        float lengths = u.magnitude * v.magnitude;
        if (lengths == 0)
        {
            return 0;
        }
        float cos = Mathf.Clamp((u.x * v.x + u.y * v.y) / lengths, -1f, 1f);
        return (float)System.Math.Acos(cos) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// p turned about center by angle degrees (counter-clockwise).
    /// </summary>
    public Vector2 GetPointByAngle(Vector2 center, Vector2 p, float angle)
    {
        float rad = angle * Mathf.Deg2Rad;
        float cos = Mathf.Cos(rad), sin = Mathf.Sin(rad);
        Vector2 d = p - center;
        return new Vector2(center.x + d.x * cos - d.y * sin, center.y + d.x * sin + d.y * cos);
    }

    /// <summary>
    /// The point dist from begin along the line from begin towards end (dist may pass either end).
    /// </summary>
    public Vector2 GetPointByMarginSegmentBeginPointTo2D(Vector2 begin, Vector2 end, float dist)
    {
        return begin + (end - begin).normalized * dist;
    }

    /// <summary>
    /// The point dist from begin along the line from begin towards end, in space.
    /// </summary>
    public Vector3 GetPointByMarginSegmentBeginPoint(Vector3 begin, Vector3 end, float dist)
    {
        return begin + (end - begin).normalized * dist;
    }

    /// <summary>
    /// The distance from p to the line through a and b.
    /// </summary>
    public float GetPointToLineDistance(Vector2 a, Vector2 b, Vector2 p)
    {
        Vector2 d = b - a;
        if (d.magnitude == 0)
        {
            return Vector2.Distance(a, p);
        }
        return Mathf.Abs(Cross(d, p - a)) / d.magnitude;
    }

    /// <summary>
    /// The foot of the perpendicular from p on the line through a and b; onSegment tells whether
    /// it lies between a and b.
    /// </summary>
    public Vector2 GetVerticalIntersectionPoint(Vector2 a, Vector2 b, Vector2 p, out bool onSegment)
    {
        Vector2 d = b - a;
        float len2 = d.x * d.x + d.y * d.y;
        float t = len2 == 0 ? 0 : ((p.x - a.x) * d.x + (p.y - a.y) * d.y) / len2;
        onSegment = t >= 0 && t <= 1;
        return a + d * t;
    }

    /// <summary>
    /// The foot of the perpendicular from p on the line through a and b, extended past its ends;
    /// onSegment tells whether it lies between a and b.
    /// </summary>
    public Vector2 GetVerticalIntersectionPointExtensionCord(Vector2 a, Vector2 b, Vector2 p, out bool onSegment)
    {
        return GetVerticalIntersectionPoint(a, b, p, out onSegment);
    }

    /// <summary>
    /// Where the segments a1-a2 and b1-b2 cross: 1 when they do (point set), 0 when not.
    /// </summary>
    public int GetIntersections(Vector2 a1, Vector2 a2, Vector2 b1, Vector2 b2, out Vector2 point)
    {
        point = Vector2.zero;
        Vector2 r = a2 - a1, s = b2 - b1;
        float denom = Cross(r, s);
        if (Mathf.Abs(denom) < 1e-6f)
        {
            return 0;
        }
        float t = Cross(b1 - a1, s) / denom;
        float u = Cross(b1 - a1, r) / denom;
        if (t < 0 || t > 1 || u < 0 || u > 1)
        {
            return 0;
        }
        point = a1 + r * t;
        return 1;
    }

    /// <summary>
    /// Where the lines through a1-a2 and b1-b2 meet; false when they are parallel.
    /// </summary>
    public bool GetCrossPoint(Vector2 a1, Vector2 a2, Vector2 b1, Vector2 b2, out Vector2 point)
    {
        point = Vector2.zero;
        Vector2 r = a2 - a1, s = b2 - b1;
        float denom = Cross(r, s);
        if (Mathf.Abs(denom) < 1e-6f)
        {
            return false;
        }
        point = a1 + r * (Cross(b1 - a1, s) / denom);
        return true;
    }

    /// <summary>
    /// Whether the three points lie on one line.
    /// </summary>
    public bool ThreePointInLine(Vector2 a, Vector2 b, Vector2 c)
    {
        return Mathf.Abs(Cross(b - a, c - a)) < 1e-3f;
    }

    /// <summary>
    /// Whether p lies on the segment from a to b.
    /// </summary>
    public bool CheckPointInSegment(Vector2 a, Vector2 b, Vector2 p)
    {
        if (!ThreePointInLine(a, b, p))
        {
            return false;
        }
        Vector2 d = b - a;
        float t = (p.x - a.x) * d.x + (p.y - a.y) * d.y;
        return t >= -1e-3f && t <= d.x * d.x + d.y * d.y + 1e-3f;
    }

    /// <summary>
    /// The rectangle around the segment p1-p2, offset to both sides: [0] p1 and [1] p2 on the
    /// left of p1->p2, [2] p2 and [3] p1 on the right.
    /// </summary>
    public Vector2[] getp(Vector2 p1, Vector2 p2, float offset)
    {
        Vector2 dir = (p2 - p1).normalized;
        Vector2 side = new Vector2(-dir.y, dir.x) * offset;
        return new Vector2[] { p1 + side, p2 + side, p2 - side, p1 - side };
    }

    /// <summary>
    /// Whether p lies outside the polygon (even-odd ray test).
    /// </summary>
    public bool TriangleInPolygonOuterOther(List<Vector2> polygon, Vector2 p)
    {
        return ShareMethods.isInPolygonOuterByVecs(polygon, p);
    }

    /// <summary>
    /// The corners of a length x width rectangle centred at center, turned by angle radians
    /// (counter-clockwise): [0] back left, [1] back right, [2] front right, [3] front left.
    /// </summary>
    public List<Vector2> RotateAngleSolveFourVertex(float length, float width, Vector2 center, float angle)
    {
        float cos = Mathf.Cos(angle), sin = Mathf.Sin(angle);
        float hl = length / 2f, hw = width / 2f;
        List<Vector2> result = new List<Vector2>();
        foreach (Vector2 c in new[] { new Vector2(-hl, hw), new Vector2(hl, hw), new Vector2(hl, -hw), new Vector2(-hl, -hw) })
        {
            result.Add(new Vector2(center.x + c.x * cos - c.y * sin, center.y + c.x * sin + c.y * cos));
        }
        return result;
    }

    static float Cross(Vector2 a, Vector2 b)
    {
        return a.x * b.y - a.y * b.x;
    }
}
