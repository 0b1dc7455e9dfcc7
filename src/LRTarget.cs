using UnityEngine;

namespace SylaLio
{
	[ExecuteInEditMode]
	[RequireComponent(typeof(LineRenderer))]
	public class LRTarget : MonoBehaviour
	{
		LineRenderer lr;
		public bool updt = true;
		public Transform o;
		public Transform t;
		public Vector3 eo;
		public Vector3 et;

		/// <summary>
		/// Each end follows its transform if one is set. Otherwise the start uses eo in the
		/// parent's space, which requires a parent, and the end uses et in this object's space,
		/// through TransformPoint(et).
		/// </summary>
		void Start()
		{
			lr = GetComponent<LineRenderer>();
			lr.positionCount = 2;
			lr.useWorldSpace = true;
			lr.SetPositions(new Vector3[]
			{
				o?o.position
				:
				transform.parent.TransformPoint(eo),
				t?t.position
				:
				transform.TransformPoint(et)
			});
		}


		void LateUpdate()
		{
			// When updt is false, the line keeps its last positions.
			if (updt)
			{
				lr.SetPositions(new Vector3[]
				{
				o?o.position
				:
				transform.parent.TransformPoint(eo),
				t?t.position
				:
				transform.TransformPoint(et)
				});
			}
		}
	}

}
