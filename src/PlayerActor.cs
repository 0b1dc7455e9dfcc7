/*
 * Turns the Interact button into interactions for the replayer the player currently drives, and
 * records each one as an interaction keyframe in the current recording.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SylaLio
{
    [RequireComponent(typeof(PlayerReplay))]
    public class PlayerActor : MoreBehaviour
    {
        public static List<InteractableBase> interactables = new List<InteractableBase>();
        PlayerReplay replayer;

        private void Awake()
        {
            replayer = GetComponent<PlayerReplay>();
        }

        void Update()
        {
            // Only the live replayer reacts, and only while ReplayManager's clock is running.
            if (
                ReplayManager.countingTime
                &&
                replayer == ReplayManager.currentReplayer
                &&
                Input.GetButtonDown("Interact")
                )
            {
                Interact();

                ReplayManager.RegisterKeyFrame(
                    Singleton<PlayerInput>.Instance.GenerateKeyFrame(MadeAction.interract));
            }
        }

        public void Interact(Vector3? ver = null)
        {

            Debug.Log($"{"INTERRACT".red()}{gameObject.name}");
            // Interacts with every registered interactable that reports itself near enough. Types
            // whose IsNearEnough always returns false are never touched here.
            foreach (InteractableBase i in interactables)
            {
                if (i.IsNearEnough())
                {
                    i.Interact(this);
                }
            }
        }
    }

}
