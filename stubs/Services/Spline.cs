// Stand-in for the Spline component of the SuperSplines asset: a small working path through this object's child transforms.
using UnityEngine;

// The path is piecewise-linear through the children's positions in child order; t (0..1) is the fraction of its total arc length.
public class Spline : MonoBehaviour
{
	public Vector3 GetPositionOnSpline(float t)
	{
		Vector3[] n = Nodes();
		if (n.Length == 0) return transform.position;
		return At(n, Lengths(n), t);
	}

	public Quaternion GetOrientationOnSpline(float t)
	{
		Vector3[] n = Nodes();
		float[] c = Lengths(n);
		if (n.Length < 2 || c[c.Length - 1] <= 0f) return transform.rotation;
		int i = Segment(n, c, t);
		return Quaternion.LookRotation(n[i + 1] - n[i]);
	}

	// Coarse sampling over the whole path, then each iteration halves the bracket around the nearest sample.
	public Vector3 GetShortestConnection(Vector3 point, int iterations)
	{
		Vector3[] n = Nodes();
		if (n.Length == 0) return transform.position - point;
		if (n.Length == 1) return n[0] - point;
		float[] c = Lengths(n);
		int samples = Mathf.Max(16, 4 * (n.Length - 1));
		float step = 1f / samples, best = 0f, bestD = float.MaxValue;
		for (int k = 0; k <= samples; k++) {
			float d = (At(n, c, k * step) - point).sqrMagnitude;
			if (d < bestD) { bestD = d; best = k * step; }
		}
		for (int it = 0; it < iterations; it++) {
			step *= 0.5f;
			float lo = Mathf.Clamp01(best - step), hi = Mathf.Clamp01(best + step);
			float dl = (At(n, c, lo) - point).sqrMagnitude, dh = (At(n, c, hi) - point).sqrMagnitude;
			if (dl < bestD) { bestD = dl; best = lo; }
			if (dh < bestD) { bestD = dh; best = hi; }
		}
		return At(n, c, best) - point;
	}

	Vector3[] Nodes()
	{
		Vector3[] n = new Vector3[transform.childCount];
		for (int i = 0; i < n.Length; i++) n[i] = transform.GetChild(i).position;
		return n;
	}

	// Cumulative arc length at each node.
	static float[] Lengths(Vector3[] n)
	{
		float[] c = new float[Mathf.Max(1, n.Length)];
		for (int i = 1; i < n.Length; i++) c[i] = c[i - 1] + (n[i] - n[i - 1]).magnitude;
		return c;
	}

	// The segment holding t: the first non-empty one ending past it, else the last non-empty one.
	static int Segment(Vector3[] n, float[] c, float t)
	{
		float s = Mathf.Clamp01(t) * c[c.Length - 1];
		int last = 0;
		for (int i = 0; i < n.Length - 1; i++) {
			if (c[i + 1] <= c[i]) continue;
			last = i;
			if (s < c[i + 1]) return i;
		}
		return last;
	}

	static Vector3 At(Vector3[] n, float[] c, float t)
	{
		if (n.Length == 1 || c[c.Length - 1] <= 0f) return n[0];
		int i = Segment(n, c, t);
		float f = (Mathf.Clamp01(t) * c[c.Length - 1] - c[i]) / (c[i + 1] - c[i]);
		return Vector3.LerpUnclamped(n[i], n[i + 1], Mathf.Clamp01(f));
	}
}
