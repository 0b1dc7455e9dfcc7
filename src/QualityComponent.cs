/*
 * Applies display settings whenever the component is enabled: resolution or fullscreen, target
 * frame rate, vsync and sleep timeout. SetFps stores a new rate and reapplies everything while
 * enabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace SylaLio
{
    public class QualityComponent : MonoBehaviour
    {
        public int fps = 24;

        public ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
        [Header("Standalone only")]
        public Vector2Int screenSize = Vector2Int.zero;

        public int sleepTimeout;

        public bool neverSleep;

        public bool fullScreen;

        public void SetFps(int fps)
        {
            this.fps = fps;

            if (enabled)
            {
                OnEnable();
            }
        }

        public void SetScreenRatio(float percent)
        {
        }

        void OnEnable()
        {
            SetQuality();
        }

        public void SetQuality()
        {
            Debug.Log($"Set quality from : {gameObject.name}");

            // A zero screenSize leaves the resolution alone and only sets fullscreen. Otherwise
            // fps is passed as the preferred refresh rate.
            if (screenSize != Vector2Int.zero)
            {
                Screen.SetResolution(screenSize.x, screenSize.y, fullScreen, fps);
            }
            else
            {
                Screen.fullScreen = fullScreen;
            }

            Application.targetFrameRate = fps;
            // Integer division: 24 gives 0 (vsync off, targetFrameRate applies), 60 gives 1, and
            // 120 gives 2. A non-zero vSyncCount makes Unity ignore targetFrameRate.
            QualitySettings.vSyncCount = fps / 60;

            Screen.sleepTimeout = sleepTimeout;

            // neverSleep overrides sleepTimeout with -1, the never-sleep value.
            if (neverSleep)
            {
                Screen.sleepTimeout = -1;
            }
        }

        void Update()
        {
        }
    }
}
