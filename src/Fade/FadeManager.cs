/*
 * Runs timed colour fades and fill changes on materials, renderers, sprites, text meshes, UI
 * graphics and images. A Fade or Fill call takes the target's current value as the start. A time
 * of zero or less applies the end at once; otherwise the call stores a progress record in the
 * dictionary for that kind of target. Each frame, LateUpdate runs the handler for every non-empty
 * dictionary. A handler writes the interpolated value, advances progress by elapsed time over
 * duration, and drops records that are finished or whose target was destroyed. Delays run through
 * a coroutine that repeats the call once it is due.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SylaLio.Fade
{
    /// <summary>
    /// The record dictionaries are static, so every instance shares them. Progress is driven from
    /// LateUpdate, and delays run as coroutines on the instance whose method was called.
    /// </summary>
    public class FadeManager : Singleton<FadeManager>
    {
        /// <summary>
        /// Each dictionary keeps at most one animation per target. A new request for the same
        /// target replaces the running one instead of stacking with it. A request with a delay is
        /// only made once due (see Deferred), so it never cancels an earlier fade due before it.
        /// </summary>
        private static Dictionary<Renderer, fadinRenderer> renderers = new Dictionary<Renderer, fadinRenderer>();
        private static Dictionary<TextMesh, fadinGraphic> textMeshes = new Dictionary<TextMesh, fadinGraphic>();
        private static Dictionary<SpriteRenderer, fadinGraphic> spriteRenderers = new Dictionary<SpriteRenderer, fadinGraphic>();
        private static Dictionary<Graphic, fadinGraphic> graphics = new Dictionary<Graphic, fadinGraphic>();
        /// <summary>
        /// An Image is also a Graphic, so one Image can have a fill record here and a colour record
        /// in graphics at the same time. They write different properties and do not interfere.
        /// </summary>
        private static Dictionary<Image, fill> filling = new Dictionary<Image, fill>();
        private static Dictionary<CustomFillImage, fill> customFilling = new Dictionary<CustomFillImage, fill>();
        /// <summary>
        /// Keyed by the Material object itself, so a fade here changes the colour of every renderer
        /// that uses that material.
        /// </summary>
        private static Dictionary<Material, fadinGraphic> sharedMaterials = new Dictionary<Material, fadinGraphic>();
        /// <summary>
        /// LateUpdate runs after every Update of the frame, so the value written here wins over a
        /// colour an Update set on the same target in that frame. The Count checks skip a handler,
        /// and the list it allocates, when its dictionary is empty.
        /// </summary>
        private void LateUpdate()
        {
            if (renderers.Count > 0)
            {
                HandleRenderers();
            }
            if (spriteRenderers.Count > 0)
            {
                HandleSpriteRenderers();
            }
            if (textMeshes.Count > 0)
            {
                HandleTextMeshes();
            }
            if (graphics.Count > 0)
            {
                HandleGraphics();
            }
            if (filling.Count > 0)
            {
                HandleFillers();
            }
            if (sharedMaterials.Count > 0)
            {
                HandleMaterials();
            }
            if (customFilling.Count > 0)
            {
                HandleCustomFillers();
            }
        }
        /// <summary>
        /// Advances each renderer fade by one frame. Entries to drop are gathered in torem and
        /// removed after the loop, because a Dictionary throws if it is changed during its own
        /// foreach.
        /// </summary>
        public void HandleRenderers()
        {
            List<Renderer> torem = new List<Renderer>();
            foreach (var entry in renderers)
            {
                // Unity's overloaded == reports a destroyed object as null, so this catches
                // targets destroyed while their fade was running.
                if (entry.Key == null)
                {
                    torem.Add(entry.Key);
                }
                else
                {
                    // While progress is below zero, nothing is written to the target, but the
                    // record still advances below.
                    if (entry.Value.t >= 0)
                    {
                        // An alpha-only fade reads each material's current red, green and blue
                        // every frame and lerps only alpha, so colour changes made by other code
                        // during the fade are kept.
                        if (entry.Value.alphaOnly)
                        {
                            for (int i = 0; i < entry.Value.materials.Length; i++)
                            {
                                if (entry.Value.materials[i] != null)
                                {
                                    // With ease on, progress goes through Easer's InOut Quart: t =
                                    // .25 gives .03125 and t = .5 gives .5, so the change starts
                                    // and ends slowly. Easer and Mathf.Lerp both clamp progress to
                                    // 0..1, so a t past 1 writes exactly the end value. Null
                                    // material slots are skipped.
                                    entry.Value.materials[i].color = new Color(entry.Value.materials[i].color.r, entry.Value.materials[i].color.g, entry.Value.materials[i].color.b, Mathf.Lerp(entry.Value.startColors[i].a, entry.Value.endColors[i].a, entry.Value.ease ? Easer.Ease(entry.Value.t, EaseType.InOut, EaseFunc.Quart) : entry.Value.t));
                                }
                            }
                        }
                        else
                        {
                            for (int i = 0; i < entry.Value.materials.Length; i++)
                            {
                                if (entry.Value.materials[i] != null)
                                {
                                    entry.Value.materials[i].color = Color.Lerp(entry.Value.startColors[i], entry.Value.endColors[i], entry.Value.ease ? Easer.Ease(entry.Value.t, EaseType.InOut, EaseFunc.Quart) : entry.Value.t);
                                }
                            }
                        }
                    }
                    // The end check comes after the write and before the step. The frame whose t
                    // reaches 1 therefore still writes the clamped end value, and only then is the
                    // record dropped.
                    if (entry.Value.t >= 1.0f)
                    {
                        torem.Add(entry.Key);
                    }
                    // Progress grows by elapsed seconds divided by the duration. With time 0.3 at
                    // 60 frames per second, t gains about .056 a frame and reaches 1 in about 18
                    // frames. Records are reference types, so this write changes the stored
                    // record. The Fade methods only store records whose time is above zero.
                    entry.Value.t += (entry.Value.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime) / entry.Value.time;
                }
            }
            foreach (var elem in torem)
            {
                // Any exception from Remove is caught and ignored, so the remaining keys are still
                // removed.
                try
                {
                    renderers.Remove(elem);
                }
                catch
                {

                }
            }
        }
        /// <summary>
        /// Does the same per-frame step for SpriteRenderer.color: destroyed targets are dropped,
        /// the value is written, and records at t &gt;= 1 are removed after the loop.
        /// </summary>
        public void HandleSpriteRenderers()
        {
            List<SpriteRenderer> torem = new List<SpriteRenderer>();
            foreach (var entry in spriteRenderers)
            {
                if (entry.Key == null)
                {
                    torem.Add(entry.Key);
                }
                else
                {
                    if (entry.Value.alphaOnly)
                    {
                        // Alpha-only re-reads the sprite's current red, green and blue every frame
                        // and lerps only alpha from the stored start alpha to the end alpha.
                        entry.Key.color = new Color(entry.Key.color.r, entry.Key.color.g, entry.Key.color.b, Mathf.Lerp(entry.Value.startColor.a, entry.Value.endColor.a, entry.Value.ease ? Easer.Ease(entry.Value.t, EaseType.InOut, EaseFunc.Quart) : entry.Value.t));
                    }
                    else if (entry.Value.t >= 0)
                    {
                        entry.Key.color = Color.Lerp(entry.Value.startColor, entry.Value.endColor, entry.Value.ease ? Easer.Ease(entry.Value.t, EaseType.InOut, EaseFunc.Quart) : entry.Value.t);
                    }
                    if (entry.Value.t >= 1.0f)
                    {
                        torem.Add(entry.Key);
                    }
                    entry.Value.t += (entry.Value.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime) / entry.Value.time;
                }
            }
            foreach (var elem in torem)
            {
                try
                {
                    spriteRenderers.Remove(elem);
                }
                catch
                {

                }
            }
        }
        /// <summary>
        /// Does the same step for any UI Graphic, including Image and Text, through its color
        /// property.
        /// </summary>
        public void HandleGraphics()
        {
            List<Graphic> torem = new List<Graphic>();
            foreach (var entry in graphics)
            {
                if (entry.Key == null)
                {
                    torem.Add(entry.Key);
                }
                else
                {
                    if (entry.Value.alphaOnly)
                    {
                        entry.Key.color = new Color(entry.Key.color.r, entry.Key.color.g, entry.Key.color.b, Mathf.Lerp(entry.Value.startColor.a, entry.Value.endColor.a, entry.Value.ease ? Easer.Ease(entry.Value.t, EaseType.InOut, EaseFunc.Quart) : entry.Value.t));
                    }
                    else if (entry.Value.t >= 0)
                    {
                        entry.Key.color = Color.Lerp(entry.Value.startColor, entry.Value.endColor, entry.Value.ease ? Easer.Ease(entry.Value.t, EaseType.InOut, EaseFunc.Quart) : entry.Value.t);
                    }
                    if (entry.Value.t >= 1.0f)
                    {
                        torem.Add(entry.Key);
                    }
                    entry.Value.t += (entry.Value.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime) / entry.Value.time;
                }
            }
            foreach (var elem in torem)
            {
                try
                {
                    graphics.Remove(elem);
                }
                catch
                {

                }
            }
        }
        /// <summary>
        /// Does the same step for TextMesh.color, with the same below-zero skip, alpha-only path
        /// and end check as the renderer handler.
        /// </summary>
        public void HandleTextMeshes()
        {
            List<TextMesh> torem = new List<TextMesh>();
            foreach (var entry in textMeshes)
            {
                if (entry.Key == null)
                {
                    torem.Add(entry.Key);
                }
                else
                {
                    if (entry.Value.t >= 0)
                    {
                        if (entry.Value.alphaOnly)
                        {
                            entry.Key.color = new Color(entry.Key.color.r, entry.Key.color.g, entry.Key.color.b, Mathf.Lerp(entry.Value.startColor.a, entry.Value.endColor.a, entry.Value.ease ? Easer.Ease(entry.Value.t, EaseType.InOut, EaseFunc.Quart) : entry.Value.t));
                        }
                        else
                        {
                            entry.Key.color = Color.Lerp(entry.Value.startColor, entry.Value.endColor, entry.Value.ease ? Easer.Ease(entry.Value.t, EaseType.InOut, EaseFunc.Quart) : entry.Value.t);
                        }
                    }
                    if (entry.Value.t >= 1.0f)
                    {
                        torem.Add(entry.Key);
                    }
                    entry.Value.t += (entry.Value.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime) / entry.Value.time;
                }
            }
            foreach (var elem in torem)
            {
                try
                {
                    textMeshes.Remove(elem);
                }
                catch
                {

                }
            }
        }
        /// <summary>
        /// Steps fill records by lerping Image.fillAmount between the stored start and end fill.
        /// The Image's colour is left alone, so a fill and a Graphic fade can run on one Image
        /// together.
        /// </summary>
        public void HandleFillers()
        {
            List<Image> torem = new List<Image>();
            foreach (var entry in filling)
            {
                if (entry.Key == null)
                {
                    torem.Add(entry.Key);
                }
                else
                {
                    if (entry.Value.t >= 0)
                    {
                        // Since Mathf.Lerp clamps progress, the fill always lies between startFill
                        // and endFill and lands exactly on endFill on the last frame.
                        entry.Key.fillAmount = Mathf.Lerp(entry.Value.startFill, entry.Value.endFill, entry.Value.ease ? Easer.Ease(entry.Value.t, EaseType.InOut, EaseFunc.Quart) : entry.Value.t);
                    }
                    if (entry.Value.t >= 1.0f)
                    {
                        torem.Add(entry.Key);
                    }
                    entry.Value.t += (entry.Value.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime) / entry.Value.time;
                }
            }
            foreach (var elem in torem)
            {
                try
                {
                    filling.Remove(elem);
                }
                catch
                {

                }
            }
        }
        /// <summary>
        /// Does the same fill step, writing remapedFillAmount on each CustomFillImage instead of
        /// fillAmount.
        /// </summary>
        public void HandleCustomFillers()
        {
            List<CustomFillImage> torem = new List<CustomFillImage>();
            foreach (var entry in customFilling)
            {
                if (entry.Key == null)
                {
                    torem.Add(entry.Key);
                }
                else
                {
                    if (entry.Value.t >= 0)
                    {
                        entry.Key.remapedFillAmount = Mathf.Lerp(entry.Value.startFill, entry.Value.endFill, entry.Value.ease ? Easer.Ease(entry.Value.t, EaseType.InOut, EaseFunc.Quart) : entry.Value.t);
                    }
                    if (entry.Value.t >= 1.0f)
                    {
                        torem.Add(entry.Key);
                    }
                    entry.Value.t += (entry.Value.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime) / entry.Value.time;
                }
            }
            foreach (var elem in torem)
            {
                try
                {
                    customFilling.Remove(elem);
                }
                catch
                {

                }
            }
        }
        /// <summary>
        /// Writes Material.color directly, so every renderer using a faded material shows the fade
        /// at the same time.
        /// </summary>
        public void HandleMaterials()
        {
            List<Material> torem = new List<Material>();
            foreach (var entry in sharedMaterials)
            {
                if (entry.Key == null)
                {
                    torem.Add(entry.Key);
                }
                else
                {
                    if (entry.Value.t >= 0)
                    {
                        if (entry.Value.alphaOnly)
                        {
                            entry.Key.color = new Color(entry.Key.color.r, entry.Key.color.g, entry.Key.color.b, Mathf.Lerp(entry.Value.startColor.a, entry.Value.endColor.a, entry.Value.ease ? Easer.Ease(entry.Value.t, EaseType.InOut, EaseFunc.Quart) : entry.Value.t));
                        }
                        else
                        {
                            entry.Key.color = Color.Lerp(entry.Value.startColor, entry.Value.endColor, entry.Value.ease ? Easer.Ease(entry.Value.t, EaseType.InOut, EaseFunc.Quart) : entry.Value.t);
                        }
                    }
                    if (entry.Value.t >= 1.0f)
                    {
                        torem.Add(entry.Key);
                    }
                    entry.Value.t += (entry.Value.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime) / entry.Value.time;
                }
            }
            foreach (var elem in torem)
            {
                try
                {
                    sharedMaterials.Remove(elem);
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// A request with a delay waits here, in seconds of its clock, and is made once due: until
        /// then it changes nothing, and then its start is read from the target as it is. Returns
        /// true when the request was deferred.
        /// </summary>
        private bool Deferred(Object target, float delay, bool ignoreTimeScale, System.Action request)
        {
            // A delay of zero or less runs the request at once. This is also what keeps the
            // delayed re-call, which passes delay 0, from being deferred again.
            if (delay <= 0)
            {
                return false;
            }
            // The coroutine runs on this manager, so deactivating or destroying its GameObject
            // before the due time drops the request.
            StartCoroutine(RequestWhenDue(target, delay, ignoreTimeScale, request));
            return true;
        }
        private System.Collections.IEnumerator RequestWhenDue(Object target, float delay, bool ignoreTimeScale, System.Action request)
        {
            // The due time is fixed now on the chosen clock: delay 0.5 at time 10 is due at 10.5.
            // Scaled Time.time stops while timeScale is 0, which holds the wait; unscaledTime
            // keeps counting.
            float due = (ignoreTimeScale ? Time.unscaledTime : Time.time) + delay;
            yield return new WaitUntil(() => (ignoreTimeScale ? Time.unscaledTime : Time.time) >= due);
            // A target destroyed while waiting is dropped.
            if (target != null)
            {
                request();
            }
        }

        /// <summary>
        /// A time of zero or less sets the colour at once, once any delay has passed, ends the
        /// target's running fade and returns. This also keeps a zero divisor out of the per-frame
        /// step.
        /// </summary>
        public void Fade(Material o, Color target, float time = 0.3f, float delay = 0, bool ease = true, bool ignoreTimeScale = false)
        {
            // The lambda captures the arguments and replays this overload with delay 0, so it
            // reaches the code below when due.
            if (Deferred(o, delay, ignoreTimeScale, () => Fade(o, target, time, 0, ease, ignoreTimeScale))) return;
            if (time <= 0)
            {
                o.color = target;
                // Dropping a running record stops LateUpdate from overwriting, on the next frame,
                // the colour just set.
                sharedMaterials.Remove(o);
                return;
            }
            // A running fade is replaced by one that starts from the colour reached so far, so
            // changing the target mid-fade does not jump. The delay passed on is zero or less
            // here, since a positive one returned above.
            if (sharedMaterials.ContainsKey(o))
            {
                sharedMaterials[o] = new fadinGraphic(o.color, target, time, delay, ease, ignoreTimeScale, false);
            }
            else
            {
                sharedMaterials.Add(o, new fadinGraphic(o.color, target, time, delay, ease, ignoreTimeScale, false));
            }
        }
        /// <summary>
        /// Fades only alpha. The end colour keeps the material's current red, green and blue, and
        /// the last argument marks the record alpha-only, so the handler keeps re-reading those
        /// channels.
        /// </summary>
        public void Fade(Material o, float alpha, float time = 0.3f, float delay = 0, bool ease = true, bool ignoreTimeScale = false)
        {
            if (Deferred(o, delay, ignoreTimeScale, () => Fade(o, alpha, time, 0, ease, ignoreTimeScale))) return;
            if (time <= 0)
            {
                o.color = new Color(o.color.r, o.color.g, o.color.b, alpha);
                sharedMaterials.Remove(o);
                return;
            }
            if (sharedMaterials.ContainsKey(o))
            {
                sharedMaterials[o] = new fadinGraphic(o.color, new Color(o.color.r, o.color.g, o.color.b, alpha), time, delay, ease, ignoreTimeScale, true);
            }
            else
            {
                sharedMaterials.Add(o, new fadinGraphic(o.color, new Color(o.color.r, o.color.g, o.color.b, alpha), time, delay, ease, ignoreTimeScale, true));
            }
        }
        /// <summary>
        /// Fades every material slot of the renderer toward one colour, storing a start and an end
        /// colour for each slot.
        /// </summary>
        public void Fade(Renderer o, Color target, float time = 0.3f, float delay = 0, bool ease = true, bool ignoreTimeScale = false)
        {
            if (Deferred(o, delay, ignoreTimeScale, () => Fade(o, target, time, 0, ease, ignoreTimeScale))) return;
            if (time <= 0)
            {
                for (int i = 0; i < o.sharedMaterials.Length; i++)
                {
                    o.sharedMaterials[i].color = target;
                }
                renderers.Remove(o);
                return;
            }
            // start and end hold one entry per slot, in the same order as Renderer.materials,
            // because the handler pairs them with the materials by index.
            Color[] start = new Color[o.materials.Length], end = new Color[o.materials.Length];
            for (int i = 0; i < o.materials.Length; i++)
            {
                start[i] = o.materials[i].color;
                end[i] = target;
            }
            if (renderers.ContainsKey(o))
            {
                renderers[o] = new fadinRenderer(o, start, end, time, delay, ease, ignoreTimeScale, false);
            }
            else
            {
                renderers.Add(o, new fadinRenderer(o, start, end, time, delay, ease, ignoreTimeScale, false));
            }
        }
        public void Fade(Renderer o, float alpha, float time = 0.3f, float delay = 0, bool ease = true, bool ignoreTimeScale = false)
        {
            if (Deferred(o, delay, ignoreTimeScale, () => Fade(o, alpha, time, 0, ease, ignoreTimeScale))) return;
            if (time <= 0)
            {
                for (int i = 0; i < o.sharedMaterials.Length; i++)
                {
                    o.sharedMaterials[i].color = new Color(o.sharedMaterials[i].color.r, o.sharedMaterials[i].color.g, o.sharedMaterials[i].color.b, alpha);
                }
                renderers.Remove(o);
                return;
            }
            Color[] start = new Color[o.materials.Length], end = new Color[o.materials.Length];
            for (int i = 0; i < o.materials.Length; i++)
            {
                start[i] = o.materials[i].color;
                // Each slot keeps its own red, green and blue and takes the shared alpha, so slots
                // of different colours fade together without changing hue.
                end[i] = new Color(o.materials[i].color.r, o.materials[i].color.g, o.materials[i].color.b, alpha);
            }
            if (renderers.ContainsKey(o))
            {
                renderers[o] = new fadinRenderer(o, start, end, time, delay, ease, ignoreTimeScale, true);
            }
            else
            {
                renderers.Add(o, new fadinRenderer(o, start, end, time, delay, ease, ignoreTimeScale, true));
            }
        }
        /// <summary>
        /// Works for any UI Graphic, such as Image or Text, through its color property. It follows
        /// the same instant, replace or add steps as the Material overload.
        /// </summary>
        public void Fade(UnityEngine.UI.Graphic o, Color target, float time = 0.3f, float delay = 0, bool ease = true, bool ignoreTimeScale = false)
        {
            if (Deferred(o, delay, ignoreTimeScale, () => Fade(o, target, time, 0, ease, ignoreTimeScale))) return;
            if (time <= 0)
            {
                o.color = target;
                graphics.Remove(o);
                return;
            }
            if (graphics.ContainsKey(o))
            {
                graphics[o] = new fadinGraphic(o.color, target, time, delay, ease, ignoreTimeScale, false);
            }
            else
            {
                graphics.Add(o, new fadinGraphic(o.color, target, time, delay, ease, ignoreTimeScale, false));
            }
        }
        public void Fade(UnityEngine.UI.Graphic o, float alpha, float time = 0.3f, float delay = 0, bool ease = true, bool ignoreTimeScale = false)
        {
            if (Deferred(o, delay, ignoreTimeScale, () => Fade(o, alpha, time, 0, ease, ignoreTimeScale))) return;
            if (time <= 0)
            {
                o.color = new Color(o.color.r, o.color.g, o.color.b, alpha);
                graphics.Remove(o);
                return;
            }
            // Replacing the record restarts the fade from the alpha reached so far, keeping the
            // graphic's present red, green and blue as the end colour.
            if (graphics.ContainsKey(o))
            {
                graphics[o] = new fadinGraphic(o.color, new Color(o.color.r, o.color.g, o.color.b, alpha), time, delay, ease, ignoreTimeScale, true);
            }
            else
            {
                graphics.Add(o, new fadinGraphic(o.color, new Color(o.color.r, o.color.g, o.color.b, alpha), time, delay, ease, ignoreTimeScale, true));
            }
        }
        /// <summary>
        /// Fades a SpriteRenderer's color, replacing any running fade on it with one that starts
        /// from its current colour.
        /// </summary>
        public void Fade(SpriteRenderer o, Color target, float time = 0.3f, float delay = 0, bool ease = true, bool ignoreTimeScale = false)
        {
            if (Deferred(o, delay, ignoreTimeScale, () => Fade(o, target, time, 0, ease, ignoreTimeScale))) return;
            if (time <= 0)
            {
                o.color = target;
                spriteRenderers.Remove(o);
                return;
            }
            if (spriteRenderers.ContainsKey(o))
            {
                spriteRenderers[o] = new fadinGraphic(o.color, target, time, delay, ease, ignoreTimeScale, false);
            }
            else
            {
                spriteRenderers.Add(o, new fadinGraphic(o.color, target, time, delay, ease, ignoreTimeScale, false));
            }
        }
        public void Fade(SpriteRenderer o, float alpha, float time = 0.3f, float delay = 0, bool ease = true, bool ignoreTimeScale = false)
        {
            if (Deferred(o, delay, ignoreTimeScale, () => Fade(o, alpha, time, 0, ease, ignoreTimeScale))) return;
            if (time <= 0)
            {
                o.color = new Color(o.color.r, o.color.g, o.color.b, alpha);
                spriteRenderers.Remove(o);
                return;
            }
            if (spriteRenderers.ContainsKey(o))
            {
                spriteRenderers[o] = new fadinGraphic(o.color, new Color(o.color.r, o.color.g, o.color.b, alpha), time, delay, ease, ignoreTimeScale, true);
            }
            else
            {
                spriteRenderers.Add(o, new fadinGraphic(o.color, new Color(o.color.r, o.color.g, o.color.b, alpha), time, delay, ease, ignoreTimeScale, true));
            }
        }

        /// <summary>
        /// Fades a TextMesh's color. A running fade is replaced, and a time of zero or less sets
        /// the colour at once and ends the record.
        /// </summary>
        public void Fade(TextMesh o, Color target, float time = 0.3f, float delay = 0, bool ease = true, bool ignoreTimeScale = false)
        {
            if (Deferred(o, delay, ignoreTimeScale, () => Fade(o, target, time, 0, ease, ignoreTimeScale))) return;
            if (time <= 0)
            {
                o.color = target;
                textMeshes.Remove(o);
                return;
            }
            if (textMeshes.ContainsKey(o))
            {
                textMeshes[o] = new fadinGraphic(o.color, target, time, delay, ease, ignoreTimeScale, false);
            }
            else
            {
                textMeshes.Add(o, new fadinGraphic(o.color, target, time, delay, ease, ignoreTimeScale, false));
            }
        }
        public void Fade(TextMesh o, float alpha, float time = 0.3f, float delay = 0, bool ease = true, bool ignoreTimeScale = false)
        {
            if (Deferred(o, delay, ignoreTimeScale, () => Fade(o, alpha, time, 0, ease, ignoreTimeScale))) return;
            if (time <= 0)
            {
                o.color = new Color(o.color.r, o.color.g, o.color.b, alpha);
                textMeshes.Remove(o);
                return;
            }
            if (textMeshes.ContainsKey(o))
            {
                textMeshes[o] = new fadinGraphic(o.color, new Color(o.color.r, o.color.g, o.color.b, alpha), time, delay, ease, ignoreTimeScale, true);
            }
            else
            {
                textMeshes.Add(o, new fadinGraphic(o.color, new Color(o.color.r, o.color.g, o.color.b, alpha), time, delay, ease, ignoreTimeScale, true));
            }
        }
        /// <summary>
        /// Changes Image.fillAmount from its current value. A time of zero or less sets it at once,
        /// after any delay, and ends a running fill.
        /// </summary>
        public void Fill(Image o, float target, float time = 0.3f, float delay = 0, bool ease = true, bool ignoreTimeScale = false)
        {
            if (Deferred(o, delay, ignoreTimeScale, () => Fill(o, target, time, 0, ease, ignoreTimeScale))) return;
            if (time <= 0)
            {
                o.fillAmount = target;
                filling.Remove(o);
                return;
            }
            if (filling.ContainsKey(o))
            {
                // Replacing restarts from the fill reached so far. Example: from .2 to 1 over 0.5
                // s with ease, at 0.125 s (t = .25) the fill is .2 + .8 × .03125 = .225.
                filling[o] = new fill(o.fillAmount, target, time, delay, ease, ignoreTimeScale);
            }
            else
            {
                filling.Add(o, new fill(o.fillAmount, target, time, delay, ease, ignoreTimeScale));
            }
        }

        /// <summary>
        /// Starts from the current remapedFillAmount, and a time of zero or less sets the value
        /// immediately once any delay has passed.
        /// </summary>
        public void Fill(CustomFillImage o, float target, float time = 0.3f, float delay = 0, bool ease = true, bool ignoreTimeScale = false)
        {
            if (Deferred(o, delay, ignoreTimeScale, () => Fill(o, target, time, 0, ease, ignoreTimeScale))) return;
            if (time <= 0)
            {
                o.remapedFillAmount = target;
                customFilling.Remove(o);
                return;
            }
            // A running fill is replaced by one that starts from the remapped amount reached so
            // far.
            if (customFilling.ContainsKey(o))
            {
                customFilling[o] = new fill(o.remapedFillAmount, target, time, delay, ease, ignoreTimeScale);
            }
            else
            {
                customFilling.Add(o, new fill(o.remapedFillAmount, target, time, delay, ease, ignoreTimeScale));
            }
        }
    }
}
