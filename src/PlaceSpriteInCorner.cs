/*
 * Each frame, edit mode included, places this object in the main camera's local space when that
 * camera is orthographic.
 */
using UnityEngine;

namespace SylaLio
{
    [ExecuteInEditMode]
    public class PlaceSpriteInCorner : MonoBehaviour
    {
        public float distance = 1f;

        public Vector2 rectPos = new Vector2(1,1);

        Camera cam;

        void Update()
        {
            if (!cam)
            {
                cam = Camera.main;
            }

            if (cam.orthographic)
            {
                // orthographicSize is half the view height, so rectPos (1,1) lands halfway to the
                // top-right corner. With size 5 at 16:9 that is (4.44, 2.5, distance).
                transform.position = 
                    cam.transform.TransformPoint(new Vector3(rectPos.x * ((cam.orthographicSize * ((float)Screen.width / Screen.height)) / 2f), rectPos.y * cam.orthographicSize / 2f, distance));
            }
        }
    }
}
