/*
 * Moves the player's CharacterController from raw input axes and applies its own gravity. While
 * ReplayManager's clock runs, it emits movement keyframes at a steady rate into the current
 * recording. Being a singleton lets ReplayManager and PlayerActor build keyframes from its pose.
 */
using UnityEngine;

namespace SylaLio
{
    //manage player input and serialize it for playerReplay
    [RequireComponent(typeof(CharacterController))]
    public class PlayerInput : Singleton<PlayerInput>
    {
        public Transform remapDirection;
        public ScriptableGameParameter sp;
        public CharacterController controller;
        float gravity;
        float counter;

        protected override void Awake()
        {
            base.Awake();
            controller = GetComponent<CharacterController>();
        }

        void Start()
        {
            // Starts on nexReplayer's pose. When no replayer is current yet, that is the first
            // active replayer.
            transform.position = ReplayManager.nexReplayer.transform.position;
            transform.rotation = ReplayManager.nexReplayer.transform.rotation;
        }


        void Update()
        {
            Vector3 v = new Vector3(Input.GetAxisRaw("Horizontal"), 0, Input.GetAxisRaw("Vertical"));
            // Turns the input into world space through remapDirection, so movement follows that
            // transform's orientation.
            Vector3 input = remapDirection.TransformDirection(v);

            if (ReplayManager.countingTime)
            {
                if (controller.isGrounded)
                {
                    gravity = 0;
                }
                else
                {
                    // gravity counts the seconds spent airborne, so fall speed grows linearly and
                    // resets on landing.
                    gravity += Time.deltaTime;
                }

                // Input below 0.25 is a dead zone. It applies only gravity and keeps the current
                // facing.
                if (input.magnitude > 0.25f)
                {
                    controller.Move((input * sp.playerSpeed + gravity * Physics.gravity) * Time.deltaTime);
                    transform.rotation = Quaternion.LookRotation(input);
                }
                else
                {
                    controller.Move(gravity * Physics.gravity * Time.deltaTime);
                }

                counter += Time.deltaTime;
                if (counter > 1 / sp.keyFramePerSeconds)
                {
                    ReplayManager.RegisterKeyFrame(GenerateKeyFrame());
                    // Subtracting one period instead of zeroing keeps the leftover time, so keys
                    // stay evenly spaced.
                    counter -= 1 / sp.keyFramePerSeconds;
                }
            }
            else
            {
                // Preloading a full period makes the first frame of a take record a key at once.
                counter = 1 / sp.keyFramePerSeconds;
            }

        }

        public KeyFrame GenerateKeyFrame(MadeAction action = MadeAction.movement)
        {
            return new KeyFrame(transform.position, transform.rotation, action);
        }
    }
}
