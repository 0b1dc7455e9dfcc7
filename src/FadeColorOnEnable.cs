/*
 * On each enable, resets the Image to the color recorded at Start and fades it toward color over
 * time after delay. With startFaded, the Image shows the target color from Start on.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SylaLio
{
    [RequireComponent(typeof(Image))]
    public class FadeColorOnEnable : MonoBehaviour
    {
        public bool startFaded;
        public Image img;
        public float delay = 1;
        public float time = .3f;
        public Color fromColor;
        public Color color;

        void Start()
        {
            if (!img) img = GetComponent<Image>();
            fromColor = img.color;
            if (startFaded)
                img.color = color;
        }

        void OnEnable()
        {
            if (!img) return;
            img.color = fromColor;
            img.FadeTo(color, time, delay, true, false);
        }
    }
}
