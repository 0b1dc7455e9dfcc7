/*
 * Records the Image's fillAmount at Awake as its target, then on each enable empties the Image and
 * fills it back to that target. The start offset is |x / width| plus one minus |(y + 250) /
 * height|, taken from the screen position.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SylaLio
{
    [RequireComponent(typeof(Image))]
    public class FillOnEnable : MonoBehaviour
    {
        Image image;
        float targetFill;

        void Awake()
        {
            image = GetComponent<Image>();
            targetFill = image.fillAmount;
        }

        void OnEnable()
        {
            if (!image) Awake();
            image.fillAmount = 0;
            image.FillTo(targetFill, 1, Mathf.Abs(transform.position.x / Screen.width) + (Mathf.Abs((transform.position.y + 250) / Screen.height)).OneMinus(), true, false);
        }
    }
}
