/*
 * Fades the Image's alpha to alpha after delay whenever it is enabled, and toward one minus alpha
 * when it is disabled. With startFaded, the Image is made transparent at Start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SylaLio
{
    [RequireComponent(typeof(Image))]
    public class FadeOnEnable : MonoBehaviour
    {
        public bool startFaded;
        public Image img;
        public float delay = 1;
        public float alpha = 1;
        public float time = .3f;

        void Start()
        {
            if (!img) img = GetComponent<Image>();
            if (startFaded)
                img.FadeTo(0, 0, true, true, 0);
        }

        void OnEnable()
        {
            if (!img) return;
            img.FadeTo(alpha, time, delay, true, true);
        }

        void OnDisable()
        {
            if (!img) return;
            // With alpha 1 the disable fade targets 0; with alpha .8 it targets .2.
            img.FadeTo(alpha.OneMinus(), time, delay, true, false);
        }
    }
}
