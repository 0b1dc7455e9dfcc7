/*
 * Serializable state records for timed transitions: colors across a renderer's materials, a single
 * graphic color, and a fill amount. Each holds a duration, an ease flag, a choice of scaled or
 * unscaled time and a progress value t. The constructors set t to minus the delay, so a negative t
 * marks a delay still running; a delay of 0.5 gives t = -0.5.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SylaLio.Fade
{
    [System.Serializable]
    public class fadinRenderer
    {
        public float time = 1f;
        public float t;
        public bool ease = true;
        public Material[] materials;
        /// <summary>
        /// startColors and endColors are stored as given, and their lengths are not checked against
        /// materials here.
        /// </summary>
        public Color[] startColors;
        public Color[] endColors;

        public bool ignoreTimeScale;

        public bool alphaOnly;

        public fadinRenderer(Renderer r, Color[] startColors, Color[] endColors, float time, float delay, bool ease, bool ignoreTimeScale, bool alphaOnly = false)
        {
            this.t = -delay;
            // Renderer.materials gives this renderer its own material instances, so changing them
            // leaves the shared material assets alone.
            this.materials = r.materials;
            this.startColors = startColors;
            this.endColors = endColors;
            this.time = time;
            this.ease = ease;
            this.ignoreTimeScale = ignoreTimeScale;
            this.alphaOnly = alphaOnly;
        }
    }

    [System.Serializable]
    public class fadinGraphic
    {
        public float time = 1f;
        public float t;
        public bool ease = true;
        public Color startColor;
        public Color endColor;

        public bool ignoreTimeScale;

        public bool alphaOnly;

        public fadinGraphic(Color startColor, Color endColor, float time, float delay, bool ease, bool ignoreTimeScale, bool alphaOnly = false)
        {
            this.t = -delay;
            this.startColor = startColor;
            this.endColor = endColor;
            this.time = time;
            this.ease = ease;
            this.ignoreTimeScale = ignoreTimeScale;
            this.alphaOnly = alphaOnly;
        }
    }

    [System.Serializable]
    public class fill
    {
        public float time = 1f;
        public float t;
        public bool ease = true;
        public float startFill;
        public float endFill;

        public bool ignoreTimeScale;

        public fill(float startFill, float endFill, float time, float delay, bool ease, bool ignoreTimeScale)
        {
            this.t = -delay;
            this.startFill = startFill;
            this.endFill = endFill;
            this.time = time;
            this.ease = ease;
            this.ignoreTimeScale = ignoreTimeScale;
        }
    }
}
