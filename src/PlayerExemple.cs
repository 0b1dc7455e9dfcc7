/*
 * Sample player: it tints its Image by player number, moves along the "move" axis every frame, and
 * runs a jump coroutine on the Jump button.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace SylaLio
{
    public class PlayerExemple : MonoBehaviour
    {
        [Range(1, 4)]
        public int player = 1;

        bool jumping = false;

        int floor = 10;

        public int jumpHeight = 100;

        public int speed = 0;

        private void Start()
        {
            // Hue steps by 90° per player: player 1 is red (0), 2 is hue 0.25, 3 is 0.5, and 4 is
            // 0.75.
            GetComponent<Image>().color = Color.HSVToRGB((player - 1) * 90 / 360f, 1, 1);

            // Base height the jump arc is added to.
            floor = (int) transform.localPosition.y;
        }

        void Update()
        {
            // The jumping flag stops a second jump from starting while one is running.
            if (!jumping && InputManager.GetButton("Jump", player, ButtonState.pressed))
            {
                StartCoroutine(Jump());
            }

            Vector2 dir = InputManager.GetVector2Axis("move", player);

            // The offset is applied per frame and not scaled by deltaTime. With the default speed
            // of 0 the player does not move.
            transform.position += (Vector3) dir * speed;

            Debug.Log(dir);
        }

        void OnDisable()
        {
            // Deactivating the object stops a running jump, so the guard is cleared with it.
            jumping = false;
        }

        IEnumerator Jump(float time = 1, float delay = 0)
        {
            jumping = true;
            if (delay > 0)
            {
                yield return new WaitForSeconds(delay);
            }

            float t = 0;
            while (t < 1)
            {
                // t rises by deltaTime/time, so the jump lasts time seconds. The clamp makes the
                // last frame land on exactly 1.
                t = Mathf.Clamp01(t + Time.deltaTime / time);

                transform.localPosition = new Vector3((transform.localPosition).x, floor + jumpHeight * Easer.EaseBrush(t, .5f, EaseType.Dome, EaseFunc.Quint), (transform.localPosition).z);

                float r = Easer.Ease(t, EaseType.Dome, EaseFunc.Quint) * .1f;

                // r stretches the y scale while shrinking x and z by the same amount.
                transform.localScale = new Vector3(1 - r, 1 + r, 1 - r);
                
                yield return null;
            }
            jumping = false;
        }
    }
}
