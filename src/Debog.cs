/*
 * Logs messages to the Unity console and passes them on to the static delegates by log type. It
 * also draws debug shapes, mainly through Box, which keeps only its four front corners relative to
 * origin. The back corners are those corners negated, so the box stays point-symmetric about its
 * center even after rotation. DrawBox reads the world corners and draws them with Debug.DrawLine.
 */
using UnityEngine;

namespace SylaLio
{
	public static class Debog
	{
		public static OnStringDelegate onDebug;
		public static OnStringDelegate onDebugError;
		
		/// <summary>
		/// Every message reaches Debug.Log, whatever its type. Log goes only to onDebug; Error and
		/// Assert go only to onDebugError; Warning and Exception reach neither delegate.
		/// </summary>
		public static void Log(string message, LogType type = LogType.Log)
		{
			Debug.Log(message);
			if(type == LogType.Log && onDebug != null)
			{
				onDebug(message);
			}
			else if ((type == LogType.Error || type == LogType.Assert) && onDebugError != null)
			{
				onDebugError(message);
			}
		}
		public struct Box
		{
			public Vector3 localFrontTopLeft { get; private set; }
			public Vector3 localFrontTopRight { get; private set; }
			public Vector3 localFrontBottomLeft { get; private set; }
			public Vector3 localFrontBottomRight { get; private set; }
			/// <summary>
			/// With halfExtents (1,2,3), localFrontTopLeft is (-1,2,-3), so localBackBottomRight is
			/// (1,-2,3): right, bottom, back.
			/// </summary>
			public Vector3 localBackTopLeft { get { return -localFrontBottomRight; } }
			public Vector3 localBackTopRight { get { return -localFrontBottomLeft; } }
			public Vector3 localBackBottomLeft { get { return -localFrontTopRight; } }
			public Vector3 localBackBottomRight { get { return -localFrontTopLeft; } }

			public Vector3 frontTopLeft { get { return localFrontTopLeft + origin; } }
			public Vector3 frontTopRight { get { return localFrontTopRight + origin; } }
			public Vector3 frontBottomLeft { get { return localFrontBottomLeft + origin; } }
			public Vector3 frontBottomRight { get { return localFrontBottomRight + origin; } }
			public Vector3 backTopLeft { get { return localBackTopLeft + origin; } }
			public Vector3 backTopRight { get { return localBackTopRight + origin; } }
			public Vector3 backBottomLeft { get { return localBackBottomLeft + origin; } }
			public Vector3 backBottomRight { get { return localBackBottomRight + origin; } }

			public Vector3 origin { get; private set; }

			/// <summary>
			/// The corners are first built axis-aligned, then rotated about the local zero, which
			/// is the box center; origin is left unchanged.
			/// </summary>
			public Box(Vector3 origin, Vector3 halfExtents, Quaternion orientation) : this(origin, halfExtents)
			{
				Rotate(orientation);
			}

			public Box(Vector3 origin, Vector3 halfExtents)
			{
				this.localFrontTopLeft = new Vector3(-halfExtents.x, halfExtents.y, -halfExtents.z);
				this.localFrontTopRight = new Vector3(halfExtents.x, halfExtents.y, -halfExtents.z);
				this.localFrontBottomLeft = new Vector3(-halfExtents.x, -halfExtents.y, -halfExtents.z);
				this.localFrontBottomRight = new Vector3(halfExtents.x, -halfExtents.y, -halfExtents.z);

				this.origin = origin;
			}


			/// <summary>
			/// Each call adds its rotation on top of the current one. Because Box is a struct,
			/// calling this on a copy leaves the original as it was.
			/// </summary>
			public void Rotate(Quaternion orientation)
			{
				localFrontTopLeft = RotatePointAroundPivot(localFrontTopLeft, Vector3.zero, orientation);
				localFrontTopRight = RotatePointAroundPivot(localFrontTopRight, Vector3.zero, orientation);
				localFrontBottomLeft = RotatePointAroundPivot(localFrontBottomLeft, Vector3.zero, orientation);
				localFrontBottomRight = RotatePointAroundPivot(localFrontBottomRight, Vector3.zero, orientation);
			}
		}

