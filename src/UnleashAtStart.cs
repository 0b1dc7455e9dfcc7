/*
 * Sends Unleash to all components on this GameObject once in Start, then removes itself.
 */
using UnityEngine;

namespace SylaLio
{
    public class UnleashAtStart : MonoBehaviour
    {
        void Start()
        {
            gameObject.SendMessage("Unleash", SendMessageOptions.DontRequireReceiver);
            Destroy(this);
        }
    }
}
