using UnityEngine;

namespace SylaLio
{
    /// <summary>
    /// Tuning shared by ReplayManager and PlayerInput. The defaults are the values their comments
    /// use as examples.
    /// </summary>
    [CreateAssetMenu(fileName = "GameParameter", menuName = "Game/GameParameter", order = 1)]
    public class ScriptableGameParameter : ScriptableObject
    {
        /// <summary>
        /// Seconds a run lasts before it is rewound.
        /// </summary>
        public float maxTime = 10;
        /// <summary>
        /// Rewind pace: time runs back rollbackSpeed / maxTime seconds per second.
        /// </summary>
        public float rollbackSpeed = 5;
        /// <summary>
        /// Units per second.
        /// </summary>
        public float playerSpeed = 5;
        public float keyFramePerSeconds = 10;
    }
}
