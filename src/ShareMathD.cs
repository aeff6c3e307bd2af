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
}
