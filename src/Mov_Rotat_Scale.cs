/*
 * Moves, rotates and scales targetTransform between a stored origin pose and target pose. The
 * on/off states of the interactables in alims drive it. Start takes the initial state, then
 * subscribes to each input's leverAction, so every change re-evaluates the inputs, as any-on or
 * all-on depending on ORalims. When the result flips, Invokes fires and a coroutine eases the
 * transform toward the matching pose. During a rewind the transform snaps there at once instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SylaLio
{

    public class Mov_Rotat_Scale : InteractableBase
    {

        [SerializeField] Vector3 oPos;
        [SerializeField] Vector3 oScale;
        [SerializeField] Vector3 tarPos;
        [SerializeField] Vector3 tarScale;
        [SerializeField] Quaternion oRot;
        [SerializeField] Quaternion tarRot;
        public List<InteractableBase> alims = new List<InteractableBase>();
        public bool ORalims = true;
        public Transform targetTransform;

        protected override void OnEnable()
        {

        }

        protected override void OnDisable()
        {

        }

        /// <summary>
        /// A player's Interact never reaches this object, so only its inputs change its state.
        /// </summary>
        public override bool IsNearEnough() { return false; }

        [ContextMenu("SetOrigin")]
        public void SetOrigin()
        {
            oPos = targetTransform.localPosition;
            oScale = targetTransform.localScale;
            oRot =targetTransform.localRotation;
        }
        [ContextMenu("SetTarget")]
        public void SetTarget()
        {
            tarPos = targetTransform.localPosition;
            tarScale = targetTransform.localScale;
            tarRot = targetTransform.localRotation;
        }

        void Start()
        {
            // The initial state is computed as all-on, and an empty alims counts as on.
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

        void CheckHandler(bool b)
        {
            Check();
        }

        void Check()
        {
            bool valid = true;
            // In OR mode it is on when any input is on, and an empty list gives off. Otherwise it
            // is on only when every input is on, and an empty list gives on.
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
                Invokes(true);
                StartCoroutine(Transf(isOn));
            }
        }

        IEnumerator Transf(bool value)
        {
            if (ReplayManager.rollingBack)
            {
                SetTransf(value ? 1 : 0);
            }
            else
            {
                float t = 0;
                while (t < 1)
                {
                    // t grows by deltaTime/0.3, so the move takes about 0.3 seconds. Turning off
                    // feeds 1 - t, which runs from the target pose back to the origin.
                    t += Time.deltaTime / 0.3f;
                    SetTransf((value ? t : 1 - t).Clamp01());
                    yield return null;
                }
            }
        }
        void SetTransf(float t)
        {
            // Position, scale and rotation share one eased fraction, so they all arrive together.
            t = Easer.Ease(t, EaseType.InOut, EaseFunc.Quart);
            targetTransform.localPosition = Vector3.Lerp(oPos, tarPos, t);
            targetTransform.localScale = Vector3.Lerp(oScale, tarScale, t);
            targetTransform.localRotation = Quaternion.Lerp(oRot, tarRot, t);
        }
    }
}
