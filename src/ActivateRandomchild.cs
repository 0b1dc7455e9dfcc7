/*
 * Hides the first child, then activates a random child; when index 0 is drawn, the first child is
 * shown again.
 */
using UnityEngine;

namespace SylaLio
{
    public class ActivateRandomchild : MonoBehaviour
    {
        void Awake()
        {
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(Random.Range(0, transform.childCount)).gameObject.SetActive(true);
        }
    }
}
