/*
 * Keeps the camera's render texture sized to the screen times quality. The size is checked every
 * frame, edit mode included. When it changes, a new texture is created and handed to the material
 * under matValue.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace SylaLio
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(Camera))]
    public class RTMatchScreenSize : MoreBehaviour
    {

        /// <summary>
        /// Replaces the inherited camera member with this component's own Camera, fetched lazily.
        /// </summary>
        new Camera camera;
        Vector2 lastSizeSet = Vector2.zero;

        [Range(0f, 1f)]
        public float quality = 1f;

        public Material material;
        public string matValue = "_Reflections";

        public RenderTexture renderTexture
        {
            get 
            {
                if (!camera)
                {
                    camera = GetComponent<Camera>();
                }

                return camera.targetTexture;
            }
            // The old texture is released and replaced only when the camera already renders to a
            // texture. The material then receives whatever the getter returns.
            set 
            {
                if (!camera)
                {
                    camera = GetComponent<Camera>();
                }

                if (camera.targetTexture != null)
                {
                    camera.targetTexture.Release();
                    camera.targetTexture = value;
                }

                if (material)
                {
                    material.SetTexture(matValue, renderTexture);
                }
            }
        }

        void Start()
        {
            camera = GetComponent<Camera>();

            CheckSize();
        }

        void Update()
        {
            CheckSize();
        }

        void CheckSize()
        {
            if (lastSizeSet != new Vector2(Screen.width, Screen.height))
            {
                lastSizeSet = new Vector2(Screen.width, Screen.height);
                // 1920×1080 at quality 0.5 gives a 960×540 texture with no depth buffer.
                renderTexture = new RenderTexture(Mathf.RoundToInt(Screen.width * quality), Mathf.RoundToInt(Screen.height * quality), 0);
            }
        }
    }
}
