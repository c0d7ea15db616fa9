using UnityEngine;

/// <summary>
/// A cubic Bezier curve on four points. It is at the start point for t = 0 and exactly at the end
/// point for t = 1.
/// </summary>
public class Bezier {

    Vector3 p0;
    Vector3 p1;
    Vector3 p2;
    Vector3 p3;

    public Bezier(Vector3 v0, Vector3 v1, Vector3 v2, Vector3 v3) {
        p0 = v0;
        p1 = v1;
        p2 = v2;
        p3 = v3;
    }

    public Vector3 GetPointAtTime(float t) {
        float u = 1 - t;
        return p0 * (u * u * u) + p1 * (3 * u * u * t) + p2 * (3 * u * t * t) + p3 * (t * t * t);
    }
}
