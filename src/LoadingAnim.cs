/*
 * Animates an Image fill back and forth: one phase fills it clockwise from 0 to 1, the next
 * empties it, with a spacing pause between phases. Turning animate off lets the current cycle
 * finish at 2.5× speed and stop empty.
 */
using UnityEngine;
using UnityEngine.UI;
namespace SylaLio
{
    [RequireComponent(typeof(Image))]
    public class LoadingAnim : MonoBehaviour
    {
        Image img;
        [SerializeField]
        bool _animate = true;
        public bool animate { get { return _animate; } set { _animate = value; } }

        public float time = 0.75f, spacing = 0.1f;
        public bool reverse, inverse;
        [HideInInspector]
        public float t, ts;

        void Awake()
        {
            t = animate ? 0 : 1;
        }
        void OnEnable()
        {
            img = GetComponent<Image>();
            img.fillClockwise = false;
            t = 1;
            img.fillAmount = inverse ? 1 : 0;

        }

        void OnDisable()
        {
            img.fillClockwise = false;
            t = 1;
            img.fillAmount = inverse ? 1 : 0;
        }


        public void Start()
        {
            img = GetComponent<Image>();
            if (!animate && t >= 1)
            {
                img.fillClockwise = false;
                t = 1;
                img.fillAmount = inverse ? 1 : 0;
            }
        }

        void Reverse()
        {
            if (img.fillMethod == Image.FillMethod.Horizontal ||
            img.fillMethod == Image.FillMethod.Vertical)
            {
                // Linear fills have two origins, so this swaps 0 and 1. Other fills move +2 of
                // four, to the opposite origin.
                img.fillOrigin = (img.fillOrigin + 1) % 2;
            }
            else
            {
                img.fillOrigin = (img.fillOrigin + 2) % 4;
            }
        }

        void Update()
        {
            // A phase has ended. Another starts only if animating, or if the fill still needs
            // emptying.
            if (t >= 1)
                if (animate || img.fillClockwise)
                {
                    t = 0;
                    // When stopping, ts starts at spacing, so the emptying phase skips the pause.
                    ts = animate ? 0 : spacing;
                    img.fillClockwise = !img.fillClockwise;
                    if (reverse) Reverse();
                    return;
                }

            if (animate && ts < spacing && spacing > 0)
            {
                // ts counts the pause in seconds until it reaches spacing.
                ts += Time.deltaTime;
                return;
            }

            if (animate || t < 1 || img.fillClockwise)
            {
                // Example: time 0.75 makes each phase last 0.75 s, or 0.3 s while winding down.
                t = Mathf.Clamp01(t + Time.deltaTime / time * (animate ? 1f : 2.5f));
                // Clockwise phases fill with t and the others empty with 1 - t; inverse flips the
                // amount.
                var v = img.fillClockwise ? t : 1 - t;
                img.fillAmount = inverse ? 1f - Easer.Ease(v, EaseType.InOut, EaseFunc.Quart) : Easer.Ease(v, EaseType.InOut, EaseFunc.Quart);
            }
        }
    }
}
