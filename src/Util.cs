/*
 * Static math helpers: wrapped integer modulo, per-component smoothstep, cubic Bezier, 2D line
 * intersection, cross and perpendicular, grid snapping and threshold comparisons.
 */
using UnityEngine;

public class Util {
	public static int Mod(int lh, int rh) {
		// Non-negative only for lh >= -rh: Mod(-1, 5) is 4, but Mod(-7, 5) is -2.
		return (lh + rh) % rh;
	}

	public static Vector3 SmoothStep(Vector3 from, Vector3 to, float t) {
		Vector3 step;
		step.x = Mathf.SmoothStep(from.x, to.x, t);
		step.y = Mathf.SmoothStep(from.y, to.y, t);
		step.z = Mathf.SmoothStep(from.z, to.z, t);
		return step;
	}

	public static Vector3 Bezier3(Vector3 s, Vector3 st, Vector3 et, Vector3 e, float t) {
		// Cubic Bezier in Horner form; the coefficients sum so that t = 0 gives s and t = 1 gives
		// e.
		return (( (-s + 3 * (st - et) + e) * t + (3 * (s + et) - 6 * st)) * t + 3 * (st - s)) * t + s;
	}

	public static Vector2 Bezier3(Vector2 s, Vector2 st, Vector2 et, Vector2 e, float t) {
		return (( (-s + 3 * (st - et) + e) * t + (3 * (s + et) - 6 * st)) * t + 3 * (st - s)) * t + s;
	}

	public static Vector2 Intersect(Vector2 p, Vector2 r, Vector2 q, Vector2 s) {
		// Solves p + t r = q + u s for t as Cross(q - p, s) / Cross(r, s). Example: p (0,0), r
		// (1,0), q (1,-1) and s (0,1) give t = 1 and the point (1,0). Parallel directions make
		// Cross(r, s) zero.
		float t = Cross(q - p, s / Cross(r, s));

		// when along a line
		if(float.IsNaN(t)) {

			// return starting point if same
			if(p == q) {
				return p;
			}

			return (p + q) / 2;
		}

		return p + r * t;
	}

	public static float Cross(Vector2 v, Vector2 w) {
		return v.x * w.y - v.y * w.x;
	}

	public static Vector2 Orthogonal(Vector2 v) {
		// Turns a vector 90° clockwise: (1,0) becomes (0,-1).
		return new Vector2(v.y, -v.x);
	}

	public static float SnapTo(float value, float fraction) {
		// Example: SnapTo(0.37, 0.25) rounds 1.48 to 1 and returns 0.25.
		return Mathf.Round(value / fraction) * fraction;
	}

	public static Vector2 SnapTo(Vector2 value, float fraction) {
		return new Vector2(
			SnapTo(value.x, fraction),
			SnapTo(value.y, fraction));
	}

	public static Vector3 SnapTo(Vector3 value, float fraction) {
		return new Vector3(
			SnapTo(value.x, fraction),
			SnapTo(value.y, fraction),
			SnapTo(value.z, fraction));
	}

	public static bool Approximately(float a, float b, float threshold) {
		return Mathf.Abs(a - b) < threshold;
	}

	public static bool Approximately(Vector2 a, Vector2 b) {
		return Mathf.Approximately(a.x, b.x) && Mathf.Approximately(a.y, b.y);
	}
	
	public static bool Approximately(Vector3 a, Vector3 b) {
		return Mathf.Approximately(a.x, b.x) && Mathf.Approximately(a.y, b.y) && Mathf.Approximately(a.z, b.z);
	}

	public static bool Approximately(Vector2 a, Vector2 b, float threshold) {
		// Compares each component separately, a box test rather than a distance: (0,0) and
		// (0.15,0.15) match at 0.2 though they are 0.21 apart.
		return Approximately(a.x, b.x, threshold) && Approximately(a.y, b.y, threshold);
	}

	public static bool Approximately(Vector3 a, Vector3 b, float threshold) {
		return Approximately(a.x, b.x, threshold) && Approximately(a.y, b.y, threshold) && Approximately(a.z, b.z, threshold);
	}
}
