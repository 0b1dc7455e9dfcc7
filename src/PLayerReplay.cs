/*
 * Defines the recorded data of a take and the component that plays it back. KeyFrame stores a pose
 * and an action stamped with ReplayManager's clock. EventFrame stores a callback and a value to
 * fire when the clock crosses its time. PlayerReplay registers with ReplayManager while enabled
 * and owns the keyframe list the manager records into. ReplayFrame moves the character to the
 * interpolated pose for a given time. Deactivate turns the character into a physics ragdoll and
 * withdraws it from replay.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using MilkShake;

namespace SylaLio
{
    public struct KeyFrame
    {
        public float time;
        public Vector3 position;
        public Quaternion rotation;
        public MadeAction action;

        public KeyFrame(Vector3 position, Quaternion rotation, MadeAction action)
        {
            this.position = position;
            this.rotation = rotation;
            this.action = action;
            // The time comes from the manager clock at construction, so a key is stamped when it
            // is generated, not when it is registered.
            this.time = Singleton<ReplayManager>.Instance.time;
        }
    }

    public struct EventFrame
    {
        public float time;
        public callbackInteraction callback;
        public bool callbackValue;

        public EventFrame(callbackInteraction callback, bool callbackValue, float time = 0)
        {
            this.callback = callback;
            this.callbackValue = callbackValue;
            // A time of zero or less falls back to one frame before the current clock.
            if (time > 0)
            {
                this.time = time;
            }
            else
            {
                this.time = Singleton<ReplayManager>.Instance.time - Time.deltaTime;
            }

        }
    }
    [RequireComponent(typeof(PlayerActor))]
    public class PlayerReplay : MonoBehaviour
    {

        public UnityEvent onPreRollbackLocal = new UnityEvent();
        public UnityEvent onRollbackLocal = new UnityEvent();
        public UnityEvent onDeactivate = new UnityEvent();
        /// <summary>
        /// ReplayManager fills this list while this replayer is live and clears it when a new take
        /// of it starts.
        /// </summary>
        public List<KeyFrame> frames = new List<KeyFrame>();
        public AudioSource source;
        public List<AudioClip> clips;
        PlayerActor actor;
        public Animator animator;
        public float ragdollPower = 5;
        public float ragdollRandomDir = 10;
        public float ragdollRandomAngle = 30;
        public ConstantlyShakedObject ragdoll;
        CharacterController cc;
        /// <summary>
        /// lTime and lpos hold the clock and position from the previous ReplayFrame call. They tell
        /// forward play from a rewind and give the CharacterController step.
        /// </summary>
        private float lTime;
        private Vector3 lpos;


        private void Awake()
        {
            actor = GetComponent<PlayerActor>();
            // SwitchNextReplayer invokes onRollbackLocal when it selects this replayer, so a sound
            // plays at the start of each of its takes.
            onRollbackLocal.AddListener(PlayRandomSound);
        }

        void PlayRandomSound()
        {
            // Stays silent when there is no source or no clip.
            if (!source || clips.Count == 0)
            {
                return;
            }
            source.clip = clips.GetRandom();
            source.Play();
        }
        private void OnEnable()
        {
            cc = GetComponent<CharacterController>();
            ReplayManager.AddReplay(this);
        }
        private void OnDisable()
        {
            ReplayManager.RemoveReplay(this);
        }

        [ContextMenu("RagDoll")]
        public void Deactivate()
        {
            onDeactivate.Invoke();
            // Withdraws from replay before disabling. The later OnDisable repeats RemoveReplay,
            // which then finds nothing left.
            ReplayManager.RemoveReplay(this);
            ragdoll.enabled = false;
            ragdoll.gameObject.GetComponent<Collider>().enabled = true;
            Rigidbody rb = ragdoll.gameObject.GetComponent<Rigidbody>();
            rb.isKinematic = false;
            // The launch direction is forward, turned about world up by a random angle within
            // ±ragdollRandomDir degrees, at ragdollPower speed. With the defaults 10 and 5, it
            // flies within 10 degrees of forward at 5 units per second.
            Vector3 direction = Quaternion.AngleAxis(Random.Range(-ragdollRandomDir, ragdollRandomDir), Vector3.up) * transform.forward;
            rb.velocity = direction.normalized * ragdollPower;

            // Adds a random spin within ±ragdollRandomAngle on each axis, in the radians per
            // second that Rigidbody.angularVelocity uses.
            if (ragdollRandomAngle > 0)
            {
                rb.angularVelocity = new Vector3(
                    Random.Range(-ragdollRandomAngle, ragdollRandomAngle),
                    Random.Range(-ragdollRandomAngle, ragdollRandomAngle),
                    Random.Range(-ragdollRandomAngle, ragdollRandomAngle));
            }
            enabled = false;
        }

        public void ReplayFrame(float time)
        {
            if (frames == null)
            {
                return;
            }

            // last holds the latest movement key at or before time. It starts as a default frame
            // at time 0.
            KeyFrame last = new KeyFrame();
            foreach (KeyFrame k in frames)
            {
                // Only movement keys position the body. Interaction keys fall through.
                switch (k.action)
                {
                    case MadeAction.movement:
                        if (k.time > time)
                        {
                            // Gives the fraction of the way between the two keys. For example,
                            // keys at 1.0 and 1.2 with time 1.15 give 0.75 before easing.
                            float time_t = maths.RemapClamped(time, last.time, k.time, 0, 1);
                            Vector3 v = Vector3.Lerp(last.position, k.position, Easer.Ease(time_t, EaseType.InOut, EaseFunc.Quart));

                            // Forward play moves through the CharacterController by the step from
                            // the last replayed position, so collisions apply. A rewind, or a
                            // missing or disabled controller, sets the position directly.
                            if (lTime < time && cc && cc.enabled)
                            {
                                cc.Move(v - lpos);
                            }
                            else//if rewinding, teleport
                            {
                                transform.position = v;
                            }



                            // Rotation uses the uneased fraction, unlike position.
                            transform.rotation = Quaternion.Slerp(last.rotation, k.rotation, time_t);
                            lTime = time;
                            lpos = v;
                            return;
                        }
                        else
                        {
                            last = k;
                        }
                        break;
                }

            }
            // When time is past the last key nothing moves, and only the clock is remembered.
            lTime = time;

        }
        
        /// <summary>
        /// Walks p and all its descendants depth-first and sets m as the sharedMaterial of every
        /// SkinnedMeshRenderer.
        /// </summary>
        public void SetMaterialRecursive(Transform p, Material m)
        {
            SkinnedMeshRenderer r = p.GetComponent<SkinnedMeshRenderer>();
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
