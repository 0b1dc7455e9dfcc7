using UnityEngine;

namespace SylaLio
{
    /// <summary>
    /// Empty host that runs coroutines for objects without a MonoBehaviour of their own. Get it
    /// through SingletonManager.GetSingle.
    /// </summary>
    public class SingletonCoroutineHandler : MonoBehaviour
    {
    }
}
