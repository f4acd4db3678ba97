// Stand-in for iTween's path helpers: a Catmull-Rom spline through the points, one equal share of percent per segment; the gizmo drawers draw nothing.
using UnityEngine;

public static class iTween
{
	static Vector3 At(Vector3[] path, int i)
	{
		return path[Mathf.Clamp(i, 0, path.Length - 1)];
	}

	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		float t = Mathf.Clamp01(percent) * (path.Length - 1);
		int i = Mathf.Min((int)t, path.Length - 2);
		t -= i;
		Vector3 p0 = At(path, i - 1), p1 = At(path, i), p2 = At(path, i + 1), p3 = At(path, i + 2);
		return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (t * t) + (3f * p1 - p0 - 3f * p2 + p3) * (t * t * t));
	}

	public static float PathLength(Vector3[] path)
	{
		int steps = (path.Length - 1) * 20;
		float length = 0f;
		for (int i = 1; i <= steps; i++)
			length += Vector3.Distance(PointOnPath(path, (i - 1f) / steps), PointOnPath(path, (float)i / steps));
		return length;
	}

	public static void DrawLine(Vector3[] line)
	{
	}

	public static void DrawPath(Vector3[] path, Color color)
	{
	}
}
