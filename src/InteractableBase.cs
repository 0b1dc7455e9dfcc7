using UnityEngine;

namespace SylaLio
{
    /// <summary>
    /// A switch the controlled player can toggle. While enabled it is listed in
    /// PlayerActor.interactables. leverAction tells dependants the new isOn, and the state shows
    /// on lr and on the palette of the object's renderers.
    /// </summary>
    public class InteractableBase : MonoBehaviour
    {
        /// <summary>
        /// Ground-plane reach, the same as a PressurePlate's.
        /// </summary>
        protected const float reach = 0.7f;

        public bool isOn;
        public unityBoolEvent leverAction = new unityBoolEvent();
        public LineRenderer lr;

        protected Material OffPalette
        {
            get
            {
                return ReplayManager.Instance.paletteOff;
            }
        }

        protected virtual void OnEnable()
        {
            PlayerActor.interactables.Add(this);
        }

        protected virtual void OnDisable()
        {
            PlayerActor.interactables.Remove(this);
        }

        /// <summary>
        /// True when the controlled replayer stands within reach; only x and z count. False when
        /// no replayer is controlled.
        /// </summary>
        public virtual bool IsNearEnough()
        {
            PlayerReplay p = ReplayManager.currentReplayer;
            return p && p.transform.position.xz().Gap(transform.position.xz()).magnitude < reach;
        }

        /// <summary>
        /// Flips isOn, shows it and tells the dependants. The flip is recorded as an event frame of
        /// the actor's run, so its replay flips it again and a rewind undoes it.
        /// </summary>
        public virtual void Interact(PlayerActor actor)
        {
            Toggle(!isOn);
            ReplayManager.RegisterEventFrame(new EventFrame(Toggle, isOn), actor.GetComponent<PlayerReplay>());
        }

        void Toggle(bool on)
        {
            isOn = on;
            Invokes(true);
        }

        /// <summary>
        /// Shows isOn on lr and on the palette. With notify, dependants get isOn through
        /// leverAction; Start passes false to set the look without waking them.
        /// </summary>
        protected void Invokes(bool notify)
        {
            if (lr)
            {
                lr.startColor = isOn ? ReplayManager.Instance.cOn : ReplayManager.Instance.cOff;
                lr.endColor = isOn ? ReplayManager.Instance.cOn : ReplayManager.Instance.cOff;
            }

            SetMaterialRecursive(transform, isOn ? ReplayManager.Instance.paletteOn : OffPalette);
            if (notify)
            {
                leverAction.Invoke(isOn);
            }
        }

        /// <summary>
        /// Assigns sharedMaterial on the MeshRenderer, else the SkinnedMeshRenderer, of p and of
        /// every object under it. Line renderers keep their own material.
        /// </summary>
        protected void SetMaterialRecursive(Transform p, Material m)
        {
            Renderer r = p.GetComponent<MeshRenderer>();
            if (r == null)
            {
                r = p.GetComponent<SkinnedMeshRenderer>();
            }

            if (r != null)
            {
                r.sharedMaterial = m;
            }

            foreach (Transform child in p)
            {
                SetMaterialRecursive(child, m);
            }
        }
    }
}
