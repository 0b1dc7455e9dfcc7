/*
 * Opens or closes a door by driving an Animator float from the states of the interactables in
 * alims, as any-on or all-on according to ORalims. Start computes the initial state as all-on and
 * subscribes to each input's leverAction, and OnDestroy unsubscribes. Each change re-evaluates the
 * inputs. When the result flips, it fires Invokes and ramps the blend parameter over about 0.3
 * seconds, or sets it at once while ReplayManager is rewinding.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SylaLio
{

    public class RedstoneDoor : InteractableBase
    {
        public List<InteractableBase> alims = new List<InteractableBase>();
        public bool ORalims;
        public string aBlendName = "open";
        public Animator animator;

        protected override void OnEnable()
        {
        }

        protected override void OnDisable()
        {
        }

        /// <summary>
        /// A player's Interact never reaches the door, so only its inputs open it.
        /// </summary>
        public override bool IsNearEnough() { return false; }

        void Start()
        {
            bool valid = true;
            foreach (InteractableBase i in alims)
            {
                if (!i.isOn)
                {
                    valid = false;
                    break;
                }
            }

            isOn = valid;
            Invokes(false);
            foreach (InteractableBase i in alims)
            {
                i.leverAction.AddListener(CheckHandler);
            }
        }

        void OnDestroy()
        {
            foreach (InteractableBase i in alims)
            {
                i.leverAction.RemoveListener(CheckHandler);
            }
        }

        void CheckHandler(bool b)
        {
            Check();
        }

        void Check()
        {
            bool valid = true;
            // In OR mode an empty alims keeps the door closed. In AND mode an empty alims opens
            // it.
            if (ORalims)
            {
                valid = false;
                foreach (InteractableBase i in alims)
                {
                    if (i.isOn)
                    {
                        valid = true;
                        break;
                    }
                }
            }
            else
            {
                foreach (InteractableBase i in alims)
                {
                    if (!i.isOn)
                    {
                        valid = false;
                        break;
                    }
                }
            }

            if (valid != isOn)
            {
                isOn = valid;
                Debug.Log($"opening door : {transform.parent.name}{isOn.ToString()}");
                Invokes(true);
                // Stopping the previous ramp keeps two ramps from writing the parameter at once.
                // The new ramp starts from its end value, not from where the old one stopped.
                StopAllCoroutines();
                StartCoroutine(OpenDoor(isOn));
            }
        }

        IEnumerator OpenDoor(bool value)
        {
            if (ReplayManager.rollingBack)
            {
                animator.SetFloat(aBlendName, value ? 1 : 0);
            }
            else
            {
                float t = 0;
                while (t < 1)
                {
                    // t grows by deltaTime/0.3, and closing writes 1 - t.
                    t += Time.deltaTime / 0.3f;
                    animator.SetFloat(
                        aBlendName,
                        (value ? t : 1 - t).Clamp01());
                    yield return null;
                }
            }
        }

    }
}
