/*
 * Turns the transform by 90 degrees either way on its z Euler angle at random intervals while
 * active. On enable, there is a one-in-five chance of an immediate turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SylaLio
{
    public class RandomRotate : MonoBehaviour
    {
        public Vector2Int range = new Vector2Int(5, 10);

        void OnEnable()
        {
            StartCoroutine(Animate());

            if (Random.value < 0.2f)
            {
                transform.ReRotLocal(transform.eulerAngles + Vector3.forward * 90 * (Random.value < 0.5f ? 1 : -1),
                0.5f, 0, EaseType.InOut, EaseFunc.Quard);
            }
        }



        void OnDisable()
        {

        }

        IEnumerator Animate()
        {
            while (gameObject.activeInHierarchy)
            {
                // Random.Range with ints excludes the upper bound, so the default 5..10 waits 5 to
                // 9 whole seconds.
                yield return new WaitForSeconds(Random.Range(range.x, range.y));
                transform.ReRotLocal(transform.eulerAngles + Vector3.forward * 90 * (Random.value < 0.5f ? 1 : -1), 
                0.5f, 0, EaseType.InOut, EaseFunc.Quard);
            }
        }
    }
}
