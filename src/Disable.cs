/*
 * Deactivates its GameObject in the first Unity callback (Awake, Start, Update, then LateUpdate)
 * whose flag is set, then destroys this component so that reactivating the object later is not
 * undone. By default only LateUpdate is set.
 */
using UnityEngine;

namespace SylaLio
{
    public class Disable : MoreBehaviour
    {
        public bool awake;
        public bool start;
        public bool update;
        public bool lateUpdate = true;

        float seconds;
        float sceneSeconds;

        void disable()
        {
            gameObject.SetActive(false);
            Destroy(this);
        }

        void Awake()
        {
            if (awake)
                disable();
        }

        void Start()
        {
            if (start)
                disable();
        }

        void Update()
        {
            if (update)
                disable();
        }

        void LateUpdate()
        {
            if (lateUpdate)
                disable();
        }
    }
}
