using UnityEngine;
using UnityEngine.UI;
using SylaLio.Fade;

namespace SylaLio
{
    /// <summary>
    /// Fade and fill shortcuts that hand every request to the FadeManager singleton, as
    /// TransformLink does for moves; defaults are 0.3 s and eased.
    /// </summary>
    public static class FadeLink
    {
        /// <summary>
        /// Fades the Graphic, SpriteRenderer, TextMesh or other Renderer of t and of every
        /// descendant to alpha, keeping their rgb. A time of 0 applies the alpha at once.
        /// </summary>
        public static void FadeToRecursive(Transform t, float alpha, float time, float delay = 0f)
        {
            FadeManager manager = Singleton<FadeManager>.Instance;
            // Checked in this order so a TextMesh is not faded a second time through its
            // MeshRenderer's material, nor a SpriteRenderer through its own.
            if (t.GetComponent<Graphic>())
                manager.Fade(t.GetComponent<Graphic>(), alpha, time, delay);
            else if (t.GetComponent<SpriteRenderer>())
                manager.Fade(t.GetComponent<SpriteRenderer>(), alpha, time, delay);
            else if (t.GetComponent<TextMesh>())
                manager.Fade(t.GetComponent<TextMesh>(), alpha, time, delay);
            else if (t.GetComponent<Renderer>())
                manager.Fade(t.GetComponent<Renderer>(), alpha, time, delay);
            foreach (Transform child in t)
                FadeToRecursive(child, alpha, time, delay);
        }

        public static void FadeToRecursive(GameObject go, float alpha, float time, float delay)
        {
            FadeToRecursive(go.transform, alpha, time, delay);
        }

        /// <summary>
        /// Fades the whole colour, rgb included, from the current one to target.
        /// </summary>
        public static void FadeTo(this Graphic g, Color target, float time = 0.3f, float delay = 0f, bool ease = true, bool ignoreTimeScale = false)
        {
            Singleton<FadeManager>.Instance.Fade(g, target, time, delay, ease, ignoreTimeScale);
        }

        /// <summary>
        /// Fades only the alpha; rgb stays as it is.
        /// </summary>
        public static void FadeTo(this Graphic g, float alpha, float time = 0.3f, float delay = 0f, bool ease = true, bool ignoreTimeScale = false)
        {
            Singleton<FadeManager>.Instance.Fade(g, alpha, time, delay, ease, ignoreTimeScale);
        }

        /// <summary>
        /// Takes ease and ignoreTimeScale before delay and forwards to the overload above; the
        /// argument order decides which overload binds.
        /// </summary>
        public static void FadeTo(this Graphic g, float alpha, float time, bool ease, bool ignoreTimeScale, float delay = 0f)
        {
            g.FadeTo(alpha, time, delay, ease, ignoreTimeScale);
        }

        /// <summary>
        /// Animates fillAmount from its current value to target.
        /// </summary>
        public static void FillTo(this Image img, float target, float time = 0.3f, float delay = 0f, bool ease = true, bool ignoreTimeScale = false)
        {
            Singleton<FadeManager>.Instance.Fill(img, target, time, delay, ease, ignoreTimeScale);
        }
    }
}
