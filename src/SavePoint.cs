/*
 * A trigger volume that, when entered, either ends the game or rewinds into a fresh set of takes
 * with the replayers it lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace SylaLio
{
    public class SavePoint : MonoBehaviour
    {
        public List<PlayerReplay> ToEnable;
        public KeyCode SkipKey = KeyCode.P;
        public UnityEvent onTrigger;
        public SavePoint lastSavePoint;
        public bool isLast;
        bool hasgoneThrough;

        void Start()
        {

        }

        public void SetObjectsActive()
        {
            // Skips null entries. Enabling a replayer runs its OnEnable, which registers it with
            // ReplayManager again.
            foreach (PlayerReplay replay in ToEnable)
            {
                if (replay)
                {
                    replay.enabled = true;
                }
            }
        }

        void OnTriggerEnter()
        {
            onTrigger.Invoke();

            if (isLast)
            {
                Singleton<ReplayManager>.Instance.EndGame();
            }
            else
            {
                // Trigger messages still reach disabled scripts, so the collider is also turned
                // off. This makes a non-final save point fire only once.
                ReplayManager.ResetRollBack(this);
                enabled = false;
                GetComponent<Collider>().enabled = false;
            }
        }
    }
}
