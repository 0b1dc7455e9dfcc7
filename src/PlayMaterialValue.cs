/*
 * Tweens a named float on a material, on a renderer's instanced materials and/or on a shared
 * renderer's materials, from its current value to tMax, or back to tMin. Each launch stops the
 * running tween first, so calls never overlap.
 */
using System.Collections;
using UnityEngine;

namespace SylaLio
{
    public class PlayMaterialValue : MoreBehaviour
    {
        [Tooltip("change a shared materials from the assets")]
        public Material material;

        [Tooltip("use a renderer to change its instanced materials")]
        public Renderer renderer;

        [Tooltip("use a renderer to change its shared materials")]
        public Renderer sharedRenderer;

        /// <summary>
        /// A negative value affects every material on the renderers. The start value is still read
        /// from material 0.
        /// </summary>
        [Tooltip("positive value will select only one material")]
        public int materialIndex = -1;

        public string materialValueName = "_decoil";

        public float time = 1f;
        public float delay;

        public float tMin;


        public float tMax = 1f;

        public void LaunchAnimation(float _delay)
        {
            StopAllCoroutines();
            if (!string.IsNullOrWhiteSpace(materialValueName))
                StartCoroutine(Animate(false, _delay));

        }

        public void ReverseAnimation(float _delay)
        {
            StopAllCoroutines();
            if (!string.IsNullOrWhiteSpace(materialValueName))
                StartCoroutine(Animate(true, _delay));

        }

        IEnumerator Animate(bool reversed = false, float _delay = 0)
        {
            if (delay + _delay > 0) yield return new WaitForSeconds(delay + _delay);
            float t = 0;
            float v = reversed ? tMax : tMin;

            // Later sources win: sharedRenderer overrides renderer, which overrides material.
            if (material) v = material.GetFloat(materialValueName);
            if (renderer) v = renderer.materials[0].GetFloat(materialValueName);
            if (sharedRenderer) v = sharedRenderer.sharedMaterials[0].GetFloat(materialValueName);

            // A value at or beyond either end restarts from the start end. With range 0–1, going
            // forward from 1 runs 0 → 1 again, while 0.4 runs 0.4 → 1 over the full time.
            if (v <= tMin || v >= tMax) v = reversed ? tMax : tMin;

            while (t < 1f)
            {
                t = Mathf.Clamp01(t + Time.deltaTime / time);
                var res = Mathf.Lerp(v, reversed ? tMin : tMax, t);
                if (material) material.SetFloat(materialValueName, res);
                // renderer.materials yields this renderer's own instances, while sharedMaterials
                // changes the assets that every user shares.
                if (renderer)
                {
                    if (materialIndex >= 0)
                        renderer.materials[maths.loop(materialIndex, renderer.materials.Length)].SetFloat(materialValueName, res);
                    else
                        foreach (var m in renderer.materials) m.SetFloat(materialValueName, res);
                }
                if (sharedRenderer)
                {
                    if (materialIndex >= 0)
                        sharedRenderer.sharedMaterials[maths.loop(materialIndex, sharedRenderer.sharedMaterials.Length)].SetFloat(materialValueName, res);
                    else
                        foreach (var m in sharedRenderer.sharedMaterials) m.SetFloat(materialValueName, res);
                }
                yield return null;
            }
        }
    }
}
