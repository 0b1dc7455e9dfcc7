/*
 * On Unleash, picks a new random offset inside minBox..maxBox (z 0). Over animTime seconds it
 * moves the object from its current local position toward that offset, with t passed through
 * Easer.Ease as a quart ease-out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace SylaLio
{
    public class UnleashPositionRandom : MonoBehaviour
    {
        public float animTime = 0.5f;
        public Vector2 minBox;
        public Vector2 maxBox;

        void Unleash()
        {
            StartCoroutine(UnleashAnim());
        }

        IEnumerator UnleashAnim()
        {
            float t = 0;
            float time = Time.time;
            Vector3 origin = transform.localPosition;

            Vector3 target = new Vector3(
                Random.Range(minBox.x, maxBox.x),
                Random.Range(minBox.y, maxBox.y),
                0
                );

            while (t < 1)
            {
                t = (Time.time - time) / animTime;
                transform.localPosition = origin + target * Easer.Ease(t, EaseType.Out, EaseFunc.Quart);
                yield return null;
            }
        }

    }
}
