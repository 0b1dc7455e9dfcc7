/*
 * Collection helpers for Unity: random picks from ints, lists and arrays, deduplication, and
 * polyline tools over Vector3 sequences. Magnitude sums the distances between consecutive points,
 * and LerpOver uses that total to find the point a given fraction along the path. SmoothTyped
 * picks one of six smoothing methods by enum. Each method copies the input, wraps it for a closed
 * loop if asked, and replaces each interior corner with a sampled quadratic Bézier arc whose
 * control point is the corner itself. Smooth, SmoothTangeants and SmoothAnchored first split each
 * point into two control points and round those instead.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SylaLio
{
	public static class ListsExtensions
	{
		/// <summary>
		/// Returns a random int in [min, max) that is not already in used, and appends it to used.
		/// The caller's list is changed, so repeated calls with one list give distinct values. When
		/// the entries of used inside the range number as many as the range size, it logs an error
		/// and returns 0. On a collision it retries by recursion; with min 0, max 3 and used {0,
		/// 2}, only 1 can come back.
		/// </summary>
		public static int FindRandomInt(List<int> used, int min, int max, bool checkAll = true)
		{
			if (used.FindAll((int d) => d >= min && d < max).Count >= max - min)
			{
				Debug.LogError("FindRandomInt : all allowed slots are used, return 0");
				return 0;
			}
			int pick = Random.Range(min, max);
			if (used.Exists((int d) => d == pick))
			{
				return FindRandomInt(used, min, max, checkAll: false);
			}
			used.Add(pick);
			return pick;
		}

		/// <summary>
		/// Builds a new List but exposes it as IEnumerable; the list form of RemoveDup relies on
		/// the object still being a List so that its as cast succeeds.
		/// </summary>
		public static IEnumerable<T> ToList<T>(this IEnumerable<T> array)
		{
			return new List<T>(array);
		}

		/// <summary>
		/// The int overload of Random.Range excludes its upper bound, so any index from 0 to Count
		/// - 1 is reachable; an empty collection makes the indexer throw.
		/// </summary>
		public static T GetRandom<T>(this List<T> l)
		{
			return l[Random.Range(0, l.Count)];
		}

		public static T GetRandom<T>(this T[] l)
		{
			return l[Random.Range(0, l.Length)];
		}

		/// <summary>
		/// Returns a new list with duplicates dropped by the element type's equality; the order
		/// follows HashSet enumeration and is not guaranteed to match the input.
		/// </summary>
		public static List<T> RemoveDup<T>(this List<T> l)
		{
			return new HashSet<T>(l).ToList() as List<T>;
		}

		public static T[] RemoveDup<T>(this T[] l)
		{
			return new List<T>(new HashSet<T>(l)).ToArray();
		}

		/// <summary>
		/// Path length: the sum of distances between consecutive points, and 0 for fewer than two
		/// points. For (0,0,0), (3,0,0), (3,4,0) it is 3 + 4 = 7.
		/// </summary>
		public static float Magnitude(this List<Vector3> v)
		{
			float length = 0f;
			for (int i = 0; i < v.Count - 1; i++)
			{
				length += Vector3.Distance(v[i], v[i + 1]);
			}
			return length;
		}

		public static float Magnitude(this Vector3[] v)
		{
			float length = 0f;
			for (int i = 0; i < v.Length - 1; i++)
			{
				length += Vector3.Distance(v[i], v[i + 1]);
			}
			return length;
		}

		/// <summary>
		/// Walks the segments, adding up covered length until one segment spans the target distance
		/// t * length, then interpolates inside it. With the 7-long path above and t = 0.5 the
		/// target is 3.5. The second segment spans 3 to 7, so the point is 0.125 of the way along
		/// it, (3, 0.5, 0).
		/// </summary>
		public static Vector3 LerpOver(this List<Vector3> v, float t)
		{
			if (v.Count == 0)
			{
				return Vector3.zero;
			}
			if (v.Count == 1)
			{
				return v[0];
			}
			float length = v.Magnitude();
			float covered = 0f;
			for (int i = 0; i < v.Count - 1; i++)
			{
				float segment = Vector3.Distance(v[i], v[i + 1]);
				// With the strict comparison, a t above 1 or a zero-length path never matches, and
				// the final point is returned.
				if (segment + covered > t * length)
				{
					maths.Map(t * length, 0f, length, 0f, 1f);
					// Vector3.Lerp clamps its fraction to [0, 1], so a negative t gives the first
					// point.
					return Vector3.Lerp(v[i], v[i + 1], (length * t - covered) / segment);
				}
				covered += segment;
			}
			return v[v.Count - 1];
		}

		/// <summary>
		/// Largest magnitude of VectorsExtensions.Gap over consecutive pairs, starting from 0, so
		/// fewer than two points give 0.
		/// </summary>
		public static float MaxMagnitude(this Vector3[] v)
		{
			float max = 0f;
			for (int i = 0; i < v.Length - 1; i++)
			{
				max = Mathf.Max(max, VectorsExtensions.Gap(v[i], v[i + 1]).magnitude);
			}
			return max;
		}

		public static float MaxMagnitude(this List<Vector3> v)
		{
			float max = 0f;
			for (int i = 0; i < v.Count - 1; i++)
			{
				max = Mathf.Max(max, VectorsExtensions.Gap(v[i], v[i + 1]).magnitude);
			}
			return max;
		}

		public static Vector3 LerpOver(this Vector3[] v, float t)
		{
			if (v.Length == 0)
			{
				return Vector3.zero;
			}
			if (v.Length == 1)
			{
				return v[0];
			}
			float length = v.Magnitude();
			float covered = 0f;
			for (int i = 0; i < v.Length - 1; i++)
			{
				float segment = Vector3.Distance(v[i], v[i + 1]);
				if (segment + covered > t * length)
				{
					maths.Map(t * length, 0f, length, 0f, 1f);
					return Vector3.Lerp(v[i], v[i + 1], (length * t - covered) / segment);
				}
				covered += segment;
			}
			return v[v.Length - 1];
		}

		/// <summary>
		/// Inputs with fewer than 3 points for a loop, or fewer than 2 when open, come back as the
		/// same list object, not a copy. Unlisted enum values fall back to SmoothRelativeLast.
		/// </summary>
		public static List<Vector3> SmoothTyped(this List<Vector3> p, LineSmoothType lst, int resolution, float length, bool loop = false, float extrapolate = 1f)
		{
			if ((loop && p.Count < 3) || (!loop && p.Count < 2))
			{
				return p;
			}
			switch (lst)
			{
			case LineSmoothType.SmoothNormalizedEqual:
				return p.SmoothNormalizedEqual(resolution, length, loop, extrapolate);
			case LineSmoothType.SmoothNormalized:
				return p.SmoothNormalized(resolution, length, loop, extrapolate);
			case LineSmoothType.SmoothRelativeLast:
				return p.SmoothRelativeLast(resolution, length, loop, extrapolate);
			case LineSmoothType.SmoothAnchored:
				return p.SmoothAnchored(resolution, length, loop, extrapolate);
			case LineSmoothType.SmoothDirectionnal:
				return p.SmoothTangeants(resolution, length, loop, extrapolate);
			case LineSmoothType.Smooth:
				return p.Smooth(resolution, length, loop, extrapolate);
			default:
				return p.SmoothRelativeLast(resolution, length, loop, extrapolate);
			}
		}

		/// <summary>
		/// Builds a control polyline with two controls around each interior point, set along offset
		/// and split between the incoming and outgoing sides by adjacent edge length. It then
		/// rounds every control corner with an arc. length is clamped to [0, 1] and scales both the
		/// control spread and how far each arc reaches.
		/// </summary>
		public static List<Vector3> Smooth(this List<Vector3> _p, int resolution, float length, bool loop = false, float extrapolate = 1f)
		{
			List<Vector3> points = new List<Vector3>(_p);
			List<Vector3> controls = new List<Vector3>();
			List<Vector3> smoothed = new List<Vector3>();
			length = maths.Clamp01(length);
			if (loop)
			{
				// For a loop, the last point goes in front and the original first point, now at
				// index 1, is appended, so A, B, C becomes C, A, B, C, A and each original point
				// has both neighbours.
				points.Insert(0, points[points.Count - 1]);
				points.Add(points[1]);
			}
			if (!loop)
			{
				controls.Add(points[0]);
			}
			for (int i = 1; i < points.Count - 1; i++)
			{
				// The scale blends length with a value maths derives from it, weighted by
				// extrapolate, which Mathf.Lerp clamps to [0, 1]; at 0 the scale is just length.
				Vector3 offset = VectorsExtensions.Gap(points[i - 1], points[i] + VectorsExtensions.Gap(points[i - 1], points[i + 1])) / 4f * Mathf.Lerp(length, maths.Abs(maths.Remap(length, 0f, 1f, -1f, 1f)), extrapolate);
				Vector3 incoming = VectorsExtensions.Gap(points[i - 1], points[i]) / 4f;
				Vector3 outgoing = VectorsExtensions.Gap(points[i], points[i + 1]) / 4f;
				// Edges of 4 and 12 give share = 1 / (1 + 3) = 0.25, so the control before the
				// point moves a quarter of the scaled offset and the one after moves three
				// quarters.
				float share = incoming.magnitude / (incoming.magnitude + outgoing.magnitude);
				incoming = offset * length * share;
				outgoing = offset * length * maths.OneMinus(share);
				controls.Add(points[i] - incoming);
				controls.Add(points[i] + outgoing);
			}
			if (!loop)
			{
				controls.Add(points[points.Count - 1]);
			}
			if (!loop)
			{
				smoothed.Add(controls[0]);
			}
			else
			{
				controls.Insert(0, controls[controls.Count - 1]);
				controls.Add(controls[1]);
			}
			for (int j = 1; j < controls.Count - 1; j++)
			{
				// Each arm is at most half of either adjacent edge, so arcs at neighbouring
				// corners never overlap; with edges 6 and 10 and length 0.5, the arc starts and
				// ends 1.5 from the corner.
				float arm = Mathf.Min(Vector3.Distance(controls[j - 1], controls[j]) / 2f, Vector3.Distance(controls[j + 1], controls[j]) / 2f);
				Vector3 arcStart = controls[j] + (controls[j - 1] - controls[j]).normalized * arm * length;
				Vector3 arcEnd = controls[j] + (controls[j + 1] - controls[j]).normalized * arm * length;
				smoothed.Add(arcStart);
				// Adds samples strictly inside the arc; the half-step margin keeps float drift
				// from adding one near t = 1. With resolution 4 it adds t = 0.25, 0.5 and 0.75, so
				// each corner emits resolution + 1 points.
				for (float t = 1f / resolution; t < 1f - 0.5f / resolution; t += 1f / resolution)
				{
					Vector3 arcPoint = Vector3.Lerp(Vector3.Lerp(arcStart, controls[j], t), Vector3.Lerp(controls[j], arcEnd, t), t);
					smoothed.Add(arcPoint);
				}
				smoothed.Add(arcEnd);
			}
			if (!loop)
			{
				smoothed.Add(controls[controls.Count - 1]);
			}
			return smoothed;
		}

		/// <summary>
		/// Same pipeline as Smooth, but both controls sit at one symmetric offset, with the Gap
		/// expression divided by 8 and no split by edge length.
		/// </summary>
		public static List<Vector3> SmoothTangeants(this List<Vector3> _p, int resolution, float length, bool loop = false, float extrapolate = 1f)
		{
			List<Vector3> points = new List<Vector3>(_p);
			List<Vector3> controls = new List<Vector3>();
			List<Vector3> smoothed = new List<Vector3>();
			length = maths.Clamp01(length);
			if (loop)
			{
				points.Insert(0, points[points.Count - 1]);
				points.Add(points[1]);
			}
			if (!loop)
			{
				controls.Add(points[0]);
			}
			for (int i = 1; i < points.Count - 1; i++)
			{
				Vector3 offset = VectorsExtensions.Gap(points[i - 1], points[i] + VectorsExtensions.Gap(points[i - 1], points[i + 1])) / 8f * Mathf.Lerp(length, maths.Abs(maths.Remap(length, 0f, 1f, -1f, 1f)), extrapolate);
				controls.Add(points[i] - offset);
				controls.Add(points[i] + offset);
			}
			if (!loop)
			{
				controls.Add(points[points.Count - 1]);
			}
			if (!loop)
			{
				smoothed.Add(controls[0]);
			}
			else
			{
				controls.Insert(0, controls[controls.Count - 1]);
				controls.Add(controls[1]);
			}
			for (int j = 1; j < controls.Count - 1; j++)
			{
				float arm = Mathf.Min(Vector3.Distance(controls[j - 1], controls[j]) / 2f, Vector3.Distance(controls[j + 1], controls[j]) / 2f);
				Vector3 arcStart = controls[j] + (controls[j - 1] - controls[j]).normalized * arm * length;
				Vector3 arcEnd = controls[j] + (controls[j + 1] - controls[j]).normalized * arm * length;
				smoothed.Add(arcStart);
				for (float t = 1f / resolution; t < 1f - 0.5f / resolution; t += 1f / resolution)
				{
					Vector3 arcPoint = Vector3.Lerp(Vector3.Lerp(arcStart, controls[j], t), Vector3.Lerp(controls[j], arcEnd, t), t);
					smoothed.Add(arcPoint);
				}
				smoothed.Add(arcEnd);
			}
			if (!loop)
			{
				smoothed.Add(controls[controls.Count - 1]);
			}
			return smoothed;
		}

		/// <summary>
		/// Same pipeline as Smooth, with symmetric controls offset by the Gap between the previous
		/// and next points, divided by 4.
		/// </summary>
		public static List<Vector3> SmoothAnchored(this List<Vector3> _p, int resolution, float length, bool loop = false, float extrapolate = 1f)
		{
			List<Vector3> points = new List<Vector3>(_p);
			List<Vector3> controls = new List<Vector3>();
			List<Vector3> smoothed = new List<Vector3>();
			length = maths.Clamp01(length);
			if (loop)
			{
				points.Insert(0, points[points.Count - 1]);
				points.Add(points[1]);
			}
			if (!loop)
			{
				controls.Add(points[0]);
			}
			for (int i = 1; i < points.Count - 1; i++)
			{
				Vector3 offset = VectorsExtensions.Gap(points[i - 1], points[i + 1]) / 4f * Mathf.Lerp(length, maths.Abs(maths.Remap(length, 0f, 1f, -1f, 1f)), extrapolate);
				controls.Add(points[i] - offset);
				controls.Add(points[i] + offset);
			}
			if (!loop)
			{
				controls.Add(points[points.Count - 1]);
			}
			if (!loop)
			{
				smoothed.Add(controls[0]);
			}
			else
			{
				controls.Insert(0, controls[controls.Count - 1]);
				controls.Add(controls[1]);
			}
			for (int j = 1; j < controls.Count - 1; j++)
			{
				float arm = Mathf.Min(Vector3.Distance(controls[j - 1], controls[j]) / 2f, Vector3.Distance(controls[j + 1], controls[j]) / 2f);
				Vector3 arcStart = controls[j] + (controls[j - 1] - controls[j]).normalized * arm * length;
				Vector3 arcEnd = controls[j] + (controls[j + 1] - controls[j]).normalized * arm * length;
				smoothed.Add(arcStart);
				for (float t = 1f / resolution; t < 1f - 0.5f / resolution; t += 1f / resolution)
				{
					Vector3 arcPoint = Vector3.Lerp(Vector3.Lerp(arcStart, controls[j], t), Vector3.Lerp(controls[j], arcEnd, t), t);
					smoothed.Add(arcPoint);
				}
				smoothed.Add(arcEnd);
			}
			if (!loop)
			{
				smoothed.Add(controls[controls.Count - 1]);
			}
			return smoothed;
		}

		/// <summary>
		/// Rounds the input corners directly, with no control polyline, and both arms equal the
		/// smaller half-edge. When extrapolate is above 0, a pre-pass first moves each interior
		/// point in place, so each corner is computed from its already-moved predecessor.
		/// </summary>
		public static List<Vector3> SmoothNormalizedEqual(this List<Vector3> _p, int resolution, float length, bool loop = false, float extrapolate = 1f)
		{
			List<Vector3> points = new List<Vector3>(_p);
			List<Vector3> smoothed = new List<Vector3>();
			length = maths.Clamp01(length);
			if (!loop)
			{
				smoothed.Add(points[0]);
			}
			else
			{
				points.Insert(0, points[points.Count - 1]);
				points.Add(points[1]);
			}
			if (extrapolate > 0f)
			{
				for (int i = 1; i < points.Count - 1; i++)
				{
					float arm = Mathf.Min(Vector3.Distance(points[i - 1], points[i]) / 2f, Vector3.Distance(points[i + 1], points[i]) / 2f);
					Vector3 arcStart = points[i] + (points[i - 1] - points[i]).normalized * arm * length;
					Vector3 arcEnd = points[i] + (points[i + 1] - points[i]).normalized * arm * length;
					// Midpoint (t 0.5) of the corner arc; each point is pushed away from it by
					// extrapolate, so the arc passes nearer the original corner.
					Vector3 arcMid = Vector3.Lerp(Vector3.Lerp(arcStart, points[i], 0.5f), Vector3.Lerp(points[i], arcEnd, 0.5f), 0.5f);
					points[i] += VectorsExtensions.Gap(arcMid, points[i]) * extrapolate;
				}
			}
			for (int j = 1; j < points.Count - 1; j++)
			{
				float arm = Mathf.Min(Vector3.Distance(points[j - 1], points[j]) / 2f, Vector3.Distance(points[j + 1], points[j]) / 2f);
				Vector3 arcStart = points[j] + (points[j - 1] - points[j]).normalized * arm * length;
				Vector3 arcEnd = points[j] + (points[j + 1] - points[j]).normalized * arm * length;
				smoothed.Add(arcStart);
				for (float t = 1f / resolution; t < 1f - 0.5f / resolution; t += 1f / resolution)
				{
					Vector3 arcPoint = Vector3.Lerp(Vector3.Lerp(arcStart, points[j], t), Vector3.Lerp(points[j], arcEnd, t), t);
					smoothed.Add(arcPoint);
				}
				smoothed.Add(arcEnd);
			}
			if (!loop)
			{
				smoothed.Add(points[points.Count - 1]);
			}
			return smoothed;
		}

		/// <summary>
		/// Like SmoothNormalizedEqual, but each side uses half of its own edge, so arcs can be
		/// lopsided: with edges 4 and 10 and length 1, the arms are 2 and 5.
		/// </summary>
		public static List<Vector3> SmoothNormalized(this List<Vector3> _p, int resolution, float length, bool loop = false, float extrapolate = 1f)
		{
			List<Vector3> points = new List<Vector3>(_p);
			List<Vector3> smoothed = new List<Vector3>();
			length = maths.Clamp01(length);
			if (!loop)
			{
				smoothed.Add(points[0]);
			}
			else
			{
				points.Insert(0, points[points.Count - 1]);
				points.Add(points[1]);
			}
			if (extrapolate > 0f)
			{
				for (int i = 1; i < points.Count - 1; i++)
				{
					float armIn = Vector3.Distance(points[i - 1], points[i]) / 2f;
					float armOut = Vector3.Distance(points[i + 1], points[i]) / 2f;
					Vector3 arcStart = points[i] + (points[i - 1] - points[i]).normalized * armIn * length;
					Vector3 arcEnd = points[i] + (points[i + 1] - points[i]).normalized * armOut * length;
					Vector3 arcMid = Vector3.Lerp(Vector3.Lerp(arcStart, points[i], 0.5f), Vector3.Lerp(points[i], arcEnd, 0.5f), 0.5f);
					points[i] += VectorsExtensions.Gap(arcMid, points[i]) * extrapolate;
				}
			}
			for (int j = 1; j < points.Count - 1; j++)
			{
				float armIn = Vector3.Distance(points[j - 1], points[j]) / 2f;
				float armOut = Vector3.Distance(points[j + 1], points[j]) / 2f;
				Vector3 arcStart = points[j] + (points[j - 1] - points[j]).normalized * armIn * length;
				Vector3 arcEnd = points[j] + (points[j + 1] - points[j]).normalized * armOut * length;
				smoothed.Add(arcStart);
				for (float t = 1f / resolution; t < 1f - 0.5f / resolution; t += 1f / resolution)
				{
					Vector3 arcPoint = Vector3.Lerp(Vector3.Lerp(arcStart, points[j], t), Vector3.Lerp(points[j], arcEnd, t), t);
					smoothed.Add(arcPoint);
				}
				smoothed.Add(arcEnd);
			}
			if (!loop)
			{
				smoothed.Add(points[points.Count - 1]);
			}
			return smoothed;
		}

		/// <summary>
		/// Like SmoothNormalized, but the incoming arm takes what the previous corner's arm leaves
		/// of the shared edge. The outgoing arm is capped by half of either adjacent edge and by
		/// that incoming arm.
		/// </summary>
		public static List<Vector3> SmoothRelativeLast(this List<Vector3> _p, int resolution, float length, bool loop = false, float extrapolate = 1f)
		{
			List<Vector3> points = new List<Vector3>(_p);
			List<Vector3> smoothed = new List<Vector3>();
			length = maths.Clamp01(length);
			if (!loop)
			{
				smoothed.Add(points[0]);
			}
			else
			{
				points.Insert(0, points[points.Count - 1]);
				points.Add(points[1]);
			}
			if (extrapolate > 0f)
			{
				for (int i = 1; i < points.Count - 1; i++)
				{
					// The index i - 2 goes through maths.loop because at i = 1 it is -1 and cannot
					// index the list directly.
					float prevArm = Mathf.Min(Vector3.Distance(points[maths.loop(i - 2, points.Count)], points[i - 1]) / 2f, Vector3.Distance(points[i], points[i - 1]) / 2f);
					// Example: an edge before of 4 and this edge of 10 give prevArm = min(2,5) = 2 and
					// an incoming arm of 8.
					float armIn = Vector3.Distance(points[i - 1], points[i]) - prevArm;
					// Continuing the example with a next edge of 20 gives armOut = min(5, 10, 8) =
					// 5.
					float armOut = Mathf.Min(Vector3.Distance(points[i - 1], points[i]) / 2f, Vector3.Distance(points[i + 1], points[i]) / 2f, armIn);
					Vector3 arcStart = points[i] + (points[i - 1] - points[i]).normalized * armIn * length;
					Vector3 arcEnd = points[i] + (points[i + 1] - points[i]).normalized * armOut * length;
					Vector3 arcMid = Vector3.Lerp(Vector3.Lerp(arcStart, points[i], 0.5f), Vector3.Lerp(points[i], arcEnd, 0.5f), 0.5f);
					points[i] += VectorsExtensions.Gap(arcMid, points[i]) * extrapolate;
				}
			}
			for (int j = 1; j < points.Count - 1; j++)
			{
				float prevArm = Mathf.Min(Vector3.Distance(points[maths.loop(j - 2, points.Count)], points[j - 1]) / 2f, Vector3.Distance(points[j], points[j - 1]) / 2f);
				float armIn = Vector3.Distance(points[j - 1], points[j]) - prevArm;
				float armOut = Mathf.Min(Vector3.Distance(points[j - 1], points[j]) / 2f, Vector3.Distance(points[j + 1], points[j]) / 2f, armIn);
				Vector3 arcStart = points[j] + (points[j - 1] - points[j]).normalized * armIn * length;
				Vector3 arcEnd = points[j] + (points[j + 1] - points[j]).normalized * armOut * length;
				smoothed.Add(arcStart);
				for (float t = 1f / resolution; t < 1f - 0.5f / resolution; t += 1f / resolution)
				{
					Vector3 arcPoint = Vector3.Lerp(Vector3.Lerp(arcStart, points[j], t), Vector3.Lerp(points[j], arcEnd, t), t);
					smoothed.Add(arcPoint);
				}
				smoothed.Add(arcEnd);
			}
			if (!loop)
			{
				smoothed.Add(points[points.Count - 1]);
			}
			return smoothed;
		}
	}
}
