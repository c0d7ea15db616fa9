// Stands in for Unity's UnityEngine: vectors, colours, rectangles, Mathf, Random and Time.
using System;

namespace UnityEngine {

public struct Vector2 {
	public float x;
	public float y;

	public Vector2(float x, float y) { this.x = x; this.y = y; }

	public static Vector2 zero { get { return new Vector2(0, 0); } }

	public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }

	public override string ToString() { return string.Format("({0:F1}, {1:F1})", x, y); }
}

public struct Vector3 {
	public float x;
	public float y;
	public float z;

	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public Vector3(float x, float y) : this(x, y, 0) {}

	public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
	public static Vector3 one { get { return new Vector3(1, 1, 1); } }

	public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

	public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
	public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	public static Vector3 operator *(float d, Vector3 a) { return a * d; }
	public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

	public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

	// t is held within 0..1.
	public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
		t = Mathf.Clamp01(t);
		return a + (b - a) * t;
	}

	public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

	public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
}

public struct Color {
	public float r;
	public float g;
	public float b;
	public float a;

	public Color(float r, float g, float b) : this(r, g, b, 1) {}
	public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
}

public struct Rect {
	public float x;
	public float y;
	public float width;
	public float height;

	public Rect(Vector2 position, Vector2 size) {
		x = position.x;
		y = position.y;
		width = size.x;
		height = size.y;
	}

	public bool Contains(Vector2 point) {
		return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
	}
}

public static class Mathf {
	public static float Clamp01(float value) { return value < 0 ? 0 : (value > 1 ? 1 : value); }
	public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
	public static float Min(float a, float b) { return a < b ? a : b; }
	public static float Abs(float f) { return Math.Abs(f); }
}

public static class Random {
	static readonly System.Random random = new System.Random();

	// The upper bound is left out.
	public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }

	// Both bounds are included.
	public static float Range(float min, float max) { return min + (float)(random.Next() / (double)(int.MaxValue - 1)) * (max - min); }
}

public static class Time {
	static double now;

	// The player runs 30 frames a second.
	public static float deltaTime { get { return 1f / 30f; } }
	public static float time { get { return (float)now; } }
	public static double timeAsDouble { get { return now; } }
	public static int frameCount { get; private set; }

	/// <summary>
	/// Game time here is the frame count divided by 30, so each call moves time forward by exactly
	/// one thirtieth of a second, however long the frame really took. In Unity, time and deltaTime
	/// follow the real time between frames.
	/// </summary>
	internal static void Advance() {
		frameCount++;
		now = frameCount / 30.0;
	}
}
}