		public static void DrawSphereGizmo(Vector3 center, float radius, Color? c = null)
		{
			Gizmos.color = c!= null ? (Color)c : Color.white;
			Gizmos.DrawWireSphere(center, radius);
		}

		/// <summary>
		/// A null center means no offset, so the sphere sits at transform.position.
		/// </summary>
		public static void DrawSphereLocallyGizmo(Transform transform, float radius, Vector3? center = null, Color? c = null)
		{
			Gizmos.color = c != null ? (Color)c : Color.white;
			Gizmos.DrawWireSphere(transform.position + transform.ToLocalVector(center ?? Vector3.zero), radius);
		}

		/// <summary>
		/// This is the extension form of DrawSphereLocallyGizmo and does the same work.
		/// </summary>
		public static void DrawSphereGizmo(this Transform transform, float radius,Vector3? center = null, Color? c = null)
		{
			Gizmos.color = c != null ? (Color)c : Color.white;
			Gizmos.DrawWireSphere(transform.position + transform.ToLocalVector(center ?? Vector3.zero), radius);
		}

		public static void DrawSphere(Vector3 center, float radius, Color? c = null)
		{
			if(c == null)
			{
				Color C = Color.white;
				return;
			}
		}

		public static void DrawCircle(Vector3 center, float radius, DirectionAxis axis, Color? c = null, int resolution = 16)
		{
			if(c == null)
			{
				Color C = Color.white;
			}
			for (float i = 0; i <= 360; i += 360f / resolution)
			{

			}
		}

		/// <summary>
		/// A null color becomes white before the Box is built.
		/// </summary>
		public static void DrawBox(Vector3 origin, Vector3 halfExtents, Quaternion orientation, Color? c = null)
		{
			DrawBox(new Box(origin, halfExtents, orientation), c ?? Color.white);
		}

		/// <summary>
		/// Draws 12 edges: four around the front face, four around the back face, and four joining
		/// matching corners.
		/// </summary>
		public static void DrawBox(Box box, Color? color = null)
		{
			Color c = color ?? Color.white;

			Debug.DrawLine(box.frontTopLeft, box.frontTopRight, c);
			Debug.DrawLine(box.frontTopRight, box.frontBottomRight, c);
			Debug.DrawLine(box.frontBottomRight, box.frontBottomLeft, c);
			Debug.DrawLine(box.frontBottomLeft, box.frontTopLeft, c);

			Debug.DrawLine(box.backTopLeft, box.backTopRight, c);
			Debug.DrawLine(box.backTopRight, box.backBottomRight, c);
			Debug.DrawLine(box.backBottomRight, box.backBottomLeft, c);
			Debug.DrawLine(box.backBottomLeft, box.backTopLeft, c);

			Debug.DrawLine(box.frontTopLeft, box.backTopLeft, c);
			Debug.DrawLine(box.frontTopRight, box.backTopRight, c);
			Debug.DrawLine(box.frontBottomRight, box.backBottomRight, c);
			Debug.DrawLine(box.frontBottomLeft, box.backBottomLeft, c);
		}

		/// <summary>
		/// For origin (0,0,0), direction (0,0,5) and distance 2, this returns (0,0,2), because only
		/// the direction's heading counts.
		/// </summary>
		private static Vector3 CastCenterOnCollision(Vector3 origin, Vector3 direction, float hitInfoDistance)
		{
			return origin + direction.normalized * hitInfoDistance;
		}

		private static Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Quaternion rotation)
		{
			var direction = point - pivot; //get point direction relative to pivot
			return pivot + rotation * direction; //rotate it
		}
	}

}
