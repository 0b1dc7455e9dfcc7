/*
 * Holds float rounding helpers and a platform-mask check. It also declares concrete, non-generic
 * UnityEvent subclasses that Unity can serialize. sPath keeps its points either in world space or
 * in the local space of a Transform that is passed in, and can return them smoothed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SylaLio
{
	public static class DeclarationExtensions
	{
		/// <summary>
		/// Returns true only for All or Standalone; the log line runs for every mask other than
		/// All.
		/// </summary>
		public static bool IsConform(this PlateformMask pm)
		{
			if (pm == PlateformMask.All)
				return true;
			Debug.Log("Plateform : UNITY_STANDALONE ");
			if (pm == PlateformMask.Standalone)
				return true;
			return false;
		}

		/// <summary>
		/// Under None and unknown modes, the value is cut toward zero. For -1.5 that gives -1 under
		/// None, -2 under Floor, -1 under Ceil, and -2 under Round, since RoundToInt picks the even
		/// number at .5.
		/// </summary>
		public static int ToInt(this float f, MathApprox approx)
		{
			switch (approx)
			{
				case MathApprox.None:
					return (int)f;
				case MathApprox.Floor:
					return Mathf.FloorToInt(f);
				case MathApprox.Round:
					return Mathf.RoundToInt(f);
				case MathApprox.Ceil:
					return Mathf.CeilToInt(f);
				default:
					return (int)f;
			}
		}

		/// <summary>
		/// Unlike ToInt, an unknown mode returns f unchanged, while None still truncates it.
		/// </summary>
		public static float Approx(this float f, MathApprox approx = MathApprox.Round)
		{
			switch (approx)
			{
				case MathApprox.None:
					return (int)f;
				case MathApprox.Floor:
					return Mathf.Floor(f);
				case MathApprox.Round:
					return Mathf.Round(f);
				case MathApprox.Ceil:
					return Mathf.Ceil(f);
				default:
					return f;
			}
		}
	}

	[Serializable]
	public class unityEvent : UnityEngine.Events.UnityEvent{ }
	[Serializable]
	public class unityIntEvent : UnityEngine.Events.UnityEvent<int> { }
	[Serializable]
	public class unityBoolEvent : UnityEngine.Events.UnityEvent<bool> { }
	[Serializable]
	public class unityFloatEvent : UnityEngine.Events.UnityEvent<float> { }
	[Serializable]
	public class unityStringEvent : UnityEngine.Events.UnityEvent<string> { }
	[Serializable]
	public class unityBehaviourEvent : UnityEngine.Events.UnityEvent<MonoBehaviour> { }
	[Serializable]
	public class unityGameObjectEvent : UnityEngine.Events.UnityEvent<GameObject> { }
	[Serializable]
	public class unityTransformEvent : UnityEngine.Events.UnityEvent<Transform> { }   

	[Serializable]
	public class sPath
	{
		public bool useWorldSpace = true;
		public bool loop;
		[SerializeField] List<Vector3> _points;
		public float smoothLength;
		public float extrapolate;
		public int smoothResolution;
		public LineSmoothType lineSmoothType;
		public List<Vector3> points { get { return _points; } set { _points = value; } }
		/// <summary>
		/// Reading this also clamps smoothResolution to 0 or more and smoothLength to 0..1.
		/// Smoothing runs only when smoothLength is above 0 and there are at least 2 points in a
		/// loop or 3 in an open path. Otherwise a loop returns a copy, but an open path returns the
		/// stored list itself.
		/// </summary>
		public List<Vector3> smoothPoints
		{
			get
			{
				smoothResolution = Mathf.Max(0, smoothResolution);
				smoothLength = maths.Clamp01(smoothLength);
				if (smoothLength > 0)
				{
					if ((loop && points.Count > 1) || (!loop && points.Count > 2))
					{
						return points.SmoothTyped(lineSmoothType, smoothResolution, smoothLength, loop, extrapolate);
					}
				}
				return loop ? new List<Vector3>(points) : points;
			}
		}

		/// <summary>
		/// Follows the same rules as smoothPoints, but smooths world positions, so the result is in
		/// world space either way.
		/// </summary>
		public List<Vector3> GetWorldSmoothed(Transform t)
		{
			List<Vector3> worldPoints = GetWorldPoses(t);
			smoothResolution = Mathf.Max(0, smoothResolution);
			smoothLength = maths.Clamp01(smoothLength);
			if (smoothLength > 0)
			{
				if ((loop && points.Count > 1) || (!loop && points.Count > 2))
				{
					return worldPoints.SmoothTyped(lineSmoothType, smoothResolution, smoothLength, loop, extrapolate);
				}
			}
			return worldPoints;
		}

		public void ToWorld(Transform t)
		{
			_points = GetWorldPoses(t);
			useWorldSpace = true;
		}

		/// <summary>
		/// The flag is cleared first so that SetWorldPoses takes the InverseTransformPoint branch.
		/// A copy is passed because that branch replaces _points.
		/// </summary>
		public void ToLocal(Transform t)
		{
			useWorldSpace = false;
			SetWorldPoses(t,new List<Vector3>(_points));

		}


		/// <summary>
		/// In world mode the stored list itself is returned, so changes to it change the path.
		/// </summary>
		public List<Vector3> GetWorldPoses(Transform t)
		{
			if (useWorldSpace)
			{
				return _points;
			}
			List<Vector3> worldPoints = new List<Vector3>();
			foreach (var p in _points)
			{
				worldPoints.Add(t.TransformPoint(p));
			}
			return worldPoints;
		}

		/// <summary>
		/// In world mode the caller's list is kept by reference.
		/// </summary>
		public void SetWorldPoses(Transform t, List<Vector3> poses)
		{

			if (useWorldSpace)
			{
				_points = poses;
			}
			else
			{
				_points = new List<Vector3>();
				foreach (var p in poses)
				{
					_points.Add(t.InverseTransformPoint(p));
				}
			}
		}
	}
}
