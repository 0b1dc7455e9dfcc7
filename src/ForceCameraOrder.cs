/*
 * Renders the disabled camera by hand before each frame, using an oblique projection whose near
 * plane is the horizontal plane at WaterPlan's height. It renders either two cubemap eyes
 * converted into one equirect texture, or a plain Render.
 */
using UnityEngine;

namespace SylaLio
{
	[RequireComponent(typeof(Camera))]
	public class ForceCameraOrder : MoreBehaviour
	{
		public Camera camera;

		public Matrix4x4 mCam;
		public Matrix4x4 nmCam; 

		Vector4 clipPlane;

		Plane CameraSpacePlane;

		public Transform WaterPlan;

		Quaternion rot;
		Vector3 locPos;

		public RenderTexture renderTexture;

		public bool renderStereo = true;

		public RenderTexture leftEye;
		public RenderTexture RightEye;


		public CubemapFace left;
		public CubemapFace right;


		/// <summary>
		/// The camera is disabled so it renders only through Render, once per frame before
		/// rendering. mCam keeps the unmodified projection, which each frame's oblique one is
		/// computed from and which the camera gets back when this is disabled.
		/// </summary>
		void OnEnable()
		{
			camera.enabled = false;
			mCam = camera.projectionMatrix;
			Application.onBeforeRender += Render;
		}

		void OnDisable()
		{
			Application.onBeforeRender -= Render;
			camera.projectionMatrix = mCam;
		}

		private Plane worldSpacePlane
		{
			get
			{
				// Unity derives the plane's normal from cross(b-a, c-a) = cross((0,0,-1),(1,0,-1))
				// = (0,-1,0); flipping it makes the normal point up.
				var plane = new Plane(new Vector3(0, waterY, 1), new Vector3(0, waterY, 0), new Vector3(1, waterY, 0));
				plane.normal = -plane.normal;
				return plane;
			}
		}

		float waterY
		{
			get
			{
				return WaterPlan.transform.position.y;
			}
		}
		void Render()
		{
			// This reads four ancestors of both this transform and the camera's transform, so both
			// need at least four parent levels.
			locPos = transform.localPosition;
			rot = transform.localRotation;

			camera.transform.localRotation = rot;
			camera.transform.localPosition = locPos;
			camera.transform.parent.localPosition = -camera.transform.localPosition;
			camera.transform.parent.parent.localRotation = Quaternion.Inverse(camera.transform.localRotation);
			camera.transform.parent.parent.parent.localRotation = rot;
			camera.transform.parent.parent.parent.parent.localPosition = locPos;





			Plane worldSpacePlane = this.worldSpacePlane;
			var normalwater = worldSpacePlane.normal; 
			// w is -dot(n, WaterPlan.position), so n·p + w is zero at the water.
			var worldClipPlane = new Vector4(normalwater.x, normalwater.y, normalwater.z, -Vector3.Dot(normalwater, WaterPlan.position));

			// Planes move by the inverse-transpose; the transpose of cameraToWorld is the
			// inverse-transpose of worldToCamera.
			var camSpaceClipPlane = Matrix4x4.Transpose(camera.cameraToWorldMatrix) * worldClipPlane;
			// Resetting to mCam first makes the oblique matrix come from the original projection,
			// not from the previous frame's oblique one.
			camera.projectionMatrix = mCam;
			camera.projectionMatrix = camera.CalculateObliqueMatrix(camSpaceClipPlane);

			nmCam = camera.projectionMatrix;

			if (renderStereo)
			{
				// The mask 1 << face renders only the chosen face for each eye.
				camera
					.RenderToCubemap(leftEye, 1 << (int)left, Camera.MonoOrStereoscopicEye.Left);
				camera
					.RenderToCubemap(RightEye, 1 << (int)right, Camera.MonoOrStereoscopicEye.Right);

				// Both eyes write into the same renderTexture, each into its own eye's part.
				leftEye.ConvertToEquirect(renderTexture, Camera.MonoOrStereoscopicEye.Left);
				RightEye.ConvertToEquirect(renderTexture, Camera.MonoOrStereoscopicEye.Right);
			}
			else
			{
				camera.Render();
			}
transform.parent.localPosition = -transform.localPosition;
				transform.parent.parent.localRotation = Quaternion.Inverse(transform.localRotation);
				transform.parent.parent.parent.localRotation = rot;
				transform.parent.parent.parent.parent.localPosition = locPos;
		}
		private void OnPostRender()
		{
			

		}
	}
}
